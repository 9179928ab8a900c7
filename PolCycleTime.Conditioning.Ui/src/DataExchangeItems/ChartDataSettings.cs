/*
 * Holds optional minimum and maximum chart bounds for each kind of data, and looks up one kind's
 * bounds in a list of such settings, returning them as a from and to pair.
 */
using System.Collections.Generic;

namespace PolCycleTime.Conditioning.Ui.DataExchangeItems
{
    public class ChartDataSettings
    {
        public double? Maximum { set; get; }
        public double? Minimum { set; get; }

        public enum ETypeOfData
        {
            KonditioniertTemperatur,
            AnfangsWassergehalt
        }
        public ETypeOfData TypeOfData { set; get; }

        public static void GetTemperatureRange(out double? from, out double? to, List<ChartDataSettings> chartDataSettings)
        {
            GetFromToValues(chartDataSettings, ETypeOfData.KonditioniertTemperatur, out from, out to);
        }

        public static void GetAnfangswasserGehaltRange(out double? from, out double? to, List<ChartDataSettings> chartDataSettings)
        {
            GetFromToValues(chartDataSettings, ETypeOfData.AnfangsWassergehalt, out from, out to);
        }

        private static void GetFromToValues(List<ChartDataSettings> chartDataSettings, ETypeOfData typeOfData, out double? from, out double? to)
        {
            // Both outputs start as null, so a null list or a list with no entry of the requested
            // kind leaves the range unset.
            to = from = null;

            if (chartDataSettings == null)
                return;

            // Find returns the first match, so if a kind appears twice only the first entry
            // counts; for example, Min 20 and Max 80 give from 20 and to 80.
            var chartDataSetting = chartDataSettings.Find(x => x.TypeOfData == typeOfData);

            from = chartDataSetting?.Minimum;
            to = chartDataSetting?.Maximum;

        }

        public ChartDataSettings() { }
    }
}
