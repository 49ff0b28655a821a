/*
 * Holds one song's tag, file and match data for binding. Only Keep raises a change notification,
 * so a view sees Keep toggles but not later changes to the other properties.
 */
using System.ComponentModel;

namespace Summonizer.Model
{
    class Song : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private bool _keep;

        public bool Keep
        {
            get { return this._keep; }
            set
            {
                this._keep = value;
                // Raises even when the value is unchanged, so every assignment notifies listeners.
                this.Changed("Keep");
            }
        }

        public string Artist { get; set; }
        public string Title { get; set; }
        public string Path { get; set; }
        public string FileName { get; set; }
        public string SearchString { get; set; }
        public int Match { get; set; }
        public long Size { get; set; }

        protected void Changed(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
