namespace Telvibex.Common.Calculations
{
    public static class PressureUnits
    {
        /// <summary>
        /// N/m² (Pa) to N/mm² (MPa): 1 m² = 10^6 mm². Null stays null.
        /// </summary>
        public static double? NproM2_To_NproMM2(double? nproM2)
        {
            return nproM2 / 1e6;
        }
    }
}
