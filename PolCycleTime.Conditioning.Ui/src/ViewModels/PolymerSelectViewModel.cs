/*
 * Holds a list of polymer items and, when Init runs after SelectedPolymerDesignation is set,
 * preselects the item whose polymer Bezeichnung equals that designation and notifies bindings of
 * the selection.
 */
using Telvibex.MVVM;
using PolCycleTime.Conditioning.Ui.Tuples;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PolCycleTime.Conditioning.Ui.ViewModels
{
    public class PolymerSelectViewModel : BaseViewmodel
    {
        private PolymerItem _selectedPolymerItem;
        public List<PolymerItem> PolymerItems => _polymerItems;

        /// <summary>
        /// Init appends to this list rather than replacing it, so each call adds the given items
        /// again.
        /// </summary>
        private List<PolymerItem> _polymerItems = new List<PolymerItem>();

        public string SelectedPolymerDesignation { get; set; }



        public PolymerItem SelectedPolymerItem
        {
            get => _selectedPolymerItem;
            set
            {
                _selectedPolymerItem = value;
                NotifyPropertyChanged(m => SelectedPolymerItem);
            }
        }

        public void Init(ObservableCollection<PolymerItem> polymerItems)
        {
            _polymerItems.AddRange(polymerItems);

            if (!string.IsNullOrWhiteSpace(SelectedPolymerDesignation))
            {
                // No match sets the selection to null, and more than one match makes
                // SingleOrDefault throw.
                SelectedPolymerItem = _polymerItems.SingleOrDefault(m => m.Polymer.Bezeichnung == SelectedPolymerDesignation);
            }
             
        }

    }
}
