/*
 * Base for view models. Setters call OnPropertyChanged with the property's name so WPF bindings
 * read it again.
 */
using System.ComponentModel;

namespace ClientLorraDex.ViewModels
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
