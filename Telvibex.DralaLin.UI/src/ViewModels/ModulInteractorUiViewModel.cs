using System.Collections.Generic;
using System.Collections.ObjectModel;
using Telvibex.MVVM;

namespace Telvibex.DralaLin.UI.ViewModels
{
    /// <summary>
    /// Screen state of the module's start view: the loaded calculation file, the recent files and
    /// the zoom factor.
    /// </summary>
    public class ModulInteractorUiViewModel : BaseViewmodel
    {
        #region Fields

        private string _currentLoadedCalculationFile;
        private double _scale = 1;

        #endregion

        #region Public properties

        public ObservableCollection<string> CalculationRecentFilePathes { get; } = new ObservableCollection<string>();

        public string CurrentLoadedCalculationFile
        {
            get => _currentLoadedCalculationFile;
            set
            {
                _currentLoadedCalculationFile = value;
                NotifyPropertyChanged(m => CurrentLoadedCalculationFile);
            }
        }

        /// <summary>
        /// Zoom factor of the view, 1 = 100 %.
        /// </summary>
        public double Scale
        {
            get => _scale;
            set
            {
                _scale = value;
                NotifyPropertyChanged(m => Scale);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Null (nothing stored) empties the list.
        /// </summary>
        public void UpdateCalculationRecentFilePathes(List<string> recentFilePathes)
        {
            CalculationRecentFilePathes.Clear();
            recentFilePathes?.ForEach(CalculationRecentFilePathes.Add);
        }

        #endregion
    }
}
