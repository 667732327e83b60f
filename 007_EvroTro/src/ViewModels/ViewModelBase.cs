/*
 * Gives view models the change notification that data bindings listen to.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace EvroTro.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When called inside a setter, the compiler fills in that property's name.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
