/*
 * Item view model that assigns the geometry through the GeometrieObj property rather than the
 * field, plus a private parameterless constructor.
 */
using Telvibex.MVVM;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;

namespace PolCycleTime.Ui.ItemViewModels.Geometrien
{
    public class GekruemmtePlatteItemViewModel : GeometrieItemViewModelBase
    {
        public GekruemmtePlatteItemViewModel(GeometrieBase geometrie)
        {
            GeometrieObj = geometrie;
        }

        private GekruemmtePlatteItemViewModel()
        {
        }
    }
}
