/*
 * Window that loads its XAML, then merges in the main window's resources and ignores any exception
 * from that merge.
 */
using System;
using System.Windows;
using Telvibex.Common.App.UI;

namespace PolCycleTime.Ui.Views
{
   public partial class VerweilzeitWindow : Window
   {
      public VerweilzeitWindow()
      {
         InitializeComponent();
         try
         {
            UiHelper.MergeWithMainWindowResourceDictionary(Resources);
         }
         catch (Exception)
         {
         }
      }
   }
}
