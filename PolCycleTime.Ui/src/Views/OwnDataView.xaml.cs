using System.Windows.Controls;
using PolCycleTime.Ui.ViewModels.OwnData;

namespace PolCycleTime.Ui.Views
{
   /// <summary>
   /// The user's own polymers, additives and machines (OwnDataViewModel). Once shown, the lists are
   /// read from the interactor's own-data store; from then on they follow the Own*Changed events.
   /// </summary>
   public partial class OwnDataView : UserControl
   {
      public OwnDataView()
      {
         InitializeComponent();
         var viewModel = new OwnDataViewModel();
         DataContext = viewModel;
         Loaded += (sender, args) =>
         {
            viewModel.UpdatePolymers(InteractorCycleTime.Instance.ReadAllOwnPolymers());
            viewModel.UpdateZusatzstoffe(InteractorCycleTime.Instance.ReadAllOwnZusatzstoffe());
            viewModel.UpdateMaschinen(InteractorCycleTime.Instance.ReadAllOwnMaschinen());
         };
      }
   }
}
