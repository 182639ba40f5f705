using System.ComponentModel;

namespace com.torroria.domain.Abstract
{
    /// <summary>
    /// Base for the domain objects that WPF bindings watch for changes.
    /// </summary>
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
