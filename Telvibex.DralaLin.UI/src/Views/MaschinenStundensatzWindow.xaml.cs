/*
 * Shows the machine hourly rate dialog and keeps its workshop-room cost rate in step with the
 * chosen room type. Once the data context is a MaschinenstundensatzViewModel, a change of
 * TypeOfWerkstattRaeume writes the matching OrientierungsWerte value into
 * JahresflaechenKostensatzWerkstaetten. It also closes the room-type popup that the button handler
 * opened.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Telvibex.DralaLin.Definitions;
using Telvibex.DralaLin.UI.ViewModels;

namespace Telvibex.DralaLin.UI.Views
{
    public partial class MaschinenStundensatzWindow : Window
    {
        public MaschinenStundensatzWindow()
        {
            InitializeComponent();
            Common.App.UI.UiHelper.MergeWithMainWindowResourceDictionary(Resources);

            try
            {
                // Each data context change adds one more PropertyChanged handler to the new view
                // model, and a context of any other type gets no handler.
                DataContextChanged += (sender, args) =>
                {
                    if (DataContext is MaschinenstundensatzViewModel viewModel)
                    {
                        viewModel.PropertyChanged += (o, eventArgs) =>
                        {
                            if (eventArgs.PropertyName == nameof(viewModel.TypeOfWerkstattRaeume))
                            {
                                viewModel.JahresflaechenKostensatzWerkstaetten =
                                    OrientierungsWerte.JahresflaechenKostensatz(viewModel.TypeOfWerkstattRaeume);

                                Popup.IsOpen = false;
                            }
                        };
                    }
                };
            }
            catch (Exception e)
            {
                // ignored
            }
        }

        private void Ok_OnClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult makes the caller's ShowDialog return true.
            DialogResult = true;
            Close();
        }

        private void PopUpWerstattRaeume_OnClick(object sender, RoutedEventArgs e)
        {
            Popup.IsOpen = true;
        }
    }
}
