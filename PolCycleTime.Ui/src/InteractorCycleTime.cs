/*
 * Manages the user's own polymers, additives and SgMaschine entries next to the built-in ones,
 * checking them before they are stored and handing back refreshed lists. A lazily created shared
 * instance subscribes to LicenseCheckedEvent in its constructor, and that event is what configures
 * the demo-version checks. Init has to run before the store-backed methods: it creates the
 * StoreProviderOwnData, fills CycleTimeGuiManager first with built-in items and then with own
 * items, and caches the VerweilzeitData DTOs in a StateProvider. The DataAreValidTo* checks
 * combine the object's own validation, the store's CanSaveIt, a clash test against built-in items
 * in CycleTimeGuiManager and a usage test against the open project in ProjectViewModel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Telvibex.Common.App.Interfaces;
using Telvibex.MVVM;
using Telvibex.PolCycleTime.Common.Domain;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;
using Telvibex.Constants;

using PolCycleTime.DataModel.Core;
using PolCycleTime.Domain;
using PolCycleTime.Domain.DTO;
using PolCycleTime.Language;
using PolCycleTime.Language.Properties;
using PolCycleTime.Modules.SharedUi.ItemViewModels;
using PolCycleTime.Modules.SharedUi.ViewModels;
using PolCycleTime.Provider;
using PolCycleTime.Ui.Interfaces;
using PolCycleTime.Ui.PrismEvents;
using PolCycleTime.Ui.Provider;
using PolCycleTime.Ui.ViewModels;

using Prism.Events;
using Telvibex.Common.Logics;
using Telvibex.Common.Wpf;
using PolCycleTimeNet48.DataService;

namespace PolCycleTime.Ui
{
    public class InteractorCycleTime
    {
        /// <summary>
        /// Backing field for Instance; it is created on the first read, not when the type loads.
        /// </summary>
        private static InteractorCycleTime instance;

        /// <summary>
        /// The demo provider only learns the license state from LicenseCheckedEvent messages
        /// published after this subscription is made.
        /// </summary>
        public InteractorCycleTime()
        {
             PrismServiceManager.Instance.Resolve<IEventAggregator>().GetEvent<LicenseCheckedEvent>().Subscribe(OnLicenseChecked);

             _dataService = PrismServiceManager.Instance.Resolve<Net48DataServicePolCycleTime>();
        }


        /// <summary>
        /// Every caller after the first receives the same object, so the subscription and the data
        /// service set up in the constructor exist once.
        /// </summary>
        public static InteractorCycleTime Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new InteractorCycleTime();
                }

                return instance;
            }
        }

        /// <summary>
        /// Stays null until Init stores the UI passed to it.
        /// </summary>
        public ICycleTimeInteractorUi CycleTimeInteractorUi
        {
            get { return _cycleTimeInteractorUi; }
        }


        /// <summary>
        /// Each Add, Delete and Edit method writes through _storeProviderOwnData and then re-reads
        /// the full list from it, so the caller gets the store's state after the change; called
        /// before Init, the null store makes them throw NullReferenceException.
        /// </summary>
        public List<DmPolymer> AddOwnPolymer(DmPolymer polymer)
        {
            _storeProviderOwnData.AddPolymer(polymer);
            return _storeProviderOwnData.GetPolymers();
        }


        public List<Additive> AddOwnZusatzstoff(Additive zusatzstoff)
        {
            _storeProviderOwnData.AddZusatzstoff(zusatzstoff);
            return _storeProviderOwnData.GetZusatzstoffe();
        }

        public List<SgMaschine> AddOwnSgMaschine(SgMaschine maschine)
        {
            _storeProviderOwnData.AddSgMaschine(maschine);
            return _storeProviderOwnData.GetSgMaschinen();
        }

        /// <summary>
        /// This overload passes the property-change arguments along with the project to the demo
        /// provider; the earlier null assignment to info is replaced by whatever CheckIt writes to
        /// its out argument.
        /// </summary>
        public bool CheckAgainstDemoVersion(PropertyChangedEventArgs args,Project project, out string info)
        {
            info = null;
            return _demoVersionProvider.CheckIt(args, project, out info);
        }

        public bool CheckAgainstDemoVersion(Project project, out string info)
        {
            info = null;
            return _demoVersionProvider.CheckIt(project, out info);
        }

        /// <summary>
        /// Returns false at the first failed check, in this order: the additive's own DataAreValid,
        /// the store's CanSaveIt, a name clash with a built-in additive, then use in the open
        /// project. When CanSaveIt fails, info keeps the text the store wrote.
        /// </summary>
        public bool DataAreValidToAdd(Additive zusatzStoff, out string info)
        {
            info = null;

            if (zusatzStoff.DataAreValid() == false)
            {
                info = Resources.Daten_sind_nicht_vollständig__nicht_konsistent_oder_fehlerhaft_;
                return false;
            }

            if (_storeProviderOwnData.CanSaveIt(zusatzStoff, out info) == false)
            {
                return false;
            }

            // Compares the Kuerzel of every built-in additive with the new Designation;
            // SingleOrDefault gives null when none matches and throws InvalidOperationException if
            // more than one built-in additive has that Kuerzel.
            string single = CycleTimeGuiManager.Instance.AlleZusatzstoffItems.Where(m => m.IsOwnZusatzstoff==false).Select(x => x.DomainZusatzStoff.ZusatzStoff.Kuerzel).SingleOrDefault(m => m == zusatzStoff.Designation);

            if (single != null)
            {
                // The text names its placeholder "{zusatzStoff.Designation}", which string.Format can't fill.
                info =
                    Resources.Zusatzstoff_mit_der_Bezeichnung___zusatzStoff_Designation___existiert_bereits_in_der_Datenbank_
                        .Replace("{zusatzStoff.Designation}", zusatzStoff.Designation);
                return false;

            }

            // An additive that passes every earlier check is still refused while the open project
            // uses one with this designation.
            if (ProjectViewModel.Instance.ZusatzstoffCurrentUsed(zusatzStoff.Designation))
            {
                info = Resources.Der_Zusatzstoff_wird_gerade_im_aktuellen_Projekt;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same check order as for additives: own validation, store check, clash with a built-in
        /// machine, then project use.
        /// </summary>
        public bool DataAreValidToAdd(SgMaschine maschine, out string info)
        {
            info = null;

            if (maschine.DataAreValid() == false)
            {
                info = Resources.Daten_sind_nicht_vollständig__nicht_konsistent_oder_fehlerhaft_;
                return false;
            }

            if (_storeProviderOwnData.CanSaveIt(maschine, out info) == false)
            {
                return false;
            }

            // Built-in machines are matched by Bezeichnung; on a match the new designation is
            // inserted into the message with string.Format.
            string single = CycleTimeGuiManager.Instance.AlleSgMaschinen.Where(m => m.IsOwnMaschine == false).Select(x => x.Maschine.Bezeichnung).SingleOrDefault(m => m == maschine.Designation);

            if (single != null)
            {
                info = string.Format(Resources.SG_Maschine_mit_der_Bezeichnung___0___existiert_bereits_, maschine.Designation);
                return false;

            }

            if (ProjectViewModel.Instance.ZusatzstoffCurrentUsed(maschine.Designation))
            {
                info = Resources.Der_Zusatzstoff_wird_gerade_im_aktuellen_Projekt;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same check order as for additives, with the clash test run against built-in materials'
        /// polymer abbreviations.
        /// </summary>
        public bool DataAreValidToAdd(DmPolymer polymer, out string info)
        {
            info = null;

            if (polymer.DataAreValid() == false)
            {
                info = Resources.Daten_sind_nicht_vollständig__nicht_konsistent_oder_fehlerhaft_;
                return false;
            }

            if (_storeProviderOwnData.CanSaveIt(polymer, out info) == false)
            {
                return false;
            }

            // Several built-in materials may share the same polymer abbreviation; any match
            // counts as a clash.
            var single = CycleTimeGuiManager.Instance.AlleFormstoffItems.Where(m => m.IsOwnFormStoff == false).Select(x => x.DomainFormstoff.FormStoff.Polymere.Kuerzel).FirstOrDefault(m => m == polymer.Designation);

            if (single != null)
            {
                info = string.Format(Resources.Polymer_mit_der_Bezeichnung_existiert, polymer.Designation);
                return false;

            }

            // A polymer used by the open project can't be added again under that designation.
            if (ProjectViewModel.Instance.PolymerCurrentUsed(polymer.Designation))
            {
                info = Resources.Der_Polymer_wird_gerade_im_aktuellen_Projekt_verwendet;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Deleting is blocked only by use in the open project; no store or built-in check is made
        /// here.
        /// </summary>
        public bool DataAreValidToDelete(DmPolymer polymer, out string info)
        {
            info = null;

            if (ProjectViewModel.Instance.PolymerCurrentUsed(polymer.Designation))
            {
                info = Resources.Der_Polymer_kann_im_Moment_nicht_gelöscht;
                return false;
            }

            return true;
        }

        public bool DataAreValidToDelete(Additive additive, out string info)
        {
            info = null;

            if (ProjectViewModel.Instance.ZusatzstoffCurrentUsed(additive.Designation))
            {
                info = Resources.Der_Zusatzstoff_kann_im_Moment_nicht_gelöscht;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Updates run only the object's own DataAreValid check; unlike adding, there is no clash,
        /// store or project-usage test.
        /// </summary>
        public bool DataAreValidToUpdate(Additive zusatzStoff, out string info)
        {
            info = null;

            if (zusatzStoff.DataAreValid() == false)
            {
                info = Resources.Daten_sind_nicht_vollständig__nicht_konsistent_oder_fehlerhaft_;
                return false;
            }

            return true;
        }

        public bool DataAreValidToUpdate(SgMaschine maschine, out string info)
        {
            info = null;

            if (maschine.DataAreValid() == false)
            {
                info = Resources.Daten_sind_nicht_vollständig__nicht_konsistent_oder_fehlerhaft_;
                return false;
            }

            return true;
        }

        public bool DataAreValidToUpdate(DmPolymer polymer, out string info)
        {
            info = null;

            if (polymer.DataAreValid() == false)
            {
                info = Resources.Daten_sind_nicht_vollständig__nicht_konsistent_oder_fehlerhaft_;
                return false;
            }

            return true;
        }

        public List<DmPolymer> DeleteOwnPolymer(DmPolymer polymer)
        {
            _storeProviderOwnData.DeletePolymer(polymer);
            return _storeProviderOwnData.GetPolymers();
        }

        public List<Additive> DeleteOwnZusatzstoff(Additive additive)
        {
            _storeProviderOwnData.DeleteZusatzstoff(additive);
            return _storeProviderOwnData.GetZusatzstoffe();
        }

        public List<SgMaschine> DeleteOwnMaschine(SgMaschine maschine)
        {
            _storeProviderOwnData.DeleteMaschine(maschine);
            return _storeProviderOwnData.GetSgMaschinen();
        }

        /// <summary>
        /// The store receives the designation from before the edit along with the changed polymer.
        /// </summary>
        public List<DmPolymer> EditOwnPolymer(DmPolymer polymer, string oldDesignation)
        {
            _storeProviderOwnData.UpdatePolymer(polymer, oldDesignation);
            return _storeProviderOwnData.GetPolymers();
        }

        public List<Additive> EditOwnZusatzstoff(Additive zusatzstoff , string oldDesignation)
        {
            _storeProviderOwnData.UpdateZusatzstoff(zusatzstoff, oldDesignation);
            return _storeProviderOwnData.GetZusatzstoffe();
        }

        public List<SgMaschine> EditOwnMaschine(SgMaschine maschine, string oldDesignation)
        {
            _storeProviderOwnData.UpdateMaschine(maschine, oldDesignation);
            return _storeProviderOwnData.GetSgMaschinen();
        }

        /// <summary>
        /// Unlike the ReadAllOwn methods, these getters do not use ?., so calling them before Init
        /// throws instead of returning null.
        /// </summary>
        public List<Additive> GetOwnAdditiveData()
        {
            return _storeProviderOwnData.GetAdditives();
        }

        public List<SgMaschine> GetOwnMaschineData()
        {
            return _storeProviderOwnData.GetSgMaschinen();
        }

        public List<DmPolymer> GetOwnPolymerData()
        {
            return _storeProviderOwnData.GetPolymers();
        }

        /// <summary>
        /// The store must exist before the ReadAllOwn calls below, which otherwise return null.
        /// Built-in items are created in CycleTimeGuiManager first, and the own items are passed to
        /// the Update...WithOwn... methods after them.
        /// </summary>
        public void Init(ICycleTimeInteractorUi ui , string folderOwnData)
        {
            _cycleTimeInteractorUi = ui;
            _storeProviderOwnData = new StoreProviderOwnData(folderOwnData);

            List<FormStoff> list = _dataService.ReadFormstoffe();
            CycleTimeGuiManager.Instance.CreateFormstoffeItems(list);

            List<ZusatzStoff> alleZusatzstoffe = _dataService.ReadAllZusatzstoffe();
            CycleTimeGuiManager.Instance.SetZusatzstoffe_CreateItems(alleZusatzstoffe);

            List<DmPolymer> polymers = ReadAllOwnPolymers();
            CycleTimeGuiManager.Instance.UpdateFormstoffItemsWithOwnFormstoffItems(polymers);
            List<Additive> zusatzstoffe = ReadAllOwnZusatzstoffe();
            CycleTimeGuiManager.Instance.UpdateZusatzstoffItemsWithOwnZusatzstoffItems(zusatzstoffe);
            List<SgMaschine> maschines = ReadAllOwnMaschinen();
            CycleTimeGuiManager.Instance.UpdateMaschineItemsWithOwnMaschineItems(maschines);

            // The VerweilzeitData DTOs are read once here and served later by GetVerweilzeitDaten
            // from _stateProvider.
            List<VerweilzeitData_Dto> dtos= _dataService.ReadAllVerweilzeitDaten();
            _stateProvider.SetVerweilzeitDaten(dtos);
        }

        /// <summary>
        /// Forwards the Kuerzel to ProjectViewModel.Instance, the same test the add and delete
        /// checks use.
        /// </summary>
        public bool PolymerIsCurrentUsed(string kuerzel)
        {
            return ProjectViewModel.Instance.PolymerCurrentUsed(kuerzel);
        }

        /// <summary>
        /// Returns null instead of throwing while Init has not yet created the store.
        /// </summary>
        public List<DmPolymer> ReadAllOwnPolymers()
        {
            return _storeProviderOwnData?.GetPolymers();
        }

        public List<Additive> ReadAllOwnZusatzstoffe()
        {
            return _storeProviderOwnData?.GetZusatzstoffe();
        }

        public List<SgMaschine> ReadAllOwnMaschinen()
        {
            return _storeProviderOwnData?.GetSgMaschinen();
        }

        public bool ZusatzstoffIsCurrentUsed(string kuerzel)
        {
            return ProjectViewModel.Instance.ZusatzstoffCurrentUsed(kuerzel);
        }


        /// <summary>
        /// The payload's FullVersion flag decides how _demoVersionProvider judges projects in
        /// CheckAgainstDemoVersion.
        /// </summary>
        private void OnLicenseChecked(LicenseCheckedPayload payload)
        {
            _demoVersionProvider.Init(payload.FullVersion);
        }


        /// <summary>
        /// _dataService is resolved once in the constructor; _storeProviderOwnData and
        /// _cycleTimeInteractorUi stay null until Init.
        /// </summary>
        private readonly Net48DataServicePolCycleTime _dataService;
        private ICycleTimeInteractorUi _cycleTimeInteractorUi;
        private DemoVersionProvider _demoVersionProvider = new DemoVersionProvider();
        private StateProvider _stateProvider=new StateProvider();
        private StoreProviderOwnData _storeProviderOwnData;

        /// <summary>
        /// Returns what Init handed to the StateProvider; before Init no data has been set on it.
        /// </summary>
        public List<VerweilzeitData_Dto> GetVerweilzeitDaten()
        {
            return _stateProvider.GetVerweilzeitDaten();
        }
    }
}
