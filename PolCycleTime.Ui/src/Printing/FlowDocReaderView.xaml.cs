/*
 * Host view that builds a new German or English reader, chosen by the current language, each time
 * its DataContext changes. It places the reader in the ContentControl and passes the same
 * DataContext on to it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PolCycleTime.Ui.ViewModels;

namespace PolCycleTime.Ui.Printing
{
	/// <summary>
	/// Interaction logic for FlowDocReaderView.xaml
	/// </summary>
	public partial class FlowDocReaderView
	{
		public FlowDocReaderView() 
		{
			try
			{
				InitializeComponent();
				DataContextChanged += (sender, args) =>
				{
					FlowDocReaderBaseControl flowDocReaderControl; 
					// Only the exact string "de" selects the German reader. Any other language
					// value falls back to English.
					if (CycleTimeGuiManager.Instance.CurrentLanguage == "de")
					{
						flowDocReaderControl = new FlowDocReaderDE();
					}
					else
					{
						flowDocReaderControl = new FlowDocReaderEN();
					}

					ContentControl.Content = flowDocReaderControl;
					flowDocReaderControl.DataContext = DataContext;
				};
			}
			catch (Exception)
			{
			}
		}

		private void Options_OnClick(object sender, RoutedEventArgs e)
		{
			if (DataContext is PrintPreviewViewModel dataContext)
			{
				dataContext.ShowOptionsWindow();
			}
		}
	}
}
