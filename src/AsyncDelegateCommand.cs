/*
 * Wraps an Action as a WPF ICommand that runs it on a BackgroundWorker thread. CanExecute is false
 * while the worker is busy, combined with the optional predicate, so bound controls disable during
 * a run. When the run ends, the completion handler calls either completed or error, never both. It
 * then makes WPF query CanExecute again so the controls re-enable.
 */
using System;
using System.Windows.Input;
using System.ComponentModel;

namespace Summonizer
{
    class AsyncDelegateCommand : ICommand
    {
        Func<Boolean> _canExecute = null;
        BackgroundWorker _worker = new BackgroundWorker();

        public AsyncDelegateCommand(Action action, Func<Boolean> canExecute = null, Action<object> completed = null, Action<Exception> error = null)
        {
            _worker.DoWork += delegate(object s, DoWorkEventArgs e)
            {
                action();

            };

            // An exception thrown by action arrives here in e.Error instead of escaping the worker
            // thread. completed always gets null, because DoWork never sets e.Result.
            _worker.RunWorkerCompleted += delegate(object s, RunWorkerCompletedEventArgs e)
            {
                if (completed != null && e.Error == null)
                    completed(e.Result);
                if (error != null && e.Error != null)
                    error(e.Error);
                CommandManager.InvalidateRequerySuggested();
            };

            _canExecute = canExecute;
        }

        public void Cancel()
        {
            if (_worker.IsBusy)
                _worker.CancelAsync();
        }
        public bool CanExecute(object parameter)
        {

            if (_canExecute != null)
                return (!_worker.IsBusy && _canExecute());

            return !_worker.IsBusy;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _worker.RunWorkerAsync();
            // Asks WPF, on this thread, to query CanExecute again now that IsBusy is true.
            CommandManager.InvalidateRequerySuggested();
        }

    }
}
