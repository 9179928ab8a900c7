/*
 * Holds the list of additive items for a selection view and which of them is selected. Setting
 * SelectedZusatzstoffDesignation before calling Init preselects the item whose abbreviation
 * matches it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Telvibex.MVVM;
using PolCycleTime.Modules.SharedUi.ViewModels;

namespace PolCycleTime.Ui.ViewModels
{
    public class ZusatzstoffSelectViewModel : BaseViewmodel
    {
        #region Konstruktor

        public ZusatzstoffSelectViewModel()
        {
        }

        public void Init(List<ZusatzstoffItemViewModel> zusatzstoffItems)
        {
            // Items are appended, so a second Init call would list each item twice.
            _zusatzstoffItems.AddRange(zusatzstoffItems);

            // No match gives null, and two items with the same abbreviation make SingleOrDefault
            // throw.
            if (!string.IsNullOrWhiteSpace(SelectedZusatzstoffDesignation))
                SelectedZusatzstoffItem =
                    _zusatzstoffItems.SingleOrDefault(
                                                      m => m.DomainZusatzStoff.ZusatzStoff.Kuerzel ==
                                                           SelectedZusatzstoffDesignation);
        }

        #endregion//Konstruktor

        #region Fields

        private List<ZusatzstoffItemViewModel> _zusatzstoffItems = new List<ZusatzstoffItemViewModel>();

        private ZusatzstoffItemViewModel _selectedZusatzstoffItem;

        #endregion//Fields

        #region Eigenschaften

        public string SelectedZusatzstoffDesignation { get; set; }


        public ZusatzstoffItemViewModel SelectedZusatzstoffItem
        {
            get => _selectedZusatzstoffItem;
            set
            {
                _selectedZusatzstoffItem = value;
                // The change is always raised, even when the same item is assigned again.
                NotifyPropertyChanged(nameof(SelectedZusatzstoffItem));
            }
        }

        public List<ZusatzstoffItemViewModel> ZusatzstoffItems => _zusatzstoffItems;

        #endregion//Eigenschaften
    }
}
