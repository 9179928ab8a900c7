/*
 * Exposes FirstColumnWidth with change notification, so that XAML bindings pick up the starting
 * width of 290 set in the constructor.
 */
using System.Windows.Controls;
using static Telvibex.DralaLin.Definitions.Enums;
using Telvibex.DralaLin.Domain;
using Telvibex.DralaLin.UI.ViewModels;
using PM = Telvibex.DralaLin.Language.Properties.Resources;

namespace Telvibex.DralaLin.UI.Views.Results
{
	/// <summary>
	/// Interaction logic for ResultViewOverview.xaml
	/// </summary>
	public partial class ResultViewOverview : UserControlMVVM
	{
		private double _firstColumnWidth;
		public double FirstColumnWidth
		{
			get => _firstColumnWidth;
			set
			{
				_firstColumnWidth = value;
				// Raises the notification after storing the value, so that readers of the event
				// see the new width.
				OnPropertyChanged(nameof(FirstColumnWidth));
			}
		}

		public ResultViewOverview()
		{
			InitializeComponent();

			FirstColumnWidth = 290;
		}

	}
}
