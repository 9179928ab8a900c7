/*
 * Computes the energy share of a machine hourly rate from installed drive power, installed heating
 * power, an energy price and the machine type. Plain properties set the four values, and only
 * CalculateIt reads them. It weights drive and heating by factors that depend on the machine type,
 * multiplies by the price, divides by 100 and logs the outcome.
 */
using Telvibex.EventLogging;

namespace Telvibex.DralaLin.Logics.MaschinenStundensatz
{
    public class TeilkostensatzEnergie
    {
        private double? _energiePreis;
        private double? _installierteAntriebsleistung;
        private double? _installierteHeizleistung;
        private Definitions.Enums.ETypeOfMaschine? _typeOfMaschine;
        public double? EnergiePreis
        {
            get
            {
                return this._energiePreis;
            }
            set
            {
                this._energiePreis = value;
            }
        }
        public double? InstallierteAntriebsleistung
        {
            get
            {
                return this._installierteAntriebsleistung;
            }
            set
            {
                this._installierteAntriebsleistung = value;
            }
        }
        public double? InstallierteHeizleistung
        {
            get
            {
                return this._installierteHeizleistung;
            }
            set
            {
                this._installierteHeizleistung = value;
            }
        }
        public Definitions.Enums.ETypeOfMaschine? TypeOfMaschine
        {
            get
            {
                return this._typeOfMaschine;
            }
            set
            {
                this._typeOfMaschine = value;
            }
        }
        public double? CalculateIt()
        {
            // All four inputs are required. If one is missing, null is returned before anything is
            // logged.
            if (!this._typeOfMaschine.HasValue || !this._installierteAntriebsleistung.HasValue || !this._installierteHeizleistung.HasValue || !this._energiePreis.HasValue)
                return null;
            double? teilkostensatz = null;
            if (this._typeOfMaschine.GetValueOrDefault() == Definitions.Enums.ETypeOfMaschine.SpritzgiessMaschine)
            {
                // Injection moulding machines weight drive by 0.4 and heating by 0.8. Example:
                // drive 50, heating 20 and price 15 give (20 + 16) * 15 = 540, then 5.4.
                teilkostensatz = new double?((0.4 * this._installierteAntriebsleistung.Value + 0.8 * this._installierteHeizleistung.Value) * this._energiePreis.Value);
            }
            else if (this._typeOfMaschine.GetValueOrDefault() == Definitions.Enums.ETypeOfMaschine.Presse)
            {
                // Presses use one factor 0.4 for drive and heating together. Example: drive 50,
                // heating 20, price 15 gives 0.4 * 70 * 15 = 420, then 4.2.
                teilkostensatz = new double?(0.4 * (this._installierteAntriebsleistung.Value + this._installierteHeizleistung.Value) * this._energiePreis.Value);
            }
            // Any other machine type leaves the value null. It stays null through this division
            // and is logged and returned as null.
            teilkostensatz = teilkostensatz / 100.0;
            EventLog.PublishIt("Energie-Teilkostensatz", (object)teilkostensatz, this.GetType().Namespace, new EventLogging.ETypeOfLog?());
            return teilkostensatz;
        }
    }
}
