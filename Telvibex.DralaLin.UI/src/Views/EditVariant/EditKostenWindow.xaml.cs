using System.Windows;
using Telvibex.DralaLin.Domain;
using Telvibex.DralaLin.Interfaces;
using Telvibex.DralaLin.UI.ViewModels;
using Telvibex.PrismServices;

namespace Telvibex.DralaLin.UI.Views.EditVariant
{
    public partial class EditKostenWindow
    {
        public EditKostenWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Edits a copy of the variant's machine data; after OK the copy becomes the variant's data
        /// and the project view's callback computes the machine hour rate from it.
        /// </summary>
        private void Maschinenstundensatz_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(ViewModel is VariantViewModel viewModel)) return;

            var data = viewModel.Variante.StundensatzMaschineData?.DeepClone() ?? new DataStundensatzMaschine();
            var window = new MaschinenStundensatzWindow { Owner = this };
            window.DataContext = new MaschinenstundensatzViewModel(data);

            if (window.ShowDialog() == true)
            {
                viewModel.Variante.StundensatzMaschineData = data;
                viewModel.MaschinenStundensatz = PrismServiceManager.Instance.Resolve<IProjectView>()
                    .OnEditedMaschinenstundensatzData?.Invoke(viewModel.Variante);
            }
        }
    }
}
