/*
 * Converts the calling thread's current culture tag into an XmlLanguage, falling back to the empty
 * language when the conversion throws.
 */
using System;
using System.Globalization;
using System.Windows.Markup;

namespace PolCycleTime.Language
{
    public abstract class Get
    {
        public static XmlLanguage Language
        {
            get
            {
                try
                {
                    // Evaluated on each read, so later culture changes show up.
                    return XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);
                }
                catch (Exception)
                {
                    return XmlLanguage.Empty;
                }
            }
        }
    }
}
