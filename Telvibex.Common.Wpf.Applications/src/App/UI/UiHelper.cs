using System;
using System.Windows;

namespace Telvibex.Common.App.UI
{
    public static class UiHelper
    {
        /// <summary>
        /// Copies the main window's resources so that styles resolve in other windows.
        /// </summary>
        public static void MergeWithMainWindowResourceDictionary(this ResourceDictionary currentWindowResourceDictionary)
        {
            try
            {
                // Without a main window there is nothing to copy.
                if (Application.Current?.MainWindow == null) return;

                foreach (var dictionary in Application.Current.MainWindow.Resources.MergedDictionaries)
                {
                    currentWindowResourceDictionary?.MergedDictionaries.Add(dictionary);
                }

                foreach (var key in Application.Current.MainWindow.Resources.Keys)
                {
                    var value = Application.Current.MainWindow.Resources[key];
                    // Add throws on a key that is already present. The catch ends the copy there and keeps
                    // the entries already added.
                    currentWindowResourceDictionary?.Add(key, value);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
