using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PolCycleTime.Domain.DTO;
using PolCycleTime.Ui.ViewModels;
using Telvibex.Common.App.UI;
using Telvibex.Common.Logics;

namespace PolCycleTime.Ui.Views
{
    /// <summary>
    /// Calculation of the melt density (polymer with additives); with takeOver its result can be
    /// taken over as DichteDerSchmelze. The polymer's specific melt volume and the additives' mass
    /// shares and densities start with the current project's values and can be changed.
    /// </summary>
    public partial class DichteSchmelzeWindow : Window
    {
        public DichteSchmelzeWindow(bool takeOver)
        {
            var projectViewModel = ProjectViewModel.Instance;
            SpezVolumenImSchmelzzustand = projectViewModel.ReleatedFormStoff?.GetSpezVolumenImSchmelzzustand();
            projectViewModel.GetValuesFürVerweilzeitberechnung(out _, out _, out _, out var zusatzstoffe, out _, out _);
            Zusatzstoffe = zusatzstoffe;

            InitializeComponent();
            UiHelper.MergeWithMainWindowResourceDictionary(Resources);
            ButtonUebernehmen.Visibility = takeOver ? Visibility.Visible : Visibility.Collapsed;
            DataContext = this;
            Calculate();
        }

        public double? DichteDerSchmelze { get; set; }

        public double? SpezVolumenImSchmelzzustand { get; set; }

        public List<ZusatzStoffId_MasseAnteilProzent_Dichte_Dto> Zusatzstoffe { get; }

        /// <summary>
        /// As the residence-time calculation does it: without additives the density is the reciprocal
        /// of the specific volume, with them the mass percentages become fractions.
        /// </summary>
        private void Calculate()
        {
            DichteDerSchmelze = Zusatzstoffe != null && Zusatzstoffe.Any()
                ? VerarbeitungsKennwerte.Calc_DichteDerSchmelzeMitZusatzstoffen(SpezVolumenImSchmelzzustand,
                    Zusatzstoffe.Select(m => new Tuple<double, double>(0.01 * m.MasseAnteilProzent, m.Dichte)).ToList())
                : VerarbeitungsKennwerte.Calc_DichteDerSchmelze(SpezVolumenImSchmelzzustand);
            TextBlockDichteDerSchmelze.Text = DichteDerSchmelze?.ToString("N3");
        }

        private void Input_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (IsLoaded)
            {
                Calculate();
            }
        }

        private void ButtonUebernehmen_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
