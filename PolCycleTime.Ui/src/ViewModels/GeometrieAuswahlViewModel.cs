using System.Linq.Expressions;
using Telvibex.MVVM;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using Telvibex.PrismEvents;
using PolCycleTime.Domain;
using PolCycleTime.Modules.SharedUi.ItemViewModels;
using PolCycleTime.Modules.SharedUi.PrismEvents;
using PolCycleTime.Ui.PrismEvents;
using Prism.Events;

namespace PolCycleTime.Ui.ViewModels
{
    /// <summary>
    /// View model for the geometry selection; it follows project recalculation and the license
    /// check and publishes whether only the demo geometries are shown.
    /// </summary>
    public class GeometrieAuswahlViewModel : BaseViewmodel
    {
        #region Private Properties

        private readonly IEventAggregator _eventAggregator;

        // --- datafield for the backing property NurGeometrienDerDemoVersionAnzeigen ---
        private bool _nurGeometrienDerDemoVersionAnzeigen;

        #region Konstruktor und Destrukotr

        public GeometrieAuswahlViewModel()
        {
            _eventAggregator = CycleTimeGuiManager.Instance.EventAggregator;

            _eventAggregator.GetEvent<ProjectRecalculatedEvent>().Subscribe(OnProjectRecalculated);

            // Mit Software-Aktivierung wird in der Demo Version zusätzlich ein zur Machbarkeit von Angußteilentformung gewähltes Demo-Erzeugnis angezeigt.
            // Dieses kann nicht an-/abgewählt werden. Darum werden für eine leichte Bedienung in den weiteren Demo-Auswahlmöglichkeiten von
            // Polymeren, Zusatzstoffen, Maschinen und Formen diese Demo-Erzeugnisse immer angezeigt.
            _eventAggregator.GetEvent<LicenseCheckedEvent>().Subscribe(OnLicenseChecked);
        }

        #endregion//Konstruktor und Destrukotr

        #region Event Handling

        private void OnLicenseChecked(LicenseCheckedPayload payload)
        {
            // Only a demo run moulding without sprue waste forces the demo-only filter; the
            // flag is never reset to false here, so a later full license leaves it set.
            if (ProjectViewModel.Instance.Project.TypeOfAngussEntformung is Project.ETypeOfAngussEntformung.KeinAngussAbfall &&
                ProjectViewModel.Instance.IsDemoVersion) // Demoversion
                NurGeometrienDerDemoVersionAnzeigen = true;

            // Raised on every license check, whichever branch ran, so bindings re-read the demo
            // state once it is known.
            NotifyPropertyChanged(nameof(IsDemoVersion));
        }

        #endregion//Event Handling

        private void OnProjectRecalculated(object obj)
        {
            // A recalculation may have changed the sprue demoulding type, so the view re-reads
            // whether sprue geometry can be chosen.
            NotifyPropertyChanged(nameof(AngussGeometrieAuswahlMoeglich));
        }

        #endregion//datafield

        #region Bestimmt, ob Geometrie_Angussteile_Auswahl möglich ist

        /// <summary>
        /// True while no demoulding type is set; false only for moulding without sprue waste.
        /// </summary>
        public bool AngussGeometrieAuswahlMoeglich
        {
            get
            {
                if (!ProjectViewModel.Instance.Project.TypeOfAngussEntformung.HasValue)
                    return true;

                return ProjectViewModel.Instance.Project.TypeOfAngussEntformung.Value is
                           not Project.ETypeOfAngussEntformung.KeinAngussAbfall;
            }
        }

        #endregion//Bestimmt, ob Geometrie_Angussteile_Auswahl möglich ist

        public bool IsDemoVersion => CycleTimeGuiManager.Instance.DemoVersion;

        #region Bindingproperties

        public bool NurGeometrienDerDemoVersionAnzeigen
        {
            get { return _nurGeometrienDerDemoVersionAnzeigen; }
            // The setter raises no property change; it only publishes the new value, so other
            // views filter their lists even when the value is unchanged.
            set
            {
                _nurGeometrienDerDemoVersionAnzeigen = value;
                _eventAggregator.GetEvent<GeometrienShowEvent>().Publish(value);
            }
        }

        #endregion//Bindingproperties
    }
}
