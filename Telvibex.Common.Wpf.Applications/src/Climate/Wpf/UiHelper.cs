using System;
using System.Linq;
using System.Windows.Media;
using Telvibex.Common.Wpf.Helper;

namespace Telvibex.Climate.Wpf
{
    public static class UiHelper
    {
        /// <summary>
        /// The brush of a Köppen climate zone from the colour table of the climate configuration (SystemConfiguration
        /// "Klimadaten"/"ColorTable"): entries "code=colour" separated by ';', the colour as "#RRGGBB" or a colour name,
        /// e.g. "Af=#960000;Am=#FF0000;Cfb=#00C800". Null when the table or the zone has no entry.
        /// </summary>
        public static SolidColorBrush GetBrush(string colorTable, string koeppen)
        {
            var color = GetColorString(colorTable, koeppen);
            return color == null ? null : new SolidColorBrush(color.ColorFromHexString());
        }

        internal static string GetColorString(string colorTable, string koeppen)
        {
            if (colorTable == null || koeppen == null)
                return null;

            return colorTable.Split(';')
                .Select(m => m.Split('='))
                .Where(m => m.Length == 2 && m[0].Trim() == koeppen.Trim())
                .Select(m => m[1].Trim())
                .FirstOrDefault();
        }
    }
}
