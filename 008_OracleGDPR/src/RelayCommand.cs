/*
 * Implements ICommand around delegates, in a parameterless form and a generic form that casts the
 * command parameter to T. Execute catches every exception from the delegate. It writes the
 * exception to the static Controller's log and shows an error popup with the controller's texts,
 * or a fixed English popup when no controller is set. GdprBase assigns the controllers before it
 * shows the window.
 */
using System;
using System.Windows.Input;

namespace Oracle.GDPR
{
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;
        /// <summary>
        /// Static, so it is shared by every instance; GdprBase.ShowWindow assigns it.
        /// </summary>
        internal static GDPR.IGdprDataController Controller;

        /// <summary>
        /// Raised only when RaiseCanExecuteChanged is called, so bound controls re-query CanExecute
        /// only at those points.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            this._execute = execute;
            this._canExecute = canExecute;
        }

        public void RaiseCanExecuteChanged()
        {
            var changed = this.CanExecuteChanged;
            if (changed != null)
            {
                changed(this, new EventArgs());
            }
        }

        public bool CanExecute(object parameter)
        {
            // A null predicate means the command is always enabled.
            return this._canExecute == null || this._canExecute();
        }

        public void Execute(object parameter)
        {
            try
            {
                this._execute();
            }
            catch (Exception ex)
            {
                if (RelayCommand.Controller != null)
                {
                    RelayCommand.Controller.WriteToLog(ex.Message + " [StackTrace: " + ex.StackTrace + "]");
                    Controls.ErrorPopup.Show(RelayCommand.Controller.ErrorTitleText, string.Format(RelayCommand.Controller.ErrorGenericMessageText, ex.Message), RelayCommand.Controller.OkButtonName);
                }
                else
                {
                    Controls.ErrorPopup.Show("Error", "An error occurred in GDPR application " + ex.Message, "OK");
                }
            }
        }
    }
    

    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Predicate<T> _canExecute;
        /// <summary>
        /// Each closed generic type has its own copy of this static field, so the
        /// RelayCommand&lt;object&gt;.Controller that GdprBase sets does not reach
        /// RelayCommand&lt;string&gt; commands.
        /// </summary>
        internal static GDPR.IGdprDataController Controller;

        public RelayCommand(Action<T> execute)
            : this(execute, null)
        {

        }

        public RelayCommand(Action<T> execute, Predicate<T> canExecute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // The parameter must be castable to T; this cast is outside any try block, so an
            // invalid cast throws InvalidCastException to the caller.
            return _canExecute == null ? true : _canExecute((T)parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            // Delegates to CommandManager.RequerySuggested, so WPF re-queries CanExecute on its
            // own triggers, such as focus and input changes.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            try
            {
                _execute((T)parameter);
            }
            catch (Exception ex)
            {
                if (RelayCommand<T>.Controller != null)
                {
                    RelayCommand<T>.Controller.WriteToLog(ex.Message + " [StackTrace: " + ex.StackTrace + "]");
                    Controls.ErrorPopup.Show(RelayCommand<T>.Controller.ErrorTitleText, string.Format(RelayCommand<T>.Controller.ErrorGenericMessageText, ex.Message), RelayCommand<T>.Controller.OkButtonName);
                }
                else
                {
                    Controls.ErrorPopup.Show("Error", "An error occurred in GDPR application " + ex.Message, "OK");
                }
            }
        }
    }
}
