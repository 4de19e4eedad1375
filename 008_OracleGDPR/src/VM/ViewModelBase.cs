/*
 * Base for view models that raises INotifyPropertyChanged for a named property.
 */
using System.ComponentModel;

namespace Oracle.GDPR.VM
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // Copying the handler to a local avoids invoking a handler that is removed after the
            // null check.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
