namespace Summonizer.Dialog
{
    /// <summary>
    /// Interaction logic for StatusWindow.xaml
    /// </summary>
    public partial class StatusWindow
    {
        string _status;

        public StatusWindow()
        {
            InitializeComponent();
        }

        public StatusWindow(string status) : this()
        {
            Status = status;
        }

        /// <summary>
        /// May be set from a worker thread; the text is handed on to the window's own thread.
        /// </summary>
        public string Status
        {
            get { return _status; }
            set
            {
                _status = value;
                Dispatcher.Invoke(() => tblStatus.Text = value);
            }
        }
    }
}
