using System.Windows.Media;
using Telvibex.Common.Wpf.Helper;
using Telvibex.DralaLin.Domain;
using Telvibex.DralaLin.Interfaces;
using Telvibex.MVVM;

namespace Telvibex.DralaLin.UI.ViewModels
{
    /// <summary>
    /// State of the new-variant wizard: the variant being built, wrapped in its own VariantViewModel
    /// that talks to the wizard window as its IProjectView.
    /// </summary>
    public class NewVariantWizardViewModel : BaseViewmodel
    {
        /// <summary>
        /// The variant starts with the given name and, like every new variant, light grey.
        /// </summary>
        public NewVariantWizardViewModel(string nameOfNewVariant, IProjectView ui)
        {
            var variante = new Variante
            {
                Name = nameOfNewVariant,
                VariantBrushHexString = ColorsHelper.HexStringFromColor(Colors.LightGray)
            };

            NewVariantViewModel = new VariantViewModel(variante, ui);
        }

        public VariantViewModel NewVariantViewModel { get; }
    }
}
