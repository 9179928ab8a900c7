/*
 * Selection dialog: each time its data context is set to a ZusatzstoffSelectViewModel, that model
 * is initialised with only the usable AlleZusatzstoffItems from the GUI manager.
 */
using System;
using System.Linq;
using System.Windows;
using Telvibex.Common.App.UI;
using PolCycleTime.Ui.ViewModels;

namespace PolCycleTime.Ui.Views
{
   public partial class ZusatzstoffSelectWindow : Window
   {
      public ZusatzstoffSelectWindow()
      {
         try
         {
            InitializeComponent();
            UiHelper.MergeWithMainWindowResourceDictionary(Resources);
            // Any other kind of data context is ignored.
            DataContextChanged += (sender, args) =>
            {
               (DataContext as ZusatzstoffSelectViewModel)?.Init(CycleTimeGuiManager.Instance.AlleZusatzstoffItems.Where(item => item.Useable).ToList());
            };
         }
         catch (Exception)
         {
         }
      }

      private void Accept_OnClick(object sender, RoutedEventArgs e)
      {
         // Setting DialogResult to true makes ShowDialog report acceptance before the window
         // closes.
         DialogResult = true;
         Close();
      }
   }
}
