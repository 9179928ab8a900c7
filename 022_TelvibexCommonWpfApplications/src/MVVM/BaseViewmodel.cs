using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Telvibex.MVVM
{
    /// <summary>
    /// Base of the view models: change notification and the language the view model shows its texts in.
    /// </summary>
    public class BaseViewmodel : INotifyPropertyChanged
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

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsDirty { get; set; }

        public string Language { get; set; }

        public void NotifyPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Notifies the property the lambda names, e.g. <c>NotifyPropertyChanged(m => Name)</c>.
        /// </summary>
        public void NotifyPropertyChanged<T>(Expression<Func<object, T>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            OnPropertyChanged((body as MemberExpression)?.Member.Name);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Sets the field and notifies the property; false when the value was already set.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
