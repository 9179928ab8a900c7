using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telvibex.DataModel.Core.Climate;
using PolCycleTime.Conditioning.Ui.DataExchangeItems;
using PolCycleTime.Domain;

namespace PolCycleTime.Conditioning.Ui.Views
{
    /// <summary>
    /// Shows the outdoor climates with their Köppen zones, each zone coloured from the climate colour table; a click
    /// on a zone reports its Köppen code and closes the window.
    /// </summary>
    public partial class FreiluftklimaSelectWindow : Window
    {
        public FreiluftklimaSelectWindow(FreiluftKlimaColorData colorData)
        {
            InitializeComponent();
            Telvibex.Common.App.UI.UiHelper.MergeWithMainWindowResourceDictionary(Resources);

            var language = colorData?.Language ?? "de";
            KlimaItemsControl.ItemsSource = colorData?.AlleKlimaDaten?
                .Where(m => m.TypeOfKlima == (int)KlimaDaten.ETypeOfKlima.StandardKlima && !string.IsNullOrWhiteSpace(m.KoeppenKlassifikationen))
                .Select(m => new
                {
                    Bezeichnung = DmKlimaDaten.GetBezeichnung(m, language),
                    Beschreibung = language == "de" ? m.Beschreibung : m.BeschreibungEn,
                    Klimazonen = m.KoeppenKlassifikationen.Split(';').Select(k => new
                    {
                        KoeppenKuerzel = k,
                        Brush = (Brush)Telvibex.Climate.Wpf.UiHelper.GetBrush(colorData.ColorTableKlimaDaten, k) ?? SystemColors.ControlBrush
                    }).ToList()
                }).ToList();
        }

        public Action<string> OnKlimazoneSelected { get; set; }

        private void Klimazone_OnClick(object sender, RoutedEventArgs e)
        {
            // The button shows the zone's Köppen code.
            OnKlimazoneSelected?.Invoke((sender as Button)?.Content as string);
            Close();
        }
    }
}
