/*
 * Window that hosts a calculation project view, merges in the main window's resources and is
 * titled after the project file.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Telvibex.Common.App.Interfaces;
using Telvibex.DralaLin.Interaction;
using Telvibex.DralaLin.Interfaces;

namespace Telvibex.DralaLin.UI.Views
{
  /// <summary>
  /// Interaction logic for CalculationProjectWindow.xaml
  /// </summary>
  public partial class CalculationProjectWindow : Window
  {
    public CalculationProjectWindow(string filePath)
    {
      InitializeComponent();
      Common.App.UI.UiHelper.MergeWithMainWindowResourceDictionary(Resources);

      // Only the file name, without its directory, is inserted into the localized title format.
      Title = String.Format(PolCycleTime.Language.Properties.Resources.TitleCalculation, System.IO.Path.GetFileName(filePath));
    }
  }
}
