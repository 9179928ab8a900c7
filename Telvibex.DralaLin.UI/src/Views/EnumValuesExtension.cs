using System;
using System.Windows.Markup;
using Telvibex.DralaLin.Definitions;

namespace Telvibex.DralaLin.UI.Views
{
    /// <summary>
    /// The members of one of the enums in Definitions.Enums, named by the enum's name, as the
    /// choices of a ComboBox, e.g. ItemsSource="{views:EnumValues ETypeOfSchichtSystem}".
    /// </summary>
    public class EnumValuesExtension : MarkupExtension
    {
        public EnumValuesExtension(string enumName)
        {
            EnumName = enumName;
        }

        public string EnumName { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Enum.GetValues(typeof(Enums).GetNestedType(EnumName));
        }
    }
}
