/*
 * Shows one geometry item and decides whether its user comment text is visible. The view takes its
 * GeometrieItemPresenterViewModel from DataContext and re-raises HaveToShowTheKommentarText
 * whenever the data context, ReadOnly or the view model's GeometrieItemViewModelObject changes.
 * The comment counts as visible only in read-only mode with a non-blank comment. UseMagnifier is a
 * dependency property whose change callback switches the magnifier between Visible and Hidden.
 */
using System;
using System.ComponentModel;
using System.Windows;
using PolCycleTime.DataModel.Core;
using PolCycleTime.Ui.ItemViewModels;
using Telvibex.Common.Wpf.Applications;

namespace PolCycleTime.Ui.ViewParts
{
    /// <summary>
    /// Interaktionslogik für FormteilAngussGeometrieItemView.xaml
    /// </summary>
    public partial class FormteilAngussGeometrieItemView : BaseUserControl
    {
        public static readonly DependencyProperty UseMagnifierProperty =
            DependencyProperty.Register(nameof(UseMagnifier), typeof(bool), typeof(FormteilAngussGeometrieItemView), new PropertyMetadata(false, OnUsingMagnifierChanged));

        private bool _readOnly;
        private GeometrieItemPresenterViewModel _viewModel;

        public FormteilAngussGeometrieItemView()
        {
            try
            {
                InitializeComponent();
                this.DataContextChanged += (sender, args) =>
                {
                    _viewModel = DataContext as GeometrieItemPresenterViewModel;
                    if (_viewModel != null)
                    {
                        // Removing before adding keeps one subscription when the same view model
                        // is assigned again.
                        _viewModel.PropertyChanged -= OnViewModelOnPropertyChanged;
                        _viewModel.PropertyChanged += OnViewModelOnPropertyChanged;
                    }
                    // Raised even when the new context is not the expected type, so bindings
                    // reread the value, which is then false.
                    OnPropertyChanged(nameof(HaveToShowTheKommentarText));
                };
                ReadOnly = false;
                // At construction UseMagnifier still has its default false, so the magnifier
                // starts Hidden; later changes go through OnUsingMagnifierChanged.
                GeometryMagnifier.Visibility = UseMagnifier ? Visibility.Visible : Visibility.Hidden;
            }
            catch (Exception)
            {
            }
        }

        private void OnViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "GeometrieItemViewModelObject")
            {
                OnPropertyChanged(nameof(HaveToShowTheKommentarText));
            }
        }

        public bool HaveToShowTheKommentarText
        {
            get
            {
                // For example, in read-only mode a comment of "  " gives false and "ok" gives
                // true; an editable view always gives false.
                if (ReadOnly)
                {
                    var ret = (!string.IsNullOrWhiteSpace(_viewModel?.GeometrieItemViewModelObject?.GeometrieObj
                        ?.UserComment));
                    return ret;
                }

                return false;
            }
        }

        public bool ReadOnly
        {
            get => _readOnly;
            set
            {
                SetField(ref _readOnly, value);
                // Raised after every set, so the comment visibility follows the read-only state.
                OnPropertyChanged(nameof(HaveToShowTheKommentarText));
            }
        }

        /// <summary>
        /// Read from the singleton on each get; this view raises no change notification for it.
        /// </summary>
        public bool ShowZwischenWerte => CycleTimeGuiManager.Instance.IsPossibleToShowGeometrieZwischenWerte;

        public bool UseMagnifier
        {
            get => (bool) GetValue(UseMagnifierProperty);
            set => SetValue(UseMagnifierProperty, value);
        }

        private static void OnUsingMagnifierChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as FormteilAngussGeometrieItemView;
            if (sender == null) return;
            // Hidden rather than Collapsed keeps the magnifier's layout space when it is off.
            sender.GeometryMagnifier.Visibility = (bool) e.NewValue ? Visibility.Visible : Visibility.Hidden;
        }
    }
}
