using System.Linq;
using System.Windows;

namespace Telvibex.Common.Wpf.Helper
{
    public static class WindowsHelper
    {
        public static Window GetAppMainWindow()
        {
            return Application.Current?.MainWindow;
        }

        /// <summary>
        /// The first active window of the application, else its main window; a dialog opened from it stays in front.
        /// </summary>
        public static Window GetCurrentFirstActiveWindow()
        {
            return Application.Current?.Windows.OfType<Window>().FirstOrDefault(m => m.IsActive) ?? GetAppMainWindow();
        }

        /// <summary>
        /// Whether a window of the type owned by the main window is visible; null without a main window.
        /// </summary>
        public static bool? IsOwnedWindowVisible<T>() where T : Window
        {
            return GetAppMainWindow()?.OwnedWindows.OfType<T>().Any(m => m.IsVisible);
        }
    }
}
