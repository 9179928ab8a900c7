/*
 * Holds two column widths whose XAML string values, such as "Auto" or "2cm", are turned into
 * device-independent pixels by LengthConverter.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;

namespace Telvibex.DralaLin.UI.Views.Results
{
	public partial class OrientierungsWerteView : UserControl
	{
		public OrientierungsWerteView()
		{
			InitializeComponent();
		}

		[TypeConverter(typeof(LengthConverter))]
		public double WidthColumn0 { get; set; }

		[TypeConverter(typeof(LengthConverter))]
		public double WidthColumn1 { get; set; }

	}
}
