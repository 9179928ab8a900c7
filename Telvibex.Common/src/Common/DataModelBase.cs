using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Telvibex.Common
{
    /// <summary>
    /// Base of the domain models: property-change notification for the views bound to them.
    /// </summary>
    public abstract class DataModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Sets the field and notifies; false (and no notification) when the value is unchanged.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Notifies the property the lambda names, e.g. <c>NotifyPropertyChanged(m =&gt; project.Name)</c>.
        /// </summary>
        public void NotifyPropertyChanged<T>(Expression<Func<DataModelBase, T>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            if (body is MemberExpression member)
                OnPropertyChanged(member.Member.Name);
        }
    }
}
