using System.Windows.Media;

namespace Telvibex.Common.Wpf.Helper
{
    public static class ColorsHelper
    {
        /// <summary>
        /// "#AARRGGBB", "#RRGGBB" or a colour name to the colour.
        /// </summary>
        public static Color ColorFromHexString(this string hexString)
        {
            return (Color)ColorConverter.ConvertFromString(hexString);
        }

        /// <summary>
        /// The colour as "#AARRGGBB".
        /// </summary>
        public static string HexStringFromColor(this Color color)
        {
            return color.ToString();
        }
    }
}
