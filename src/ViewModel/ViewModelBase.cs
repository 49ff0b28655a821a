/*
 * Base for view models: subclasses call Changed with a property name to notify bindings, and
 * nothing is raised when no handler is subscribed.
 */
using System;
using System.ComponentModel;

namespace Summonizer.ViewModel
{
    class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Changed(String propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
