using PolCycleTime.Domain;
using Telvibex.MVVM;

namespace PolCycleTime.Modules.SharedUi.ViewModels
{
    /// <summary>
    /// One additive of the catalogue or of the user's own data with its mass share in the compound;
    /// the thermal values come from the additive's stored properties.
    /// </summary>
    public class ZusatzstoffItemViewModel : BaseViewmodel
    {
        private DmZusatzStoff _domainZusatzStoff;
        private double? _masseAnteilProzent;
        private bool _useable;
        private bool _isOwnZusatzstoff;

        public ZusatzstoffItemViewModel(string language) : base(language)
        {
        }

        public DmZusatzStoff DomainZusatzStoff
        {
            get => _domainZusatzStoff;
            set => SetField(ref _domainZusatzStoff, value);
        }

        public double? MasseAnteilProzent
        {
            get => _masseAnteilProzent;
            set => SetField(ref _masseAnteilProzent, value);
        }

        /// <summary>
        /// False for additives the demo version may not use.
        /// </summary>
        public bool Useable
        {
            get => _useable;
            set => SetField(ref _useable, value);
        }

        public bool IsOwnZusatzstoff
        {
            get => _isOwnZusatzstoff;
            set => SetField(ref _isOwnZusatzstoff, value);
        }

        public string Kuerzel => DomainZusatzStoff?.ZusatzStoff?.Kuerzel;

        public string Beschreibung => Language == "de"
            ? DomainZusatzStoff?.ZusatzStoff?.Beschreibung
            : DomainZusatzStoff?.ZusatzStoff?.BeschreibungEn ?? DomainZusatzStoff?.ZusatzStoff?.Beschreibung;

        public double? Dichte => DomainZusatzStoff?.DichteVon;

        public double? VolumenbezogeneSpezWaermeKapazitaet => DomainZusatzStoff?.GetStoffeigenschaftswertVon("SpezWaermekapazitaet23GradC");

        public double? Waermeleitzahl => DomainZusatzStoff?.GetStoffeigenschaftswertVon("Waermeleitfaehigkeit23C");

        public override string ToString()
        {
            return Kuerzel;
        }
    }
}
