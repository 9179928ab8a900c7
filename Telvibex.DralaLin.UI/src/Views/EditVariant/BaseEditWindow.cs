using System.Windows;

namespace Telvibex.DralaLin.UI.Views.EditVariant
{
    /// <summary>
    /// Base of the windows that edit one input section of a variant. The DataContext is the
    /// VariantViewModel of the cloned variant; its CmdAcceptInputs gets the window as parameter and
    /// enables OK only while the section's inputs are valid.
    /// </summary>
    public class BaseEditWindow : Window
    {
        public BaseEditWindow()
        {
            Common.App.UI.UiHelper.MergeWithMainWindowResourceDictionary(Resources);
        }

        public object ViewModel => DataContext;

        /// <summary>
        /// OK is enabled only through CmdAcceptInputs, so a click always accepts.
        /// </summary>
        protected void Ok_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
