/*
 * Window base that raises PropertyChanged for its own properties, so XAML can bind to them.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Telvibex.Common.Wpf
{
    /// <summary>
    /// Window with change notification for its own properties.
    /// </summary>
    public class WindowBase : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called without an argument from a property, it names that property.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
