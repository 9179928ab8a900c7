/*
 * Shows the result section of a variant as three expanders, which can be opened or closed
 * together. This happens through direct calls from a parent view or through the Prism
 * GroupsVisibilityEvent. The event subscription is set up once in the constructor, through the
 * event aggregator resolved from PrismServiceManager.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows;
using System.Collections.Generic;
using Telvibex.DralaLin.UI.ViewModels;
using Telvibex.DralaLin.UI.Prism;
using Telvibex.PrismServices;
using Prism.Events;

namespace Telvibex.DralaLin.UI.Views.Results
{
	/// <summary>
	/// Interaction logic for ResultView.xaml
	/// </summary>
	public partial class ResultView : UserControl
	{
		public ResultView()
		{
			InitializeComponent();
			try
			{
				var eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
				// Subscribes once per instance, so every publish of GroupsVisibilityEvent reaches
				// each live ResultView.
				eventAggregator.GetEvent<GroupsVisibilityEvent>().Subscribe(OnGroupsVisibilityChange);
			}
			catch (Exception ex)
			{

			}
		}


		public void CloseAllExpander()
		{
			ExpanderInputsVsOrientierung.IsExpanded = false;
			ExpanderOverview.IsExpanded = false;
			ExpanderStueckkostenVerteilung.IsExpanded = false;

		}

		public void OpenAllExpander()
		{
			ExpanderInputsVsOrientierung.IsExpanded = true;
			ExpanderOverview.IsExpanded = true;
			ExpanderStueckkostenVerteilung.IsExpanded = true; 

		}

		/// <summary>
		/// The payload Key is not checked, so every publisher affects this view. Open expands all
		/// three expanders, and any other visibility value collapses them.
		/// </summary>
		private void OnGroupsVisibilityChange(KeyValuePair<object, GroupsVisibilityEvent.ETypeOfVisibility> payload)
		{
			ExpanderInputsVsOrientierung.IsExpanded = payload.Value == GroupsVisibilityEvent.ETypeOfVisibility.Open;
			ExpanderOverview.IsExpanded = payload.Value == GroupsVisibilityEvent.ETypeOfVisibility.Open;
			ExpanderStueckkostenVerteilung.IsExpanded = payload.Value == GroupsVisibilityEvent.ETypeOfVisibility.Open;
		}
	}
}
