using System.Windows.Controls;
using System.Windows.Threading;

namespace Telvibex.Common.Wpf.Helper
{
    public static class TabControlHelper
    {
        /// <summary>
        /// Leaves the current tab and brings the other one forward once the dispatcher has finished the work in hand
        /// (e.g. the loading that led here).
        /// </summary>
        public static void ShowAndActivateTabItemAsync(TabItem tabItemToShow, TabItem currentTabItem)
        {
            tabItemToShow?.Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Action(() =>
            {
                if (currentTabItem != null)
                    currentTabItem.IsSelected = false;
                tabItemToShow.IsSelected = true;
            }));
        }
    }
}
