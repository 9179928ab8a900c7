/*
 * Code-behind for a user control that shows a variant's results; its only logic passes chart
 * rendering to the embedded StueckkostenChartView and returns the resulting bitmap.
 */
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Telvibex.Common.Wpf;
using Telvibex.DralaLin.Domain;
using Telvibex.DralaLin.UI.Views.Results;

namespace Telvibex.DralaLin.UI.Views.PrintPreview
{
public partial class VariantItemResults : UserControl
{
    public VariantItemResults()
    {
        this.InitializeComponent();
    }


    public BitmapImage RenderChartImage()
    {
        return this.StueckkostenChartView.RenderChartImage();
    }
}
}
