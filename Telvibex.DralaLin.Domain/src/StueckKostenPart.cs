/*
 * Holds one share of unit cost, tagged with its cost category, and Wert is nullable. The enum
 * values are spaced ten apart, so a category value does not equal its position in a list.
 */
namespace Telvibex.DralaLin.Domain
{
    public class StueckKostenPart
    {

        public enum ETypeOfPart
        {
            MaterialKosten = 10,
            FertigungsKosten = 20,
            WerkzeugKosten = 30,
            QsKosten = 40
        }




        private ETypeOfPart _typeOfPart;
        private double? _wert;

        public ETypeOfPart TypeOfPart
        {
            get
            {
                return _typeOfPart;
            }

            set
            {
                _typeOfPart = value;
            }
        }



        public double? Wert
        {
            get
            {
                return _wert;
            }

            set
            {
                _wert = value;
            }
        }


    }
}
