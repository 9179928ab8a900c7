using System.Globalization;
using Telvibex.Common;

namespace Telvibex.MVVM
{
    /// <summary>
    /// Base of the view models: change notification (as the domain models have it) and the language the view model
    /// shows its texts in.
    /// </summary>
    public class BaseViewmodel : DataModelBase
    {
        /// <summary>
        /// Without a given language the two-letter code of the current UI culture is taken, e.g. "de".
        /// </summary>
        public BaseViewmodel() : this(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
        {
        }

        public BaseViewmodel(string language)
        {
            Language = language;
        }

        public bool IsDirty { get; set; }

        public string Language { get; set; }

        public void NotifyPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }
    }
}
