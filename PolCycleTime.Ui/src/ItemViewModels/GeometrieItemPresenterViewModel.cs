/*
 * Wraps one geometry's item view model for display in a list. It exposes the geometry's image, an
 * input-status brush, the cooling time, hints and intermediate values, along with commands to
 * delete it, edit it or select it for the chart. Instances come only from the static factory,
 * which parses the type, labels or creates the geometry and rejects unsupported types. Delete,
 * edit and chart selection reach the rest of the UI through Prism events. A
 * ProjectRecalculatedEvent subscription re-raises notifications for the derived properties after
 * each project recalculation.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using System.Windows.Media;
using Telvibex.MVVM;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using Telvibex.PrismServices;
using Prism.Events;
using PolCycleTime.Ui.PrismEvents;
using PolCycleTime.Ui.ViewModels;

namespace PolCycleTime.Ui.ItemViewModels
{
	public class GeometrieItemPresenterViewModel : BaseViewmodel
	{
		#region members
		private System.Windows.Input.ICommand _cmdDeleteMe;
		private System.Windows.Input.ICommand _cmdEditMe;
		private System.Windows.Input.ICommand _cmdSelectGeometrieForChart;
		private IEventAggregator _eventAggregator;
		private ItemViewModels.Geometrien.GeometrieItemViewModelBase _geometrieItemViewModel; 
		#endregion
		#region constructors and destructors
		/// <summary>
		/// Private so that creation goes through the factory. An exception while resolving the
		/// aggregator or creating the item view model is caught, leaving _geometrieItemViewModel
		/// null; KuehlzeitAsString, WarnHinweis and ZwischenWerteAlsTextZeile check for that.
		/// </summary>
		private GeometrieItemPresenterViewModel(GeometrieBase geometrie)
		{
			try
			{
				_eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
				_eventAggregator.GetEvent<ProjectRecalculatedEvent>().Subscribe(OnProjectRecalculatedEvent);
				GeometrieItemViewModelObject = ItemViewModels.Geometrien.GeometrieItemViewModelBase.CreateItemViewModel(geometrie);
			}
			catch (Exception)
			{
			}
		}
		#endregion
		#region public properties
		/// <summary>
		/// Red while the geometry reports that not all parameters are set, black otherwise.
		/// </summary>
		public System.Windows.Media.Brush BrushAllInputsOk
		{
			get
			{
				if (!_geometrieItemViewModel.GeometrieObj.AlleParameterGesetzt())
				{
					return System.Windows.Media.Brushes.Red;
				}
				return System.Windows.Media.Brushes.Black;
			}
		}

		public ICommand CmdDeleteMe
		{
			get
			{
				return _cmdDeleteMe ?? (_cmdDeleteMe = new RelayCommand(CmdDeleteMe_Execute, CmdDeleteMe_CanExecute));
			}
		}

		public ICommand CmdEditMe
		{
			get
			{
				return _cmdEditMe ?? (_cmdEditMe = new RelayCommand(CmdEditMe_Execute, CmdEditMe_CanExecute));
			}
		}

		public ICommand CmdSelectGeometrieForChart
		{
			get
			{
				return _cmdSelectGeometrieForChart ?? (_cmdSelectGeometrieForChart = new RelayCommand(CmdSelectGeometrieForChart_Execute, CmdSelectGeometrieForChart_CanExecute));
			}
		}
		public ImageSource GeometrieImage
		{
			get
			{
				return CycleTimeGuiManager.Instance.GetImageSource(_geometrieItemViewModel.GeometrieObj.TypeOfGeometrie);
			}
		}

		public ItemViewModels.Geometrien.GeometrieItemViewModelBase GeometrieItemViewModelObject
		{
			get { return _geometrieItemViewModel; }
			set
			{
				_geometrieItemViewModel = value;
				NotifyPropertyChanged(m => GeometrieItemViewModelObject);
			}
		}
		public string KonfliktHinweis
		{
			get
			{
				return _geometrieItemViewModel.KonfliktHinweis;
			}
		}

		/// <summary>
		/// Gives one decimal in the current culture, e.g. 12.345 becomes "12.3" under an English
		/// culture, and gives an empty string when there is no item view model or no value.
		/// </summary>
		public string KuehlzeitAsString
		{
			get
			{
				if (_geometrieItemViewModel == null)
				{
					return string.Empty;
				}
				if (!_geometrieItemViewModel.Kuehlzeit.HasValue)
				{
					return string.Empty;
				}
				return string.Format("{0:N1}", _geometrieItemViewModel.Kuehlzeit);
			}
		}
		public string WarnHinweis
		{
			get
			{
				return _geometrieItemViewModel?.WarnHinweis;
			}
		}
		public string ZwischenWerteAlsTextZeile
		{
			get
			{
				return _geometrieItemViewModel?.ZwischenWerteAlsText;
			}
		}
		#endregion
		#region public functions
		/// <summary>
		/// Enum.Parse throws on an unknown type name, and Single throws if the label dictionary has
		/// no entry for the type. A null geometrie is replaced through the ref parameter by a new
		/// labelled instance, while an existing one has its Beschreibung overwritten. Both happen
		/// before the type check, so the caller's geometrie is already changed even when the
		/// default branch throws.
		/// </summary>
		public static GeometrieItemPresenterViewModel CreateItemPresenterViewModelAndCreateGeometrieInstanceIfNecessary(string typeOfGeometrieAsString, ref GeometrieBase geometrie)
		{
			GeometrieBase.ETypeOfGeometrie typeOfGeometrie =
				(GeometrieBase.ETypeOfGeometrie)Enum.Parse(typeof(GeometrieBase.ETypeOfGeometrie), typeOfGeometrieAsString);

			var bezeichnung = Modules.SharedUi.GeometrienUiManager.GeometrieTypBezeichnungDictionary.Single(
					m => m.Key == typeOfGeometrie).
				Value;

			if (geometrie == null)
			{
				geometrie = GeometrieBase.CreateGeometrieInstance(typeOfGeometrieAsString, bezeichnung);
			}
			else
			{
				geometrie.Beschreibung = bezeichnung;
			}

			switch (typeOfGeometrie)
			{
				case GeometrieBase.ETypeOfGeometrie.KegelStangenVerteiler:
				case GeometrieBase.ETypeOfGeometrie.KanalVerteilerRund:
				case GeometrieBase.ETypeOfGeometrie.KanalVerteilerTrapezAbgerundet:
				case GeometrieBase.ETypeOfGeometrie.KanalVerteilerTrapez:
				case GeometrieBase.ETypeOfGeometrie.KanalVerteilerKreissegment:
				case GeometrieBase.ETypeOfGeometrie.SchirmPlattenSpaltVerteiler:
				case GeometrieBase.ETypeOfGeometrie.UnendlichePlatte:
				case GeometrieBase.ETypeOfGeometrie.GekruemmtePlatte:
				case GeometrieBase.ETypeOfGeometrie.HohlProfileKonstWanddicke:
				case GeometrieBase.ETypeOfGeometrie.Quader:
				case GeometrieBase.ETypeOfGeometrie.Keilstumpf:
				case GeometrieBase.ETypeOfGeometrie.Keil:
				case GeometrieBase.ETypeOfGeometrie.RundeckPrisma:
				case GeometrieBase.ETypeOfGeometrie.SegmentPrisma:
				case GeometrieBase.ETypeOfGeometrie.Zylinder:
				case GeometrieBase.ETypeOfGeometrie.Scheibe:
				case GeometrieBase.ETypeOfGeometrie.KegelStumpf:
				case GeometrieBase.ETypeOfGeometrie.KuebelPrisma:
				case GeometrieBase.ETypeOfGeometrie.Hohlzylinder:
				case GeometrieBase.ETypeOfGeometrie.HohlkegelStumpf:
				case GeometrieBase.ETypeOfGeometrie.Vollkugel:
				case GeometrieBase.ETypeOfGeometrie.KugelAehnlicherVollkoerper:
				case GeometrieBase.ETypeOfGeometrie.KugelKalotte:
				case GeometrieBase.ETypeOfGeometrie.Hohlkugel:
				case GeometrieBase.ETypeOfGeometrie.Rundring:
				case GeometrieBase.ETypeOfGeometrie.Flachring:
				case GeometrieBase.ETypeOfGeometrie.EllipsenPrisma:
					return new GeometrieItemPresenterViewModel(geometrie);
				default:
					throw new Exception("Geometrie (noch) nicht berücksichtigt!");
			}
		}
		/// <summary>
		/// Compares runtime types only, so two distinct instances of the same geometry class count
		/// as equal; returns false if either side is null.
		/// </summary>
		public bool IsEqualGeometrie(GeometrieBase geometrieBase)
		{
			return _geometrieItemViewModel?.GeometrieObj != null 
				   && geometrieBase != null
			       && _geometrieItemViewModel.GeometrieObj.GetType() == geometrieBase.GetType();
		}
		/// <summary>
		/// Sets the field directly, bypassing the setter, so it raises that notification itself,
		/// plus GeometrieImage, which depends on the new geometry's type, and the derived texts.
		/// </summary>
		public void UpdateGeometrie(GeometrieBase geometrie)
		{
			_geometrieItemViewModel = ItemViewModels.Geometrien.GeometrieItemViewModelBase.CreateItemViewModel(geometrie);
			NotifyPropertyChanged(m => GeometrieItemViewModelObject);
			NotifyPropertyChanged(m => GeometrieImage);
			NotifyProperties();
		}
		#endregion
		#region Command implementations
		private bool CmdDeleteMe_CanExecute(object obj)
		{
			return true;
		}

		/// <summary>
		/// Only announces the geometry; removing it is left to subscribers of
		/// SelectGeometrieToDeleteEvent.
		/// </summary>
		private void CmdDeleteMe_Execute(object obj)
		{
			CycleTimeGuiManager.Instance.EventAggregator.GetEvent<SelectGeometrieToDeleteEvent>()
				.Publish(_geometrieItemViewModel.GeometrieObj);
		}

		private bool CmdEditMe_CanExecute(object obj)
		{
			return true;
		}

		/// <summary>
		/// The parameter is cast to a presenter, and its geometry picks the edit window and serves
		/// as its DataContext; with no window nothing happens. ShowDialog blocks until the window
		/// closes, so recalculation, notifications and GeometrieEditedEvent follow the edits. The
		/// published geometry is this presenter's own.
		/// </summary>
		private void CmdEditMe_Execute(object obj)
		{
			GeometrieItemPresenterViewModel itemPresenterViewModel = obj as GeometrieItemPresenterViewModel;
			var window = Modules.SharedUi.GeometrienUiManager.CreateEditWindowInstance(itemPresenterViewModel?.GeometrieItemViewModelObject.GeometrieObj);
			if (window == null)
			{
				return;
			}

			window.DataContext = itemPresenterViewModel?.GeometrieItemViewModelObject?.GeometrieObj;
			window.ShowDialog();
			ReCalculateAndNotifyProperties(itemPresenterViewModel);

			NotifyProperties();
			CycleTimeGuiManager.Instance.EventAggregator.GetEvent<GeometrieEditedEvent>()
				.Publish(
					_geometrieItemViewModel.GeometrieObj);
		}

		/// <summary>
		/// Gives false through GetValueOrDefault when the item view model or geometry is missing,
		/// and also false on any exception.
		/// </summary>
		private bool CmdSelectGeometrieForChart_CanExecute(object selectableForChart)
		{
			try
			{
				return ProjectViewModel.Instance.ChartViewIsVisible
				 && (_geometrieItemViewModel?.GeometrieObj?.AlleParameterGesetzt()).GetValueOrDefault();
			}
			catch (Exception)
			{
				// ignored
				return false;
			}
		}

		private void CmdSelectGeometrieForChart_Execute(object obj)
		{
			_eventAggregator.GetEvent<SelectGeometrieForChartEvent>().Publish(GeometrieItemViewModelObject?.GeometrieObj);
		}
		#endregion
		#region private functions
		private void NotifyProperties()
		{
			NotifyPropertyChanged(m => BrushAllInputsOk);
			NotifyPropertyChanged(m => ZwischenWerteAlsTextZeile);
			NotifyPropertyChanged(m => KonfliktHinweis);
			NotifyPropertyChanged(m => WarnHinweis);
			NotifyPropertyChanged(m => KuehlzeitAsString);
		}
		private void OnProjectRecalculatedEvent(object obj)
		{
			NotifyProperties();
		}
		/// <summary>
		/// Refreshes the parameter collection first; when the project returns no multiplier, no
		/// recalculation follows.
		/// </summary>
		private void ReCalculateAndNotifyProperties(GeometrieItemPresenterViewModel itemPresenterViewModel)
		{
			itemPresenterViewModel.GeometrieItemViewModelObject.RefreshParameterCollection();
			Project project = ProjectViewModel.Instance.Project;
			int? multiplikator = project.GetMultiplikatorGeometrieUnabhaengig();
			if (multiplikator.HasValue)
			{
				itemPresenterViewModel.GeometrieItemViewModelObject.GeometrieObj.ReCalcluation(
					multiplikator.Value, project,
					null);
			}
		}
		#endregion
	}
}
