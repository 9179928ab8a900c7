/*
 * User control that exposes IsReadOnly and WidthOfFirstColumn as notifying properties through
 * SetField. When its data context is replaced, it raises a change for IsReadOnly.
 */
using Telvibex.Common.Wpf.Applications;
using System.Windows;

namespace PolCycleTime.Conditioning.Ui.Views.WstManagement
{
	/// <summary>
	/// Interaktionslogik für OwnPolymerView.xaml
	/// </summary>
	public partial class OwnPolymerView : BaseUserControl
	{
        private bool _isReadOnly;

        private double _widthOfFirstColumn;

        public OwnPolymerView()
		{
			InitializeComponent();
			// Raising IsReadOnly on a data context change makes bindings that depend on both read
			// the value again against the new context.
			this.DataContextChanged += (sender, args) =>
			{
				OnPropertyChanged("IsReadOnly");
            };
		}

		public bool IsReadOnly
		{
			get { return _isReadOnly; }
			set { SetField(ref _isReadOnly, value); }
		}

		public double WidthOfFirstColumn
		{
			get
			{
				return _widthOfFirstColumn ;
			}
			set { SetField(ref _widthOfFirstColumn, value); }
		}
	}
}
