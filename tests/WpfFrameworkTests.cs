using System;
using System.Collections.Generic;
using Telvibex.Common.Provider;
using Telvibex.MVVM;
using Xunit;
using CommonResources = Telvibex.Common.Language.Properties.Resources;

namespace PolCycleTime.Tests
{
    public class WpfFrameworkTests
    {
        // Gives notes the way the conditioning module's provider does: one text per changed choice.
        private class ChoiceNotesProvider : DependendPropertiesProviderBase
        {
            public override void PropertyChanged(object sender, string propertyName)
            {
                if (!IsEnabled) return;
                InsertOrUpdateNote(DateTime.Now, string.Format(CommonResources.Ihre_Entscheidung__input__hat_sich_geändert__Prüfen_Korrigieren_Sie_ggf__Ihre_Eingabe_n__bezüglich___dep___, propertyName, "Wassergehalt"), true);
                OnHinweise?.Invoke(new List<string>(Notes.Values));
            }
        }

        [Fact]
        public void DependendPropertiesNotesKeepOneNotePerTextAndClearOnReload()
        {
            var provider = new ChoiceNotesProvider();
            List<string> shown = null;
            provider.OnHinweise += notes => shown = notes;

            provider.PropertyChanged(this, "Klima");
            Assert.Null(shown);

            provider.EnablePropertyChangedEvents(true, true);
            // Notes are keyed by time, so the changes come apart by more than the clock's resolution.
            foreach (var choice in new[] { "Klima", "Klima", "Polymer" })
            {
                provider.PropertyChanged(this, choice);
                System.Threading.Thread.Sleep(20);
            }
            Assert.Equal(2, shown.Count);
            Assert.Contains("Ihre Entscheidung 'Klima' hat sich geändert. Prüfen/Korrigieren Sie ggf. Ihre Eingabe(n) bezüglich 'Wassergehalt'.", shown);

            provider.EnablePropertyChangedEvents(false, true);
            Assert.Empty(shown);
            provider.PropertyChanged(this, "Klima");
            Assert.Empty(provider.Notes);
        }

        private class NameViewModel : BaseViewmodel
        {
            private string _name;

            public string Name
            {
                get => _name;
                set => IsDirty = SetField(ref _name, value);
            }

            public int Count { get; set; }
        }

        [Fact]
        public void ViewModelNotifiesPropertyNamedByLambdaAndOnlyRealChanges()
        {
            var viewModel = new NameViewModel();
            var names = new List<string>();
            viewModel.PropertyChanged += (sender, args) => names.Add(args.PropertyName);

            viewModel.Name = "PA6";
            viewModel.Name = "PA6";
            Assert.False(viewModel.IsDirty);
            viewModel.NotifyPropertyChanged(m => viewModel.Count);

            Assert.Equal(new[] { "Name", "Count" }, names);
        }
    }
}
