/*
 * Builds a printable flow-document paragraph that shows each geometry view model as a bordered
 * box, with an image on the left and a text column on the right. The text column holds the
 * description, with the user comment in parentheses if there is one, and then one line per
 * parameter. Assigning a new collection to ItemsSource runs OnListChanged, which passes it to
 * AddInlines. AddInlines only appends, so ClearInlines has to run first or earlier boxes stay in
 * place. Only replacing the property value is observed; items added to or removed from the same
 * collection do not trigger a rebuild.
 */
using Telvibex.Common;
using PolCycleTime.Ui.ItemViewModels.Geometrien;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using ETypeOfGeometrie = Telvibex.PolCycleTime.Common.Domain.Geometrien.GeometrieBase.ETypeOfGeometrie;

namespace PolCycleTime.Ui.Printing
{
    public class GeometrienInlineParagraph : Paragraph
    {
        /// <summary>
        /// Registered in the static constructor with a null default and the OnListChanged callback.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty;

        /// <summary>
        /// One FontFamily instance, shared by every TextBlock this paragraph creates.
        /// </summary>
        private FontFamily _fontFamilyArial = new FontFamily("Arial");


        static GeometrienInlineParagraph()
        {
            // WPF runs OnListChanged only when the stored value actually changes, so assigning the
            // same collection instance again does not rebuild the boxes.
            ItemsSourceProperty = DependencyProperty.Register(
                "ItemsSource",
                typeof(ObservableCollection<GeometrieItemViewModelBase>),
                typeof(GeometrienInlineParagraph),
                new PropertyMetadata(null, OnListChanged));
        }

        public FontFamily FontFamilyArial => _fontFamilyArial;

        public ObservableCollection<GeometrieItemViewModelBase> ItemsSource
        {
            get => (ObservableCollection<GeometrieItemViewModelBase>)GetValue(ItemsSourceProperty);

            set => SetValue(ItemsSourceProperty, value);
        }

        public void AddInlines(ObservableCollection<GeometrieItemViewModelBase> list)
        {
            // A null list leaves the existing inlines untouched.
            if (list == null)
            {
                return;
            }

            foreach (GeometrieItemViewModelBase geometrieItemViewModelBase in list)
            {
                Grid grid = new Grid();

                // The Auto column fits the image, and the star column gives the text all remaining
                // width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition());

                var stackPanel = new StackPanel();
                // Column 1 holds the text; AddImage places the image in column 0.
                stackPanel.SetValue(Grid.ColumnProperty, 1);
                stackPanel.Orientation = Orientation.Vertical;
                var meldung = geometrieItemViewModelBase.GeometrieObj.Beschreibung;

                // For example, description "A" with comment "x" gives "A (x)". A null or empty
                // comment leaves the description unchanged.
                if (!string.IsNullOrEmpty(geometrieItemViewModelBase.GeometrieObj.UserComment))
                {
                    meldung = $"{meldung} ({geometrieItemViewModelBase.GeometrieObj.UserComment})";
                }


                stackPanel.Children.Add(
                    new TextBlock
                    {
                        FontFamily = FontFamilyArial,
                        Margin = new Thickness(1),
                        FontSize = 11,
                        Text = meldung
                    });


                // The parameter lines are added after the description line, so they appear beneath
                // it.
                AddParameters(this, stackPanel, geometrieItemViewModelBase);

                grid.Children.Add(stackPanel);

                AddImage(grid, geometrieItemViewModelBase);

                // Adding a UIElement to Inlines wraps it in an InlineUIContainer. The right margin
                // and MinWidth of 300 keep boxes apart as they flow side by side and wrap.
                Inlines.Add(
                    new Border
                    {
                        BorderThickness = new Thickness(0.7),
                        BorderBrush = System.Windows.Media.Brushes.LightGray,
                        Margin = new Thickness(1, 1, 5, 1),
                        Padding = new Thickness(3),
                        MinWidth = 300,
                        Child = grid
                    }
                );
            }
        }

        public void ClearInlines()
        {
            Inlines.Clear();
        }


        private static void AddImage(Grid grid, GeometrieItemViewModelBase geometrieItemViewModelBase)
        {
            // The geometry type is converted by name: its ToString result is parsed into
            // ETypeOfGeometrie. Enum.Parse throws if no member has that name.
            var imagePath = Modules.SharedUi.GeometrienUiManager.GetImageUriString(
                (ETypeOfGeometrie)Enum.Parse(typeof(ETypeOfGeometrie),
                    geometrieItemViewModelBase.GeometrieObj.TypeOfGeometrie.ToString()));

            // Only Height is set, so the image's width follows from the bitmap's aspect ratio.
            var image = new Image()
                        {
                            Height = geometrieItemViewModelBase.PrintPreviewGeometrieHeight,
                            Source = Telvibex.Common.Wpf.Images.GetBitmapImageFromResources(imagePath)
                        };

            image.SetValue(Grid.ColumnProperty, 0);

            grid.Children.Add(image);
        }


        /// <summary>
        /// Static, so it receives the paragraph as me in order to reuse its shared font.
        /// </summary>
        private static void AddParameters(GeometrienInlineParagraph me,
                                          StackPanel stackPanel,
                                          GeometrieItemViewModelBase geometrieItemViewModelBase)
        {
            foreach (KeyValuePairExt<string, double?> item in geometrieItemViewModelBase.GeometrieParameters)
            {
                stackPanel.Children.Add(
                    new TextBlock
                    {
                        FontFamily = me.FontFamilyArial,
                        Margin = new Thickness(10, 1, 1, 1),
                        FontSize = 11,
                        Text = $"- {item.Key} = {item.Value} {geometrieItemViewModelBase.GeometrieParameterUnit}"
                    });
            }
        }

        private static void OnListChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Despite its name, this variable holds the paragraph; any other sender is ignored.
            GeometrienInlineParagraph textBlock = d as GeometrienInlineParagraph;

            if (textBlock == null)
            {
                return;
            }

            var newBindingList = e.NewValue as ObservableCollection<GeometrieItemViewModelBase>;

            // Setting ItemsSource to null returns early, so the previously built boxes stay.
            if (newBindingList == null)
            {
                return;
            }

            textBlock.AddInlines(newBindingList);
        }

    }
}
