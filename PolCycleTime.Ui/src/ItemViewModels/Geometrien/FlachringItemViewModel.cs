/*
 * Item view model that stores the passed geometry in _geometrieObj; its private parameterless
 * constructor leaves it unset.
 */
using Telvibex.MVVM;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;

namespace PolCycleTime.Ui.ItemViewModels.Geometrien
{
    public class FlachringItemViewModel : GeometrieItemViewModelBase
    {
        public FlachringItemViewModel(GeometrieBase geometrie)
        {
            _geometrieObj = geometrie;
        }

        private FlachringItemViewModel()
        {
        }
    }
}
