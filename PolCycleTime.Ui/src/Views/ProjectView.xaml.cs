/*
 * Binds the view to the shared project view model, then expands or collapses every Expander
 * directly inside its dock panel when an expander view-control event arrives.
 */
using PolCycleTime.Ui.PrismEvents;
using PolCycleTime.Ui.ViewModels;
using System;
using System.Windows.Controls;

namespace PolCycleTime.Ui.Views
{
  /// <summary>
  /// Interaction logic for ProjectView.xaml
  /// </summary>
  public partial class ProjectView : UserControl
  {
    public ProjectView()
    {
      // Set before InitializeComponent so XAML bindings already find the model when they are
      // created.
      this.DataContext = ProjectViewModel.Instance;
      this.InitializeComponent();

      try
      {
        // Any subscription failure is swallowed, so the view still loads but ignores these events.
        CycleTimeGuiManager.Instance.EventAggregator.GetEvent<ViewControlEvent>().Subscribe(this.OnViewControl);
      }
      catch (Exception)
      {
      }
    }

    private void OnViewControl(PayloadViewControlEvent payload)
    {
      // Other control types are ignored; Param must be a bool or the cast throws.
      if (payload.TypeOfControl == ViewControlEvent.ETypeOfControl.ExpanderExpand)
      {
        foreach (var child in this.DockPanelProjectViewParts.Children)
        {
          if (child is Expander)
          {
            (child as Expander).IsExpanded = (bool)payload.Param;
          }
        }
      }
    }
  }
}
