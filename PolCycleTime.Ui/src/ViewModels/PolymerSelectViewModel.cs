/*
 * Keeps a list of polymer items sorted by their PolymerKuerzel, plus the item chosen from it for
 * binding. Init fills the list and, if SelectedFormstoffDesignation is already set, preselects the
 * item whose PolymerKuerzel equals it. That property must therefore be assigned before Init is
 * called. Errors inside Init are logged through the logging service resolved in the constructor
 * and are not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvibex.LoggingService;
using Telvibex.MVVM;
using Telvibex.PrismServices;
using PolCycleTime.Modules.SharedUi.ItemViewModels;

namespace PolCycleTime.Ui.ViewModels
{
    public class PolymerSelectViewModel : BaseViewmodel
    {
        #region Fields

        private readonly ILoggingService _loggingService;
        private FormstoffItemViewModel _selectedFormstoffItem;
        private List<FormstoffItemViewModel> _formstoffItems = new List<FormstoffItemViewModel>();

        #endregion

        #region Constructors

        public PolymerSelectViewModel()
        {
            _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
        }

        #endregion

        #region Properties

        public List<FormstoffItemViewModel> PolymerItems => _formstoffItems;

        public string SelectedFormstoffDesignation { get; set; }

        public FormstoffItemViewModel SelectedFormstoffItem
        {
            get { return _selectedFormstoffItem; }
            set
            {
                _selectedFormstoffItem = value;
                NotifyPropertyChanged(m => SelectedFormstoffItem);
            }
        }

        #endregion

        #region Methods

        public void Init(List<FormstoffItemViewModel> formstoffItems)
        {
            try
            {
                // AddRange appends without clearing, so a second Init call adds the items again
                // next to the first set.
                _formstoffItems.AddRange(formstoffItems.OrderBy(m => m.PolymerKuerzel));

                if (!string.IsNullOrWhiteSpace(SelectedFormstoffDesignation))
                {
                    // SingleOrDefault leaves the selection null when nothing matches and throws
                    // when two items share the designation. That exception goes to the catch
                    // below, so the selection keeps its old value.
                    SelectedFormstoffItem =
                        _formstoffItems.SingleOrDefault(m => m.PolymerKuerzel == SelectedFormstoffDesignation);
                }
            }
            catch (Exception ex)
            {
                // A null source list also ends up here, because OrderBy throws on null before
                // anything is added.
                _loggingService?.Error(GetType(), System.Reflection.MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
            }
        }

        #endregion
    }
}
