/*
 * User control with three dependency properties for binding: the base diffusion coefficient, the
 * base temperature and the result. Diffusionskoeffizient and Temperatur are plain properties whose
 * setters run Calc. Calc sets Result to null, so every change to either input clears the result.
 */
using System.Windows;
using System.Windows.Controls;

namespace PolCycleTime.Conditioning.Ui.Views.WstManagement
{
	/// <summary>
	/// Interaction logic for AktivierungsEnergieCalcView.xaml
	/// </summary>
	public partial class AktivierungsEnergieCalcView : UserControl
	{
		/// <summary>
		/// Plain fields behind plain properties, so changes to them do not notify bindings.
		/// </summary>
		private double? _diffusionskoeffizient;
		private int? _temperatur;

		public AktivierungsEnergieCalcView()
		{
			InitializeComponent();
		}

		public double? BasisDiffusionskoeffizient
		{
			get { return (double?)GetValue(BasisDiffusionskoeffizientProperty); }
			set { this.SetValue(BasisDiffusionskoeffizientProperty, value); }
		}

		public int? BasisTemperatur
		{
			get { return (int?)GetValue(BasisTemperaturProperty); }
			set { SetValue(BasisTemperaturProperty, value); }
		}

		public double? Diffusionskoeffizient
		{
			get
			{
				return _diffusionskoeffizient;
			}
			set
			{
				_diffusionskoeffizient = value;
				Calc();
			}
		}

		public int? Result
		{
			get { return (int?)GetValue(ResultProperty); }
			set { SetValue(ResultProperty, value); }
		}

		public int? Temperatur
		{
			get
			{
				return _temperatur;
			}
			set
			{
				_temperatur = value;
				Calc();
			}
		}

		private void Calc()
		{
			Result = null;
		}

		#region "Dependency Properties"

		/// <summary>
		/// All three dependency properties default to null.
		/// </summary>
		public static readonly DependencyProperty BasisDiffusionskoeffizientProperty =
	DependencyProperty.Register(
		nameof(BasisDiffusionskoeffizient),
		typeof(double?),
		typeof(AktivierungsEnergieCalcView),
		new PropertyMetadata(null));

		public static readonly DependencyProperty BasisTemperaturProperty =
			DependencyProperty.Register(
		nameof(BasisTemperatur),
		typeof(int?),
		typeof(AktivierungsEnergieCalcView),
		new PropertyMetadata(null));

		public static readonly DependencyProperty ResultProperty =
			DependencyProperty.Register(
				nameof(Result),
				typeof(int?),
				typeof(AktivierungsEnergieCalcView),
				new PropertyMetadata(null));

		#endregion "Dependency Properties"
	}
}
