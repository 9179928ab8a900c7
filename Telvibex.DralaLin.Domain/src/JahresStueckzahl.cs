/*
 * Pairs a year with a piece count for that year. Jahr is a byte, so it holds 0 to 255, and
 * Stueckzahl is nullable, so a year can exist without a count.
 */
namespace Telvibex.DralaLin.Domain
{
    public class JahresStueckzahl
    {
        #region Constructors

        public JahresStueckzahl()
        {}

        #endregion



        #region Properties

        public byte Jahr
        {
            get
            {
                return _jahr;
            }

            set
            {
                _jahr = value;
            }
        }

        public int? Stueckzahl
        {
            get
            {
                return _stueckzahl;
            }

            set
            {
                _stueckzahl = value;
            }
        }

        #endregion



        #region fields private

        private byte _jahr;
        private int? _stueckzahl;
        #endregion
    }



}
