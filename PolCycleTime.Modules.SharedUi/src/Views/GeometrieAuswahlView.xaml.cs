/*
 * Builds the picker's items once in the constructor from the type dictionary, so the labels keep
 * the language current at that time. The items are shown through a grouped default collection view
 * whose filter reads two inputs: the demo flag that GeometrienShowEvent sets, and the
 * AngussGeometrienAuswaehlbar property. A change to either input refreshes the view. IsDemoVersion
 * does not filter the list; it is checked only when a pick is about to be published.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using PolCycleTime.Modules.SharedUi.PrismEvents;
using Prism.Events;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using Telvibex.PrismServices;

namespace PolCycleTime.Modules.SharedUi.Views
{
    /// <summary>
    /// The geometry picker: every geometry type with its image, grouped into moulded-part and sprue
    /// geometries. A double click or the add button publishes SelectGeometrieToAddEvent with the type
    /// of the window the picker sits in. GeometrienShowEvent(true) narrows the list to the demo
    /// geometries; AngussGeometrienAuswaehlbar false hides the sprue geometries. In the demo version
    /// (IsDemoVersion) only the demo geometries can be added.
    /// </summary>
    public partial class GeometrieAuswahlView : UserControl
    {
        /// <summary>
        /// Defaults to true, so sprue geometries are shown unless this is turned off. Each change
        /// re-runs the filter.
        /// </summary>
        public static readonly DependencyProperty AngussGeometrienAuswaehlbarProperty = DependencyProperty.Register(
            nameof(AngussGeometrienAuswaehlbar), typeof(bool), typeof(GeometrieAuswahlView),
            new PropertyMetadata(true, (d, e) => ((GeometrieAuswahlView)d).RefreshFilter()));

        /// <summary>
        /// Defaults to true, so only the demo geometries can be added until this is set false. It
        /// has no change callback because it does not affect the list.
        /// </summary>
        public static readonly DependencyProperty IsDemoVersionProperty = DependencyProperty.Register(
            nameof(IsDemoVersion), typeof(bool), typeof(GeometrieAuswahlView), new PropertyMetadata(true));

        private readonly IEventAggregator _eventAggregator;
        private readonly ICollectionView _view;
        private bool _nurDemoGeometrien;

        public GeometrieAuswahlView()
        {
            InitializeComponent();

            // Items are sorted by group enum value and then by name before grouping, so the groups
            // and their entries come in that order.
            var items = GeometrienUiManager.GeometrieTypBezeichnungDictionary
                .Select(m => new GeometrieAuswahlItem(m.Key, m.Value))
                .OrderBy(m => m.Gruppe).ThenBy(m => m.Bezeichnung)
                .ToList();
            _view = CollectionViewSource.GetDefaultView(items);
            // The group headers come from GruppenBezeichnung, so there are two groups: sprue and
            // moulded part.
            _view.GroupDescriptions.Add(new PropertyGroupDescription(nameof(GeometrieAuswahlItem.GruppenBezeichnung)));
            _view.Filter = IsShown;
            ListBoxGeometrien.ItemsSource = _view;

            _eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
            _eventAggregator.GetEvent<GeometrienShowEvent>().Subscribe(OnGeometrienShow);
        }

        public bool AngussGeometrienAuswaehlbar
        {
            get => (bool)GetValue(AngussGeometrienAuswaehlbarProperty);
            set => SetValue(AngussGeometrienAuswaehlbarProperty, value);
        }

        public bool IsDemoVersion
        {
            get => (bool)GetValue(IsDemoVersionProperty);
            set => SetValue(IsDemoVersionProperty, value);
        }

        /// <summary>
        /// The demo check runs first. Example: with the demo flag off and
        /// AngussGeometrienAuswaehlbar false, a sprue type returns false and every other type
        /// returns true.
        /// </summary>
        private bool IsShown(object obj)
        {
            var item = (GeometrieAuswahlItem)obj;
            if (_nurDemoGeometrien && !GeometrienUiManager.IsDemoGeometrie(item.TypeOfGeometrie))
                return false;

            return AngussGeometrienAuswaehlbar || item.Gruppe != GeometrieBase.ETypeOfGeometrieGruppe.Anguss;
        }

        /// <summary>
        /// The change callback can fire while XAML sets the property in InitializeComponent, before
        /// _view is assigned; hence the null check.
        /// </summary>
        private void RefreshFilter()
        {
            _view?.Refresh();
        }

        private void OnGeometrienShow(bool nurDemoGeometrien)
        {
            _nurDemoGeometrien = nurDemoGeometrien;
            RefreshFilter();
        }

        private void PublishSelected()
        {
            if (!(ListBoxGeometrien.SelectedItem is GeometrieAuswahlItem item))
                return;
            // This uses IsDemoVersion, not the event's flag, so a non-demo type that is shown can
            // still be refused here.
            if (IsDemoVersion && !GeometrienUiManager.IsDemoGeometrie(item.TypeOfGeometrie))
            {
                MessageBox.Show(PolCycleTime.Language.Properties.Resources.Die_gewählte_Geometrie_kann_in_der_DEMO_Version_nicht_verwendet_werden__Bitte_wählen_Sie__ggf__eine_andere_Geometrie_aus_);
                return;
            }

            // SenderType is null when the picker is not inside a window, so no module's window
            // type will match it.
            _eventAggregator.GetEvent<SelectGeometrieToAddEvent>().Publish(new PayloadSelectGeometrieToAdd
            {
                SenderType = Window.GetWindow(this)?.GetType(),
                TypeOfGeometrieAsString = item.TypeOfGeometrie.ToString()
            });
        }

        private void ButtonAdd_OnClick(object sender, RoutedEventArgs e)
        {
            PublishSelected();
        }

        private void ListBoxGeometrien_OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            PublishSelected();
        }

        /// <summary>
        /// One entry of the picker.
        /// </summary>
        public class GeometrieAuswahlItem
        {
            public GeometrieAuswahlItem(GeometrieBase.ETypeOfGeometrie typeOfGeometrie, string bezeichnung)
            {
                TypeOfGeometrie = typeOfGeometrie;
                Bezeichnung = bezeichnung;
                ImageUri = GeometrienUiManager.GetImageUriString(typeOfGeometrie);
                // A geometry instance is built once per type only to read its group.
                Gruppe = GeometrieBase.CreateGeometrieInstance(typeOfGeometrie.ToString(), bezeichnung).TypeOfGruppe;
            }

            public GeometrieBase.ETypeOfGeometrie TypeOfGeometrie { get; }
            public string Bezeichnung { get; }
            public string ImageUri { get; }
            public GeometrieBase.ETypeOfGeometrieGruppe Gruppe { get; }

            /// <summary>
            /// Evaluated on each read, so the header text follows the current resources.
            /// </summary>
            public string GruppenBezeichnung => Gruppe == GeometrieBase.ETypeOfGeometrieGruppe.Anguss
                ? PolCycleTime.Language.Properties.Resources.AngussGeometrien
                : PolCycleTime.Language.Properties.Resources.FormteilGeometrien;
        }
    }
}
