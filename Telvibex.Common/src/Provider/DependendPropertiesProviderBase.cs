using System;
using System.Collections.Generic;
using System.Linq;

namespace Telvibex.Common.Provider
{
    /// <summary>
    /// Holds the notes keyed by their time; the module's provider decides in <see cref="PropertyChanged"/> which
    /// change gives which note.
    /// </summary>
    public abstract class DependendPropertiesProviderBase : IDependendPropertiesProvider
    {
        public bool IsEnabled { get; private set; }

        public Dictionary<DateTime, string> Notes { get; } = new Dictionary<DateTime, string>();

        public Action<List<string>> OnHinweise { get; set; }

        /// <summary>
        /// Switches the handling of changes on or off (off while a project is loaded or set up); with
        /// <paramref name="clearNotes"/> the notes of the previous project are dropped and the cleared list is reported.
        /// </summary>
        public void EnablePropertyChangedEvents(bool enable, bool clearNotes)
        {
            IsEnabled = enable;
            if (!clearNotes)
                return;

            Notes.Clear();
            OnHinweise?.Invoke(new List<string>());
        }

        /// <summary>
        /// Sets the note of the time; with <paramref name="removeSameNotes"/> an earlier note of the same text is
        /// dropped, so a repeated change shows one note with the latest time.
        /// </summary>
        public void InsertOrUpdateNote(DateTime time, string note, bool removeSameNotes)
        {
            if (removeSameNotes)
            {
                foreach (var key in Notes.Where(m => m.Value == note).Select(m => m.Key).ToList())
                    Notes.Remove(key);
            }

            Notes[time] = note;
        }

        public virtual void PropertyChanged(object sender, string propertyName)
        {
        }
    }
}
