namespace Telvibex.PolCycleTime.Common.Domain.Konditionierung
{
    /// <summary>
    /// Water-uptake data of a polymer (default catalogue or own entry).
    /// </summary>
    public class ConditioningPolymer
    {
        public string Bezeichnung { get; set; }

        /// <summary>Water saturation concentration, DIN EN ISO 62, water storage at 23 °C [% by mass].</summary>
        public double WassersättigungsKonzentration { get; set; }

        /// <summary>Diffusion coefficient of water at BasisTemperatur [mm²/s].</summary>
        public double BasisDiffusionsKoeffizient { get; set; }

        /// <summary>Activation energy of the diffusion [J/mol].</summary>
        public int AktivierungsEnergie { get; set; }

        /// <summary>Temperature of BasisDiffusionsKoeffizient [°C].</summary>
        public int BasisTemperatur { get; set; } = 23;

        /// <summary>[g/cm³]</summary>
        public double? Dichte { get; set; }

        /// <summary>[W/(m K)]</summary>
        public double? Wärmeleitzahl { get; set; }

        /// <summary>[J/(cm³ K)]</summary>
        public double? VolumenBezogeneSpezWärmekapazität { get; set; }

        /// <summary>Inputs of the last filled-plastics calculation that gave this polymer's values.</summary>
        public OwnCalculationInputData OwnCalculationInputData { get; set; }
    }
}
