/*
 * Window for editing an own polymer; after InitializeComponent it merges the main window's
 * resource dictionary into its own resources.
 */
using Telvibex.Common.App.UI;
using System.Windows;

namespace PolCycleTime.Conditioning.Ui.Views.WstManagement
{
	/// <summary>
	/// Interaction logic for OwnPolymerEditWindow.xaml
	/// </summary>
	public partial class OwnPolymerEditWindow : Window
	{
		public OwnPolymerEditWindow()
		{
			InitializeComponent();
			Telvibex.Common.App.UI.UiHelper.MergeWithMainWindowResourceDictionary(this.Resources);
		}
	}
}
