/*
 * Draws a pie chart of the unit cost shares of the VariantViewModel in the DataContext, and can
 * render that chart to a PNG bitmap. A new DataContext is cached in _viewModel and the chart is
 * rebuilt straight away. Later changes to StueckkostenVerteilungParts rebuild it again.
 */
using System;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit.Chart;
using Telvibex.DralaLin.UI.ViewModels;
using Telvibex.DralaLin.Interfaces;
using System.Windows.Media.Imaging;
using static Telvibex.DralaLin.Definitions.Enums;
using System.Windows;
using System.Collections.Generic;
using Telvibex.DralaLin.Domain;
using Telvibex.Common.Wpf;
using PM = Telvibex.DralaLin.Language.Properties.Resources;

namespace Telvibex.DralaLin.UI.Views.Results
{
	public partial class StueckkostenChartView : UserControl
	{
		private VariantViewModel _viewModel;

		public StueckkostenChartView()
		{
			try
			{
				InitializeComponent();
				this.DataContextChanged += (sender, args) =>
				{
					_viewModel = DataContext as VariantViewModel;
					if (_viewModel != null)
					{
						// The handler reads the _viewModel field when it runs, not a captured
						// copy, so it always reads from the currently cached view model.
						_viewModel.PropertyChanged += (o, eventArgs) =>
													  {
                                                          if (eventArgs.PropertyName == nameof(_viewModel.StueckkostenVerteilungParts))
                                                          {
                                                              UpdateChart();
                                                          }
                                                      };
					}
					// Runs even when the new DataContext is not a VariantViewModel, which leaves
					// the chart empty.
					UpdateChart();
				};
			}
			catch (Exception ex)
			{
				
			}
		}
		/// <summary>
		/// Renders at the chart's current rendered size, truncated to whole pixels, for example
		/// 412.7 by 300.2 becomes 412 by 300.
		/// </summary>
		public BitmapImage RenderChartImage()
		{
			return Images.RenderAsPngBitmapImage(Chart, (int)Chart.ActualWidth, (int)Chart.ActualHeight);
		}

		/// <summary>
		/// Rebuilds the slices in the fixed order Material, QS, Fertigung, Werkzeug, each labelled
		/// with its amount and the per-piece unit.
		/// </summary>
		private void UpdateChart()
		{
			try
			{
				// Clears first, so the chart is left empty when there is no view model or when not
				// all cost parts are present.
				PieSeries.DataPoints.Clear();

				if (_viewModel?.AlleStueckkostenTeileVorhanden() != true) return;

				var isGerman = UiHelper.GermanLanguageIsUsed;

				// A null cost gives a slice value of 0 and an empty amount in the label. N3 rounds
				// to three decimals in the current culture, so 0.12345 shows as "0.123", or as
				// "0,123" under German formatting.
				DataPoint dataPoint = new DataPoint(0, _viewModel.MaterialStueckkosten.GetValueOrDefault(), 
					                             $"{PM.Material} = {_viewModel.MaterialStueckkosten:N3} {PM.EuroProStück}");
				PieSeries.DataPoints.Add(dataPoint);

				dataPoint = new DataPoint(0, _viewModel.QsStueckkosten.GetValueOrDefault(), 
				                                    $"{PM.QS} = {_viewModel.QsStueckkosten:N3} {PM.EuroProStück}");
				PieSeries.DataPoints.Add(dataPoint);

				dataPoint = new DataPoint(0, _viewModel.FertigungsStueckkosten.GetValueOrDefault(), 
				                                    $"{PM.Fertigung} = {_viewModel.FertigungsStueckkosten:N3} {PM.EuroProStück}");
				PieSeries.DataPoints.Add(dataPoint);

				dataPoint = new DataPoint(0, _viewModel.WkzStueckkosten.GetValueOrDefault(), 
                                                    $"{PM.Werkzeug} = {_viewModel.WkzStueckkosten:N3} {PM.EuroProStück}");
				PieSeries.DataPoints.Add(dataPoint);

			}
			catch (Exception ex)
			{

			}
		}

	}
}
