/*
 * Drives DependendPropertiesProvider through its property-change notes: nothing is raised while
 * events are off, repeated texts are kept once, and turning events off with the second flag set
 * clears the list.
 */
using System.Collections.Generic;
using PolCycleTime.Conditioning.Ui.Provider;
using Xunit;

namespace PolCycleTime.Tests
{
    public class WpfFrameworkTests
    {
        [Fact]
        public void DependendPropertiesNotesKeepOneNotePerTextAndClearOnReload()
        {
            var provider = new DependendPropertiesProvider();
            List<string> shown = null;
            provider.OnHinweise += notes => shown = notes;

            provider.PropertyChanged(this, "KlimaDaten");
            // Events are still off, so the handler is never called and shown stays null.
            Assert.Null(shown);

            provider.EnablePropertyChangedEvents(true, true);
            // Notes are keyed by time, so the changes come apart by more than the clock's resolution.
            foreach (var choice in new[] { "KlimaDaten", "KlimaDaten", "SelectedPolymerItem", "AnfangsWassergehalt" })
            {
                provider.PropertyChanged(this, choice);
                System.Threading.Thread.Sleep(20);
            }
            // Four changes give two notes, because a change that repeats an existing text adds no
            // second note.
            Assert.Equal(2, shown.Count);
            Assert.EndsWith("Ihre Entscheidung 'zur Klima-/Anwendungsbedingung' hat sich geändert. Prüfen/Korrigieren Sie ggf. Ihre Eingabe(n) bezüglich 'gewünschter/mittlerer Wassergehalt'.", shown[0]);

            provider.EnablePropertyChangedEvents(false, true);
            // Turning events off with the second flag set empties the list the handler last
            // received.
            Assert.Empty(shown);
            provider.PropertyChanged(this, "KlimaDaten");
            // Once events are off, a further change adds no note.
            Assert.Empty(provider.Notes);
        }
    }
}
