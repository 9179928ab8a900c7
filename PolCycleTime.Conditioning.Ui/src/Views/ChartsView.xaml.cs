/*
 * Code-behind for a chart view that sets a new chart view model as the data context and labels the
 * Y axis with the localized conditioning-time text plus an hours unit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LiveCharts;
using PolCycleTime.Conditioning.Ui.ViewModels;
using PolCycleTime.Language.Properties;

namespace PolCycleTime.Conditioning.Ui.Views
{
    /// <summary>
    /// Interaction logic for ChartsView.xaml
    /// </summary>
    public partial class ChartsView : UserControl
    {
        public ChartsView()
        {
            // This must run first so the AxisY element exists before its title is set.
            InitializeComponent();
            try
            {
                DataContext = new ChartViewModel();
                AxisY.Title = PolCycleTime.Language.Properties.Resources.Konditionierzeit + " [h]";
            }
            catch (Exception)
            {
            }
        }
    }
}
