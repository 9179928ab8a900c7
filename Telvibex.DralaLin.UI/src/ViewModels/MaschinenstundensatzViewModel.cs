/*
 * Binds one DataStundensatzMaschine to a dialog. Each property reads and writes the wrapped
 * object's field directly, with no copy of its own, then calls NotifyPropertyChanged with its own
 * name. Because every edit lands in the wrapped object at once, EditKostenWindow passes in a deep
 * clone. It adopts that clone only after OK, so cancelling leaves the variant's data as it was.
 */
using Telvibex.DralaLin.Domain;
using Telvibex.MVVM;
using static Telvibex.DralaLin.Definitions.Enums;

namespace Telvibex.DralaLin.UI.ViewModels
{
    /// <summary>
    /// Edits the machine hour rate data of one variant (DataStundensatzMaschine); every setter
    /// writes straight into that object.
    /// </summary>
    public class MaschinenstundensatzViewModel : BaseViewmodel
    {
        /// <summary>
        /// This is the same instance the caller passed in. It is never replaced here, so the caller
        /// sees every edit through its own reference.
        /// </summary>
        private readonly DataStundensatzMaschine _data;

        public MaschinenstundensatzViewModel(DataStundensatzMaschine data)
        {
            // The data must not be null, because every getter and setter dereferences it.
            _data = data;
        }

        /// <summary>
        /// Every property below follows one pattern: get returns the wrapped field, and set writes
        /// it and then notifies. A new input needs a matching member on DataStundensatzMaschine and
        /// a property of this shape.
        /// </summary>
        public double? BetriebsstoffKostenanteilProzent
        {
            get => _data.BetriebsstoffKostenanteilProzent;
            set
            {
                _data.BetriebsstoffKostenanteilProzent = value;
                // Nothing compares the old and new values, so NotifyPropertyChanged is called on
                // every set, including a set to the same value or to null.
                NotifyPropertyChanged(m => BetriebsstoffKostenanteilProzent);
            }
        }

        public double? EnergiePreisCentProkWh
        {
            get => _data.EnergiePreisCentProkWh;
            set
            {
                _data.EnergiePreisCentProkWh = value;
                NotifyPropertyChanged(m => EnergiePreisCentProkWh);
            }
        }

        public double? GrundflaecheMaschineUndPeriphereAusruestungen
        {
            get => _data.GrundflaecheMaschineUndPeriphereAusruestungen;
            set
            {
                _data.GrundflaecheMaschineUndPeriphereAusruestungen = value;
                NotifyPropertyChanged(m => GrundflaecheMaschineUndPeriphereAusruestungen);
            }
        }

        public double? InstallierteAntriebsLeistung
        {
            get => _data.InstallierteAntriebsLeistung;
            set
            {
                _data.InstallierteAntriebsLeistung = value;
                NotifyPropertyChanged(m => InstallierteAntriebsLeistung);
            }
        }

        public double? InstallierteHeizleistung
        {
            get => _data.InstallierteHeizleistung;
            set
            {
                _data.InstallierteHeizleistung = value;
                NotifyPropertyChanged(m => InstallierteHeizleistung);
            }
        }

        public double? JahresAbschreibungssatz
        {
            get => _data.JahresAbschreibungssatz;
            set
            {
                _data.JahresAbschreibungssatz = value;
                NotifyPropertyChanged(m => JahresAbschreibungssatz);
            }
        }

        public double? JahresflaechenKostensatzWerkstaetten
        {
            get => _data.JahresflaechenKostensatzWerkstaetten;
            set
            {
                _data.JahresflaechenKostensatzWerkstaetten = value;
                NotifyPropertyChanged(m => JahresflaechenKostensatzWerkstaetten);
            }
        }

        public double? JahresVerrechnungssatz_Inst_Rep_Wartung
        {
            get => _data.JahresVerrechnungssatz_Inst_Rep_Wartung;
            set
            {
                _data.JahresVerrechnungssatz_Inst_Rep_Wartung = value;
                NotifyPropertyChanged(m => JahresVerrechnungssatz_Inst_Rep_Wartung);
            }
        }

        public ETypeOfWerkstattRaeume? TypeOfWerkstattRaeume
        {
            get => _data.TypeOfWerkstattRaeume;
            set
            {
                _data.TypeOfWerkstattRaeume = value;
                NotifyPropertyChanged(m => TypeOfWerkstattRaeume);
            }
        }

        /// <summary>
        /// This is held as long?, the only whole-number input here, while the other numeric inputs
        /// are double?.
        /// </summary>
        public long? WiederbeschaffungswertDerMaschine
        {
            get => _data.WiederbeschaffungswertDerMaschine;
            set
            {
                _data.WiederbeschaffungswertDerMaschine = value;
                NotifyPropertyChanged(m => WiederbeschaffungswertDerMaschine);
            }
        }
    }
}
