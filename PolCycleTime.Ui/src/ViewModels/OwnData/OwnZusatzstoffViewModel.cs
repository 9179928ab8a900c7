/*
 * Wraps one Additive for the own-data lists. TakeOverData copies the key, a language-dependent
 * description and three property values from a ZusatzstoffItemViewModel into the wrapped object,
 * then raises a change notification for Zusatzstoff.
 */
using System;
using System.ComponentModel;
using PolCycleTime.Domain;
using PolCycleTime.Modules.SharedUi.ViewModels;
using Telvibex.MVVM;

namespace PolCycleTime.Ui.ViewModels.OwnData
{
    public class OwnZusatzstoffViewModel : BaseViewmodel
    {
        private Additive _zusatzstoff;

        public OwnZusatzstoffViewModel(Additive zusatzStoff)
        {
            Zusatzstoff = zusatzStoff;
        }

        public Additive Zusatzstoff
        {
            get => _zusatzstoff;
            set
            {
                // Assigns and notifies on every set, without comparing the old and new values.
                _zusatzstoff = value;
                NotifyPropertyChanged(m => Zusatzstoff);
            }
        }

        public void TakeOverData(ZusatzstoffItemViewModel itemViewModel)
        {
            var ietf = PolCycleTime.Language.Get.Language.IetfLanguageTag.ToLower();
            Zusatzstoff.Designation = itemViewModel.DomainZusatzStoff.ZusatzStoff.Kuerzel;
            // The tag is lower-cased before the prefix test. For example, "de-CH" becomes "de-ch"
            // and takes Beschreibung, while "en-US" takes BeschreibungEn.
            Zusatzstoff.Description = ietf.StartsWith("de")
                ? itemViewModel.DomainZusatzStoff.ZusatzStoff.Beschreibung
                : itemViewModel.DomainZusatzStoff.ZusatzStoff.BeschreibungEn; 

            // Each of the three values is looked up by its key string through
            // GetStoffeigenschaftswertVon.
            Zusatzstoff.Dichte = itemViewModel.DomainZusatzStoff.GetStoffeigenschaftswertVon("Dichte");

            Zusatzstoff.VolumenbezogeneSpezWaermekapazitaet =
                itemViewModel.DomainZusatzStoff.GetStoffeigenschaftswertVon("SpezWaermekapazitaet23GradC");

            Zusatzstoff.Waermeleitzahl = itemViewModel.DomainZusatzStoff.GetStoffeigenschaftswertVon(
                    "Waermeleitfaehigkeit23C");

            NotifyPropertyChanged(m => Zusatzstoff);
        }
    }
}
