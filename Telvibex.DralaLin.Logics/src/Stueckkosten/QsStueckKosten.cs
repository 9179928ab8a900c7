/*
 * Computes a quality-assurance cost per part as a percentage surcharge on the sum of material,
 * production and tool cost per part, then logs it.
 */
using Telvibex.EventLogging;

namespace Telvibex.DralaLin.Logics.Stueckkosten
{
    public abstract class QsStueckKosten
    {
        public static double? CalculateIt(double? materialStueckkosten, double? fertigungsStueckKosten, double? werkzeugStueckkosten, double? zuschlagsSatzQsProzent, double? prozentAusschuss)
        {
            if (!materialStueckkosten.HasValue || !fertigungsStueckKosten.HasValue || !werkzeugStueckkosten.HasValue || !zuschlagsSatzQsProzent.HasValue || !prozentAusschuss.HasValue)
                return default(double?);
            // Example: 0.1442 + 0.1806 + 0.05 = 0.3748, and 5 percent of that is about 0.0187.
            double num = materialStueckkosten.Value + fertigungsStueckKosten.Value + werkzeugStueckkosten.Value;
            double result = num * (0.01 * zuschlagsSatzQsProzent.Value);
            EventLog.PublishIt("QS-Stückkosten", result, typeof(QsStueckKosten).Namespace);
            return new double?(result);
        }
    }
}
