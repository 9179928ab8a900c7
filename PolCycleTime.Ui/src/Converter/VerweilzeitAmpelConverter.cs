/*
 * Multi-binding converter that picks a background brush by comparing lVerweilzeit (values[0]) with
 * lErzeugnisZyklus (values[1]); values must hold at least two entries.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace PolCycleTime.Ui.Converter
{
    public class VerweilzeitAmpelConverter : IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The as cast yields null for anything but a boxed double, e.g. an int, which ends in
            // Transparent.
            double? lVerweilzeit = values[0] as double?;
            double? lErzeugnisZyklus = values[1] as double?;

            if (lVerweilzeit.HasValue && lErzeugnisZyklus.HasValue)
                return !(lVerweilzeit.Value > lErzeugnisZyklus.Value) ? Brushes.LightCoral : Brushes.LightGreen;
            return Brushes.Transparent;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
