/*
 * Holds the inputs for a machine's hourly-rate calculation as nullable values that callers fill in
 * one by one and then check with IsValid before use. Each property only reads or writes its own
 * backing field, with no checks or conversion, so zero, negative or null values are all accepted.
 * DeepClone lets a caller edit a copy while the original stays unchanged.
 */
using static Telvibex.DralaLin.Definitions.Enums;

namespace Telvibex.DralaLin.Domain
{
    /// <summary>
    /// Input data for a machine's hourly rate. Every value is nullable until entered; IsValid
    /// reports completeness.
    /// </summary>
    public class DataStundensatzMaschine : BaseDomainObject
    {

        #region ctor

        /// <summary>
        /// Field initializers run before this body, so a new object has only the operating-supplies
        /// share set and IsValid returns false until the other eight checked inputs are assigned.
        /// </summary>
        public DataStundensatzMaschine()
        {
        }

        #endregion



        #region properties

        /// <summary>
        /// Assigning null here discards the preset of 2 and makes IsValid return false again.
        /// </summary>
        public double? BetriebsstoffKostenanteilProzent
        {
            get
            {
                return _betriebsstoffKostenanteilProzent;
            }

            set
            {
                _betriebsstoffKostenanteilProzent = value;
            }
        }



        public double? EnergiePreisCentProkWh
        {
            get
            {
                return _energiePreisCentProkWh;
            }

            set
            {
                _energiePreisCentProkWh = value;
            }
        }



        public double? GrundflaecheMaschineUndPeriphereAusruestungen
        {
            get
            {
                return _grundflaecheMaschineUndPeriphereAusruestungen;
            }

            set
            {
                _grundflaecheMaschineUndPeriphereAusruestungen = value;
            }
        }



        public double? InstallierteAntriebsLeistung
        {
            get
            {
                return _installierteAntriebsLeistung;
            }

            set
            {
                _installierteAntriebsLeistung = value;
            }
        }



        public double? InstallierteHeizleistung
        {
            get
            {
                return _installierteHeizleistung;
            }

            set
            {
                _installierteHeizleistung = value;
            }
        }



        /// <summary>
        /// Callers must handle null here even after IsValid has returned true.
        /// </summary>
        public ETypeOfWerkstattRaeume? TypeOfWerkstattRaeume
        {
            get
            {
                return _typeOfWerkstattRaeume;
            }

            set
            {
                _typeOfWerkstattRaeume = value;
            }
        }



        /// <summary>
        /// The only input stored as a long, so it holds whole numbers; unlike the double inputs it
        /// cannot carry a fractional part.
        /// </summary>
        public long? WiederbeschaffungswertDerMaschine
        {
            get
            {
                return _wiederbeschaffungswertDerMaschine;
            }

            set
            {
                _wiederbeschaffungswertDerMaschine = value;
            }
        }

        public double? JahresflaechenKostensatzWerkstaetten
        {
            get
            {
                return _jahresflaechenKostensatzWerkstaetten;
            }

            set
            {
                _jahresflaechenKostensatzWerkstaetten = value;
            }
        }

        public double? JahresAbschreibungssatz
        {
            get
            {
                return _jahresAbschreibungssatz;
            }

            set
            {
                _jahresAbschreibungssatz = value;
            }
        }

        /// <summary>
        /// Backed by a field with a different spelling; IsValid checks that field, so setting this
        /// property is what clears that condition.
        /// </summary>
        public double? JahresVerrechnungssatz_Inst_Rep_Wartung
        {
            get
            {
                return _jahresVerrechnungssatzInstRepWartung;
            }

            set
            {
                _jahresVerrechnungssatzInstRepWartung = value;
            }
        }

        #endregion



        #region members

        /// <summary>
        /// MemberwiseClone is shallow, but all fields are nullable value types, so the copy shares
        /// no mutable state.
        /// </summary>
        public DataStundensatzMaschine DeepClone()
        {
            // The as-cast cannot yield null, because MemberwiseClone creates an object of the same
            // runtime type; a subclass instance is copied as that subclass.
            return this.MemberwiseClone() as DataStundensatzMaschine;
        }



        /// <summary>
        /// Type of workshop space is not checked, so a valid object may still lack it.
        /// </summary>
        public bool IsValid()
        {
            // Stops at the first null among nine fields and tests presence only, not ranges, so an
            // object with every checked value set to 0 still counts as valid.
            return _betriebsstoffKostenanteilProzent != null &&
                _energiePreisCentProkWh != null &&
                _grundflaecheMaschineUndPeriphereAusruestungen != null &&
                _installierteAntriebsLeistung != null &&
                _installierteHeizleistung != null &&
                _jahresAbschreibungssatz != null &&
                _jahresVerrechnungssatzInstRepWartung != null &&
                _jahresflaechenKostensatzWerkstaetten != null &&
                _wiederbeschaffungswertDerMaschine != null;
        }

        #endregion



        #region private fields

        

        /// <summary>
        /// Preset to 2 percent so a new object has a default operating-supplies share; all other
        /// inputs start empty.
        /// </summary>
        private double? _betriebsstoffKostenanteilProzent = 2;
        /// <summary>
        /// Like the other inputs below, this starts as null and stays so until its property is set,
        /// which keeps IsValid false.
        /// </summary>
        private double? _energiePreisCentProkWh;
        private double? _grundflaecheMaschineUndPeriphereAusruestungen;
        private double? _installierteAntriebsLeistung;
        private double? _installierteHeizleistung;
        /// <summary>
        /// The one field IsValid does not read.
        /// </summary>
        private ETypeOfWerkstattRaeume? _typeOfWerkstattRaeume;
        private long? _wiederbeschaffungswertDerMaschine;
        /// <summary>
        /// Checked by IsValid together with the two annual rates that follow.
        /// </summary>
        private double? _jahresflaechenKostensatzWerkstaetten;
        private double? _jahresAbschreibungssatz;
        private double? _jahresVerrechnungssatzInstRepWartung;


        #endregion
    }
}
