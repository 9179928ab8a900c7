// Stand-in for the Xceed WPF Toolkit (Plus) controls this program's XAML names through
// "http://schemas.xceed.com/wpf/xaml/toolkit": IconButton, MaterialTabControl, MaterialTabItem.
// No registry here serves the toolkit; these keep the plain WPF looks of their base controls.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: XmlnsPrefix("http://schemas.xceed.com/wpf/xaml/toolkit", "xctk")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>A button (the real one adds an icon beside the content).</summary>
    public class IconButton : Button
    {
    }

    /// <summary>A tab control (the real one adds material-design looks).</summary>
    public class MaterialTabControl : TabControl
    {
    }

    public class MaterialTabItem : TabItem
    {
    }
}
