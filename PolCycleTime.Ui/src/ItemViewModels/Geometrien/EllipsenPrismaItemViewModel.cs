/*
 * Item view model that only stores the passed geometry in the base field _geometrieObj.
 */
using Telvibex.PolCycleTime.Common.Domain.Geometrien;

namespace PolCycleTime.Ui.ItemViewModels.Geometrien
{
    public class EllipsenPrismaItemViewModel : GeometrieItemViewModelBase
    {
        public EllipsenPrismaItemViewModel(GeometrieBase geometrie)
        {
            _geometrieObj = geometrie;
        }
    }
}
