/*
 * Wraps one moulding compound for lists and combo boxes. Every shown value is computed on each
 * read from DomainFormstoff, so it returns null while no compound is set. Useable and
 * IsOwnFormStoff are flags the owner sets; they do not change any of the computed values.
 */
using PolCycleTime.Domain;
using Telvibex.MVVM;

namespace PolCycleTime.Modules.SharedUi.ItemViewModels
{
    /// <summary>
    /// One moulding compound of the catalogue or of the user's own data, as the lists and combo
    /// boxes show it; the values come from the wrapped DmFormStoff.
    /// </summary>
    public class FormstoffItemViewModel : BaseViewmodel
    {
        private DmFormStoff _domainFormstoff;
        private bool _useable;
        private bool _isOwnFormStoff;

        public FormstoffItemViewModel()
        {
        }

        /// <summary>
        /// The language given here is read as Language when the description is chosen.
        /// </summary>
        public FormstoffItemViewModel(string language) : base(language)
        {
        }

        public DmFormStoff DomainFormstoff
        {
            get => _domainFormstoff;
            set => SetField(ref _domainFormstoff, value);
        }

        /// <summary>
        /// False for compounds the demo version may not use.
        /// </summary>
        public bool Useable
        {
            get => _useable;
            set => SetField(ref _useable, value);
        }

        public bool IsOwnFormStoff
        {
            get => _isOwnFormStoff;
            set => SetField(ref _isOwnFormStoff, value);
        }

        /// <summary>
        /// Every step is null-conditional, so any missing link gives null.
        /// </summary>
        public string PolymerKuerzel => DomainFormstoff?.FormStoff?.Polymere?.Kuerzel;

        /// <summary>
        /// With Language "de" the German description is returned without fallback. With any other
        /// language the English one is returned, or the German one when the English one is null.
        /// </summary>
        public string PolymerBeschreibung => Language == "de"
            ? DomainFormstoff?.FormStoff?.Polymere?.Beschreibung
            : DomainFormstoff?.FormStoff?.Polymere?.BeschreibungEn ?? DomainFormstoff?.FormStoff?.Polymere?.Beschreibung;

        /// <summary>
        /// None of these values is cached; each read calls DomainFormstoff again.
        /// </summary>
        public string PolymerStruktur => DomainFormstoff?.GetPolymerStrukturAsText();

        public double? EinspritzDruck => DomainFormstoff?.GetEinspritzDruck();

        public double? Glastemperatur => DomainFormstoff?.GetGlastemperatur();

        public double? Schmelztemperatur => DomainFormstoff?.GetSchmelztemperatur();

        public double? Erstarrungstemperatur => DomainFormstoff?.GetErstarrungstemperatur();

        public double? Fliesstemperatur => DomainFormstoff?.GetFliesstemperatur();

        public double? VolumenbezogeneSchmelzwaerme => DomainFormstoff?.GetVolumenbezogeneSchmelzwaerme();

        public double? WaermeleitzahlDerPolymerSchmelze => DomainFormstoff?.GetWaermeleitzahlDerPolymerSchmelze();

        /// <summary>
        /// The text lists show is the polymer abbreviation, which may be null.
        /// </summary>
        public override string ToString()
        {
            return PolymerKuerzel;
        }
    }
}
