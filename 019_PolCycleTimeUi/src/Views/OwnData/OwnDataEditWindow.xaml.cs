using System;
using System.Windows;
using Telvibex.Common.App.UI;

namespace PolCycleTime.Ui.Views.OwnData
{
    /// <summary>
    /// Dialog for one of the user's own polymers, additives or machines (the view model is the
    /// DataContext). OK closes it only when OnValidate returns no message.
    /// </summary>
    public partial class OwnDataEditWindow : Window
    {
        public OwnDataEditWindow()
        {
            InitializeComponent();
            UiHelper.MergeWithMainWindowResourceDictionary(Resources);
        }

        /// <summary>
        /// Returns why the entry can't be taken over, or null.
        /// </summary>
        public Func<string> OnValidate { get; set; }

        private void ButtonOk_OnClick(object sender, RoutedEventArgs e)
        {
            var info = OnValidate?.Invoke();
            if (!string.IsNullOrEmpty(info))
            {
                MessageBox.Show(this, info, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            DialogResult = true;
        }
    }
}
