/*
 * User control that lets the user create or open calculation project files and shows the recent
 * and current files through its view model. Buttons and recent-file entries raise
 * OnLoadCalculationProject. The constructor wires that callback and OnCalculationWindowClosing to
 * CalculationsInteractor, which calls back into this control to open the project window and
 * refresh the shown paths. At most one project window and one ProgramDralaLin instance are kept at
 * a time, and opening another project closes and disposes the previous ones.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Telvibex.Common.App.Settings;
using Telvibex.Common.Wpf.Helper;
using Telvibex.DralaLin.Domain;
using Telvibex.DralaLin.Interaction;
using Telvibex.DralaLin.Interfaces;
using Telvibex.DralaLin.UI.ViewModels;
using Telvibex.DralaLin.UI.Views.Project;
using Telvibex.PrismEvents;
using Microsoft.Win32;
using Telvibex.Common.App.Interfaces;

namespace Telvibex.DralaLin.UI.Views
{
  /// <summary>
  /// Interaction logic for ModulInteractorUi.xaml
  /// </summary>
  public partial class ModulInteractorUi : UserControl, IModulInteractorUi
  {
    #region Members

    private readonly ModulInteractorUiViewModel _viewModel;
    private CalculationProjectWindow _calculationProjectWindow;
    private ProgramDralaLin _programDralaLin;

    #endregion

    #region construction and destruction

    public ModulInteractorUi()
    {
      InitializeComponent();

      _viewModel = new ModulInteractorUiViewModel();
      DataContext = _viewModel;

      // Runs after the view model is set, so the recent paths that Init passes back reach it.
      CalculationsInteractor.Instance.Init(this);

      Common.App.UI.UiHelper.MergeWithMainWindowResourceDictionary(Resources);

      // The current language tag is read once here and used for every later load.
      RegisterForCalculationUiActions(this, PolCycleTime.Language.Get.Language.IetfLanguageTag);
    }

    #endregion

    #region IModulInteractorUi

    public Action<string> OnCalculationWindowClosing { get; set; }

    public Action<string> OnLoadCalculationProject { get; set; }

    public void OpenTheProjectWindow(string filePath, string language, Window owner, Action onLoadFailed)
    {
      // Closing the previous window raises its Closing handler. That handler disposes the current
      // ProgramDralaLin, clears the field and reports the close to CalculationsInteractor, so the
      // Dispose below usually finds null.
      _calculationProjectWindow?.Close();
      _calculationProjectWindow = null;

      _programDralaLin?.Dispose();
      _programDralaLin = new ProgramDralaLin(language, "PolCycleTime");

      _calculationProjectWindow = new CalculationProjectWindow(filePath);
      _calculationProjectWindow.Language = System.Windows.Markup.XmlLanguage.GetLanguage(language);
     
      // The handler reads the field at closing time rather than capturing the instance created
      // above.
      _calculationProjectWindow.Closing += (sender, args) =>
        {
          _programDralaLin?.Dispose();
          _programDralaLin = null;
          OnCalculationWindowClosing?.Invoke(filePath);
        };

      // On a load failure, the interactor's callback runs first and then the window closes, which
      // triggers the Closing cleanup.
      _programDralaLin.Init((UserControl)_calculationProjectWindow.MyProjectView, filePath, () =>
        {
          onLoadFailed?.Invoke();
          _calculationProjectWindow.Close();
        });

      _programDralaLin.RegisterUiActions((IProjectView)_calculationProjectWindow.MyProjectView);
      // Setting the owner before Show ties the project window to the main window.
      _calculationProjectWindow.Owner = owner;
      _calculationProjectWindow.Show();
    }

    public void UpdateCurrentCalculationFile(string currentLoadedFilePath)
    {
      _viewModel.CurrentLoadedCalculationFile = currentLoadedFilePath;
    }

    public void UpdateRecentFilePathes(List<string> recentFilePathes)
    {
      _viewModel?.UpdateCalculationRecentFilePathes(recentFilePathes);
    }

    #endregion

    #region Static helpers

    private static void RegisterForCalculationUiActions(ModulInteractorUi ui, string language)
    {
      // The recent list returned by the load is pushed to the view model. The load itself updates
      // the current file.
      ui.OnLoadCalculationProject += filePath =>
        {
          var recentPathes = CalculationsInteractor.Instance.LoadCalculationProject(filePath, language);
          ui.UpdateRecentFilePathes(recentPathes);
        };

      ui.OnCalculationWindowClosing += filePath => { CalculationsInteractor.Instance.CloseProject(filePath); };
    }

    #endregion

    #region UI events

    private void LoadProject_OnClick(object sender, RoutedEventArgs e)
    {
      OpenFileDialog openFileDialog = new OpenFileDialog();
      openFileDialog.Multiselect = false;
      openFileDialog.DefaultExt = ".cpf";
      openFileDialog.Filter = "PolCycleTime calculation files (*.cpf)|*.cpf|All Files (*.*)|*.*";
      openFileDialog.RestoreDirectory = true;
     
      if (openFileDialog.ShowDialog() != true) return;
      
      OnLoadCalculationProject?.Invoke(openFileDialog.FileName);
    }

    private void LoadRecentFile_OnClick(object sender, RoutedEventArgs e)
    {
      // A recent-file button carries its path as Content. A non-string Content yields a null path,
      // which the interactor treats as a missing file.
      var filePath = (sender as Button)?.Content as string;
      OnLoadCalculationProject?.Invoke(filePath);
    }

    private void NewEmptyProject_OnClick(object sender, RoutedEventArgs e)
    {
      var filePath = SelectTargetFilePath();

      if (string.IsNullOrWhiteSpace(filePath))
        return;

      // A separate ProgramDralaLin, not the field, prepares the new file, which is then opened
      // through the same load path as an existing one.
      var programDralaLin = new ProgramDralaLin(UserSettingsProvider.GetValue("Language"), "PolCycleTime");
      var project = programDralaLin.CreateNewEmptyProjectWithOneVariant(ColorsHelper.HexStringFromColor(Colors.LightGray));
      programDralaLin.InitForNew(filePath);
      programDralaLin.UpdateProject(project);

      OnLoadCalculationProject?.Invoke(filePath);
    }

    private void NewWizardProject_OnClick(object sender, RoutedEventArgs e)
    {
      var filePath = SelectTargetFilePath();

      if (string.IsNullOrWhiteSpace(filePath))
        return;

      // The wizard runs only after a target path is chosen, so cancelling the save dialog skips
      // it.
      var newVariantWizardViewModel = NewVariantWizardWindow.HandleNewWizardVariant(out bool? dialogResult);
      // A cancelled or failed wizard creates no project.
      if (dialogResult != true)
        return;

      var programDralaLin = new ProgramDralaLin(UserSettingsProvider.GetValue("Language"), "PolCycleTime");
      programDralaLin.InitForNew(filePath);
      DralaLinProject project = new DralaLinProject();
      project.Varianten.Add(newVariantWizardViewModel.NewVariantViewModel.Variante);
      programDralaLin.UpdateProject(project);

      OnLoadCalculationProject?.Invoke(filePath);
    }

    /// <summary>
    /// Returns null when the dialog is cancelled, and callers treat a blank result as a cancel.
    /// </summary>
    private string SelectTargetFilePath()
    {
      var saveFileDialog = new SaveFileDialog();

      saveFileDialog.Filter = "Calculation project files (*.cpf)|*.cpf";
      saveFileDialog.RestoreDirectory = true;

      if (saveFileDialog.ShowDialog() != true)
        return null;

      return saveFileDialog.FileName;
    }

    public void OnZoomChangedEvent(PayloadZoomChanged obj)
    {
      _viewModel.Scale = obj.ZoomInPercent;
    }

    #endregion
  }
}
