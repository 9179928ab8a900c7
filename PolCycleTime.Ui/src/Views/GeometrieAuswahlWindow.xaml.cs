/*
 * Dialog window that loads its XAML, merges in the main window's resources, and exposes its own
 * type through TypeOfContext.
 */
using System;
using System.Windows;
using Telvibex.Common.App.UI;

namespace PolCycleTime.Ui.Views
{
   public partial class GeometrieAuswahlWindow : Window
   {
      public GeometrieAuswahlWindow()
      {
         InitializeComponent();
         UiHelper.MergeWithMainWindowResourceDictionary(Resources);
      }

      public static Type TypeOfContext
      {
         get { return typeof(GeometrieAuswahlWindow); }
      }
   }
}
