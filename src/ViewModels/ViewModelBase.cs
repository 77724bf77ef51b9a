/*
 * Shared change notification for the view models. CallerMemberName supplies the calling property's
 * name, and passing a name explicitly lets one object announce a property of another.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace AddInManagerDB.ViewModels
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
