using Telvibex.Common.App.UI;
using Telvibex.Common.Wpf.Interfaces;
using System.Windows;

namespace PolCycleTime.Conditioning.Ui.Views.WstManagement
{
	/// <summary>
	/// Interaction logic for GefüllteKunststoffeWindow.xaml
	/// </summary>
	public partial class GefüllteKunststoffeWindow : Window, IWinHandling
	{
		public GefüllteKunststoffeWindow()
		{
			InitializeComponent();
			Telvibex.Common.App.UI.UiHelper.MergeWithMainWindowResourceDictionary(this.Resources);
		}

		public bool IsModal
		{
			get; set;
		}

		/// <summary>
		/// Only a modal window is closed here; WPF allows DialogResult only on a window shown with
		/// ShowDialog, so a modeless window ignores this call.
		/// </summary>
		public void Close(bool? dialogResult)
		{
			if (IsModal)
			{
				DialogResult = dialogResult;
				this.Close();
			}
		}
	}
}
