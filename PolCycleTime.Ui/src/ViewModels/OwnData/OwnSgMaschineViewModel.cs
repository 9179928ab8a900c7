/*
 * Wraps one SgMaschine for the own-data lists. TakeOverData copies the edited values from an
 * SgMaschineItemViewModel into the wrapped object in place, then raises a change for Maschine so
 * bindings re-read it.
 */
using PolCycleTime.Domain;
using PolCycleTime.Ui.ItemViewModels;
using Telvibex.MVVM;

namespace PolCycleTime.Ui.ViewModels.OwnData
{
    public class OwnSgMaschineViewModel : BaseViewmodel
    {
        private SgMaschine _maschine;

        public OwnSgMaschineViewModel(SgMaschine maschine)
        {
            Maschine = maschine;
        }

        public SgMaschine Maschine
        {
            get => _maschine;
            set => SetField(ref _maschine, value);
        }

        public void TakeOverData(SgMaschineItemViewModel itemViewModel)
        {
            Maschine.Trockenlaufzeit = itemViewModel.Trockenlaufzeit;
            Maschine.MaximaleSchließkraft = itemViewModel.MaxSchliesskraft;
            Maschine.Spritzeinheit = itemViewModel.Spritzeinheit;
            Maschine.Hubvolumen = itemViewModel.Hubvolumen;
            Maschine.Hersteller = itemViewModel.HerstellerName;
            // Designation is the key OwnDataViewModel.UpdateMaschine matches on, so changing it
            // here changes which later data events find this entry.
            Maschine.Designation = itemViewModel.Maschine.Bezeichnung;
            NotifyPropertyChanged(m => Maschine);
        }
    }
}
