/*
 * Coordinates opening and closing of calculation project files between the store of recent file
 * paths, the holder of the currently loaded path and the ModulInteractorUi view. Init must run
 * first, because it stores the view that every later call uses. The view does this from its own
 * constructor. Loading checks that the file exists, records it as recent, asks the view to open a
 * project window and hands it a callback that forgets the path again if loading fails.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Telvibex.DralaLin.Interaction;
using Telvibex.DralaLin.Interaction.Provider;
using Telvibex.DralaLin.UI.Provider;
using Telvibex.DralaLin.UI.Views;

namespace Telvibex.DralaLin.UI
{
  public class CalculationsInteractor
  {
    #region Singleton

    /// <summary>
    /// Created on the first read of Instance and shared from then on.
    /// </summary>
    private static CalculationsInteractor instance = null;

    public static CalculationsInteractor Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new CalculationsInteractor();
        }
        return instance;
      }
    }    

    #endregion

    #region Members

    private readonly SettingsProvider _settingsProvider = new SettingsProvider();
    private readonly StateProviderCalculations _stateProviderCalculations = new StateProviderCalculations();

    /// <summary>
    /// Stays null until Init runs, so CloseProject and LoadCalculationProject depend on Init having
    /// been called.
    /// </summary>
    private ModulInteractorUi _ui;

    #endregion

    #region Public methods

    public void CloseProject(string filePath)
    {
      _stateProviderCalculations.CurrentLoadedFilePath = null;
      _ui.UpdateCurrentCalculationFile(null);
    }

    public void Init(ModulInteractorUi ui)
    {
      _ui = ui;
      DemoVersionProvider.Instance.Init();

      List<string> recentPathes = _settingsProvider.GetRecentFilePathes();
      ui.UpdateRecentFilePathes(recentPathes);
    }

    public List<string> LoadCalculationProject(string filePath, string language)
    {
      if (!File.Exists(filePath))
      {
        MessageBox.Show($"Die Datei ({filePath}) existiert nicht (mehr)!", "Fehler beim Laden", MessageBoxButton.OK, MessageBoxImage.Stop);
        _settingsProvider.RemoveFilePath(filePath);
        _stateProviderCalculations.CurrentLoadedFilePath = null;
      }
      else
      {
        // A file that is already loaded is not opened again. This early return also skips the
        // current-file update below.
        if (_stateProviderCalculations.IsCurrentLoaded(filePath)) return _settingsProvider.GetRecentFilePathes();
        _settingsProvider.InsertFilePath(filePath);

        // The callback runs only when the project cannot be loaded. It drops the path from the
        // recent list and clears the current path.
        _ui.OpenTheProjectWindow(filePath, language, Application.Current.MainWindow, 
          () =>
          {
            _settingsProvider.RemoveFilePath(filePath);
            _stateProviderCalculations.CurrentLoadedFilePath = null;
          });
        
        _stateProviderCalculations.CurrentLoadedFilePath = filePath;
      }

      _ui.UpdateCurrentCalculationFile(_stateProviderCalculations.CurrentLoadedFilePath);
      return _settingsProvider.GetRecentFilePathes();
    }

    #endregion
  }
}
