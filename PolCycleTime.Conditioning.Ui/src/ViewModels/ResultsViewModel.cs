/*
 * Receives calculation results published through the Prism event aggregator and turns them into a
 * bindable list of per-geometry result items. When a ProjectResultsEvent arrives, the handler
 * stores the payload and rebuilds GeometrieResultItems. It then re-selects the geometry whose Id
 * matches LastSelectedGeometrie, or else the determining geometry. Finally it raises change
 * notifications for the derived properties and passes the selected geometry to the
 * OnNewCalculationResultsReceived callback.
 */
using System;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using Prism.Events;
using PolCycleTime.Conditioning.Ui.PrismEvents;
using Telvibex.MVVM;
using Telvibex.PrismServices;
using System.Collections.ObjectModel;
using PolCycleTime.Conditioning.Ui.Tuples;
using System.Linq;
using PolCycleTime.Modules.SharedUi;


namespace PolCycleTime.Conditioning.Ui.ViewModels
{
    public class ResultsViewModel : BaseViewmodel
    {
        /// <summary>
        /// Konstruktor für Results...
        /// Verweise von Methoden auf Subscriptions (PrismEvents)
        /// </summary>
        public ResultsViewModel()
        {
            var _eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
            // From here on every published ProjectResultsEvent runs OnProjectResultsEvent; this
            // class does not unsubscribe.
            _eventAggregator.GetEvent<ProjectResultsEvent>().Subscribe(OnProjectResultsEvent);
        }

        #region Fields

        ConditioningResults _geometrieResults;
        private GeometrieBase _lastSelectedGeometrie;
        private ObservableCollection<GeometrieResultItem> _geometrieResultItems = new();
        #endregion

        #region Propertys

        public string BestimmendeGeometrieBeschreibungDeEn
        {
            // Computed on every read from the current results; without results a null geometry is
            // handed to the description lookup.
            get { return GeometrienUiManager.GetGeometrieBeschreibung(GeometrieResults?.BestimmendeGeometrie, Language); }
        }

        // Liste der Geometrien mit Ergebnis
        public ObservableCollection<GeometrieResultItem> GeometrieResultItems
        {
            get => _geometrieResultItems;
            set => SetField(ref _geometrieResultItems, value);
        }

        /// <summary>
        /// Read-only: the event handler writes the field directly, so it raises this property's
        /// change notification itself.
        /// </summary>
        public ConditioningResults GeometrieResults { get => _geometrieResults; }
        public GeometrieBase LastSelectedGeometrie { get => _lastSelectedGeometrie; set => SetField(ref _lastSelectedGeometrie , value); }

        public Action<GeometrieBase> OnNewCalculationResultsReceived { get; set; }


        public bool ResultsAvailable
        {
            get
            {
                // True only when results exist and carry a determining conditioning time; a
                // payload without that time counts as no results.
                if (_geometrieResults != null)
                    return _geometrieResults.BestimmendeKonditionierzeit.HasValue;
                else
                    return false;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Erzeugen der ResultItems für den UI View abhängig vom EventPayload
        /// </summary>
        /// <returns>ResultItem der bestimmenden Geometrie</returns>
        private GeometrieResultItem CreateGeometrieResultItems()
        {
            // Items are appended, so the caller clears the list first. With no payload or no
            // result list nothing is added and null is returned. An item starts selected when its
            // geometry Id equals that of LastSelectedGeometrie.
            if (_geometrieResults?.GeometrieResults != null)
            {
                foreach (var currentGeometrieResuClosingWizardlts in _geometrieResults.GeometrieResults)
                {
                    GeometrieResultItems.Add(
                        new GeometrieResultItem(Language)
                        {
                            GeometrieResults = currentGeometrieResuClosingWizardlts,
                            Selected = LastSelectedGeometrie != null ?
                                LastSelectedGeometrie.Id == currentGeometrieResuClosingWizardlts.Geometrie.Id
                                : false
                        }
                        );
                }

                // SingleOrDefault expects geometry Ids to be unique within the results; null comes
                // back when the determining geometry is not in the list.
                return GeometrieResultItems.SingleOrDefault(m => m.GeometrieResults.Geometrie.Id == _geometrieResults.BestimmendeGeometrie.Id);
            }
            return null;
        }



        /// <summary>
        /// Reagiert auf neue Berechnungsergebnisse und baut die Liste der Geometrie-Ergebnisse neu auf.
        /// </summary>
        /// <param name="payload">Berechnungsergebnisse</param>
        private void OnProjectResultsEvent(ConditioningResults payload)
        {
            _geometrieResults = payload;

            GeometrieResultItems.Clear();
            GeometrieResultItem bestimmendeGeometrieItem = CreateGeometrieResultItems();
            // vorher selektierte Geometrie wieder auswählen...
           var selectedGeometrieResultItem = GeometrieResultItems.SingleOrDefault(m => m.Selected == true);
            GeometrieBase selectedGeometrie = null;

            if (selectedGeometrieResultItem != null)
                selectedGeometrie = selectedGeometrieResultItem.GeometrieResults?.Geometrie;

            // Sonderfall es wurde keine Geometrie selektiert
            if (selectedGeometrie == null && bestimmendeGeometrieItem != null)
            {
                bestimmendeGeometrieItem.Selected = true;
                selectedGeometrie = bestimmendeGeometrieItem.GeometrieResults?.Geometrie;
            }

            // Needed because these values derive from the field set above, which bypasses
            // SetField.
            OnPropertyChanged("GeometrieResults");
            OnPropertyChanged("ResultsAvailable");
            OnPropertyChanged("BestimmendeGeometrieBeschreibungDeEn");
            // Runs last so the receiver sees the rebuilt list; the argument is null when the
            // payload had no geometry results.
            OnNewCalculationResultsReceived?.Invoke(selectedGeometrie);
        }



        #endregion
    }
}
