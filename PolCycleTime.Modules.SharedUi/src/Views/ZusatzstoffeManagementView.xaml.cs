using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using PolCycleTime.Modules.SharedUi.ViewModels;

namespace PolCycleTime.Modules.SharedUi.Views
{
    /// <summary>
    /// The additives of a compound: pick one of ZusatzstoffItems to add it, edit the mass share of
    /// each assigned one, remove one. Adding and removing are left to the owner through the events.
    /// </summary>
    public partial class ZusatzstoffeManagementView : UserControl
    {
        public static readonly DependencyProperty ZusatzstoffItemsProperty = DependencyProperty.Register(
            nameof(ZusatzstoffItems), typeof(IEnumerable), typeof(ZusatzstoffeManagementView));

        public static readonly DependencyProperty AssignedZusatzstoffItemsProperty = DependencyProperty.Register(
            nameof(AssignedZusatzstoffItems), typeof(IEnumerable), typeof(ZusatzstoffeManagementView));

        public ZusatzstoffeManagementView()
        {
            InitializeComponent();
        }

        public event EventHandler<ZusatzstoffItemViewModel> ZusatzStoffAdded;

        public event EventHandler<ZusatzstoffItemViewModel> ZusatzStoffDelete;

        /// <summary>
        /// The additives that can be added.
        /// </summary>
        public IEnumerable ZusatzstoffItems
        {
            get => (IEnumerable)GetValue(ZusatzstoffItemsProperty);
            set => SetValue(ZusatzstoffItemsProperty, value);
        }

        /// <summary>
        /// The additives of the compound.
        /// </summary>
        public IEnumerable AssignedZusatzstoffItems
        {
            get => (IEnumerable)GetValue(AssignedZusatzstoffItemsProperty);
            set => SetValue(AssignedZusatzstoffItemsProperty, value);
        }

        private void ButtonAdd_OnClick(object sender, RoutedEventArgs e)
        {
            if (ComboBoxZusatzstoffe.SelectedItem is ZusatzstoffItemViewModel item)
            {
                ZusatzStoffAdded?.Invoke(this, item);
            }
        }

        private void ButtonDelete_OnClick(object sender, RoutedEventArgs e)
        {
            if ((sender as FrameworkElement)?.DataContext is ZusatzstoffItemViewModel item)
            {
                ZusatzStoffDelete?.Invoke(this, item);
            }
        }
    }
}
