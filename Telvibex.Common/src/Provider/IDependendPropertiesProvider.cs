using System;
using System.Collections.Generic;

namespace Telvibex.Common.Provider
{
    /// <summary>
    /// Collects notes when an input changes on which other inputs depend, so the user checks those again.
    /// </summary>
    public interface IDependendPropertiesProvider
    {
        /// <summary>
        /// Called with the current notes, oldest first, whenever they change.
        /// </summary>
        Action<List<string>> OnHinweise { get; set; }

        void PropertyChanged(object sender, string propertyName);
    }
}
