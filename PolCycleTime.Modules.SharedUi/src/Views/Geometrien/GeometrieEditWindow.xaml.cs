/*
 * Builds the edit rows when the window gets its geometry: one label, text box and unit per
 * Parameters key. The explicit bindings are collected so ButtonOk_OnClick can push them, together
 * with the comment box, before closing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telvibex.Common.Wpf;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;

namespace PolCycleTime.Modules.SharedUi.Views.Geometrien
{
    /// <summary>
    /// Edits the dimensions and the comment of the geometry set as DataContext: one row per entry of
    /// its Parameters, each bound to the geometry's property of that name. The values reach the
    /// geometry only on OK, so Cancel leaves it as it was.
    /// </summary>
    public partial class GeometrieEditWindow : Window
    {
        private readonly List<BindingExpressionBase> _bindings = new List<BindingExpressionBase>();

        public GeometrieEditWindow()
        {
            InitializeComponent();
            // The rows are rebuilt on each DataContext change; anything that is not a
            // GeometrieBase leaves an empty grid.
            DataContextChanged += (s, e) => CreateParameterRows(e.NewValue as GeometrieBase);
        }

        private void CreateParameterRows(GeometrieBase geometrie)
        {
            // The old rows, children and bindings are cleared first, so a new geometry never shows
            // or writes the rows of the previous one.
            GridParameter.Children.Clear();
            GridParameter.RowDefinitions.Clear();
            _bindings.Clear();
            if (geometrie == null)
                return;

            GeometrieImage.Source = Images.GetBitmapImageFromResources(GeometrienUiManager.GetImageUriString(geometrie.TypeOfGeometrie));

            var row = 0;
            // The rows follow the order of the Parameters keys, and each key is also the binding
            // path.
            foreach (var parameterName in geometrie.Parameters.Keys)
            {
                GridParameter.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var label = new TextBlock { Text = parameterName, Margin = new Thickness(0, 2, 8, 2), VerticalAlignment = VerticalAlignment.Center };
                var textBox = new TextBox { Margin = new Thickness(0, 2, 0, 2) };
                // Every row shows the same unit, the geometry's ParameterUnit.
                var unit = new TextBlock { Text = geometrie.ParameterUnit, Margin = new Thickness(6, 2, 0, 2), VerticalAlignment = VerticalAlignment.Center };
                // A null value is shown as an empty box, and numbers use the current culture's
                // format, decimal separator included.
                textBox.SetBinding(TextBox.TextProperty, new Binding(parameterName)
                {
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
                    TargetNullValue = string.Empty,
                    ConverterCulture = CultureInfo.CurrentCulture
                });
                _bindings.Add(textBox.GetBindingExpression(TextBox.TextProperty));

                Grid.SetRow(label, row);
                Grid.SetRow(textBox, row);
                // The columns are 0 for the label, 1 for the box and 2 for the unit.
                Grid.SetColumn(textBox, 1);
                Grid.SetRow(unit, row);
                Grid.SetColumn(unit, 2);
                GridParameter.Children.Add(label);
                GridParameter.Children.Add(textBox);
                GridParameter.Children.Add(unit);
                row++;
            }
        }

        private void ButtonOk_OnClick(object sender, RoutedEventArgs e)
        {
            // Every parameter box and the comment box are written back; setting DialogResult then
            // closes the window with true.
            _bindings.ForEach(m => m?.UpdateSource());
            TextBoxKommentar.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            DialogResult = true;
        }
    }
}
