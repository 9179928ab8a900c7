/*
 * Declares FirstColumnWidth as a dependency property with a default of 0.0, so a parent can bind
 * or style the width of the first column.
 */
using System.Windows.Controls;
using System.Windows;

namespace Telvibex.DralaLin.UI.Views.Results
{
	public partial class StueckKostenView : UserControl
	{
		public StueckKostenView()
		{
			InitializeComponent();
		}

		public double FirstColumnWidth
		{
			get => (double) this.GetValue(FirstColumnWidthProperty);
			set => this.SetValue(FirstColumnWidthProperty, value);
		}

		/// <summary>
		/// The registered name must match the CLR wrapper so that XAML and bindings resolve the
		/// property.
		/// </summary>
		public static readonly DependencyProperty FirstColumnWidthProperty =
			DependencyProperty.Register("FirstColumnWidth", typeof(double),
										typeof(StueckKostenView), new PropertyMetadata(0.0));
	}
}
