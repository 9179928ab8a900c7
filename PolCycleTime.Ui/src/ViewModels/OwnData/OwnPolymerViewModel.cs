/*
 * Wraps one DmPolymer for editing the user's own polymer data; most properties read and write
 * straight through to that polymer. Visibility properties show or hide temperature and heat fields
 * depending on the polymer's structure. Setting TypeOfPolymerStruktur raises change notifications
 * for all six visibility properties, so bound fields update together. TakeOverData copies values
 * from a selected FormstoffItemViewModel into the polymer. It sets the structure through the same
 * TypeOfPolymerStruktur setter, so those notifications fire too.
 */
using System.Windows;
using PolCycleTime.Domain;
using PolCycleTime.Modules.SharedUi.ItemViewModels;
using Telvibex.Common.App.Interfaces;
using Telvibex.Constants.Enums;
using Telvibex.MVVM;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using PolCycleTime.DataModel.Core;
using PolCycleTime.Ui.PrismEvents;
using Telvibex.PrismServices;

namespace PolCycleTime.Ui.ViewModels.OwnData
{
    public class OwnPolymerViewModel : BaseViewmodel
    {
        private DmPolymer _polymer;

        public OwnPolymerViewModel(DmPolymer polymer)
        {
            Polymer = polymer;
            // Assigning the polymer's own structure back to itself runs the setter, which raises
            // the visibility notifications for the initial structure. A null polymer throws here.
            TypeOfPolymerStruktur = Polymer.TypeOfPolymerStruktur;

            NotifyPropertyChanged(m => PolymerBezeichnung);
            NotifyPropertyChanged(m => Polymer);
        }

        public Visibility ErstarrungsTemperaturVisibility
        {
            get
            {
                // Polymer?.flag yields a bool? that is null for a null polymer, and null != false
                // is true. So the field is collapsed for a null polymer or when the flag is true,
                // and is shown only when the flag is false. The same test drives the Schmelz,
                // Volumenbezogene and Waermeleitzahl visibilities.
                if (Polymer?.IsAmorpherTpOderAmorpherThermoplElastomer != false)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public Visibility FliessTemperatureVisibility
        {
            get
            {
                // Shown only for amorphous thermoplastic elastomers, which DmPolymer.DataAreValid
                // asks it of; a null polymer or null structure collapses it.
                if (Polymer?.TypeOfPolymerStruktur != EPolymerStruktur.AmorpherThermoplastElastomer)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public Visibility GlasTemperatureVisibility
        {
            get
            {
                // Shown only for amorphous thermoplastics, which DmPolymer.DataAreValid asks it
                // of; a null polymer or null structure collapses it.
                if (Polymer?.TypeOfPolymerStruktur != EPolymerStruktur.AmorpherThermoplast)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public DmPolymer Polymer
        {
            get { return _polymer; }

            // Replacing the polymer raises only the Polymer notification. The constructor and
            // TakeOverData raise PolymerBezeichnung themselves.
            set
            {
                _polymer = value;
                NotifyPropertyChanged(m => Polymer);
            }
        }


        public string PolymerBezeichnung
        {
            // Reads and writes Designation directly, so Polymer must be non-null.
            get
            {
                return Polymer.Designation;
            }

            set
            {
                Polymer.Designation = value;
                NotifyPropertyChanged(m => PolymerBezeichnung);
            }
        }

        public Visibility SchmelzTemperatureVisibility
        {
            get
            {
                if (Polymer?.IsAmorpherTpOderAmorpherThermoplElastomer != false)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public EPolymerStruktur? TypeOfPolymerStruktur
        {
            // The structure is stored on the polymer itself, not in this view model. The setter
            // also raises the six visibility notifications so dependent fields re-evaluate.
            get { return Polymer.TypeOfPolymerStruktur; }
            set
            {
                Polymer.TypeOfPolymerStruktur = value;
                NotifyPropertyChanged(m => TypeOfPolymerStruktur);
                NotifyPropertyChanged(m => GlasTemperatureVisibility);
                NotifyPropertyChanged(m => FliessTemperatureVisibility);
                NotifyPropertyChanged(m => SchmelzTemperatureVisibility);
                NotifyPropertyChanged(m => ErstarrungsTemperaturVisibility);
                NotifyPropertyChanged(m => VolumenbezogeneSchmelzwaermeVisibility);
                NotifyPropertyChanged(m => WaermeleitzahlErstarrungVisibility);
            }
        }

        public Visibility VolumenbezogeneSchmelzwaermeVisibility
        {
            get
            {
                if (Polymer?.IsAmorpherTpOderAmorpherThermoplElastomer != false)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Overwrites the polymer's values with the item's values. Range pairs (density, E0
        /// modulus, contour and mass temperature) are read by string keys as Von/Bis. Every other
        /// value replaces the old one without a merge.
        /// </summary>
        public void TakeOverData(FormstoffItemViewModel itemViewModel)
        {
            Polymer.Designation = itemViewModel.DomainFormstoff.KurzzeichenKomplettProperty;
            Polymer.Description = itemViewModel.PolymerBeschreibung;

            Polymer.DichteVon = itemViewModel.DomainFormstoff.GetStoffeigenschaftswertVon_De("Dichte");
            Polymer.DichteBis = itemViewModel.DomainFormstoff.GetStoffeigenschaftswertBis_De("Dichte");

            Polymer.E0ModulVon = itemViewModel.DomainFormstoff.GetStoffeigenschaftswertVon_De("E0-Modul");
            Polymer.E0ModulBis = itemViewModel.DomainFormstoff.GetStoffeigenschaftswertBis_De("E0-Modul");

            Polymer.KonturTemperaturVon = itemViewModel.DomainFormstoff.GetVerarbeitungsEigenschaftswertVon("KonturTemperatur");
            Polymer.KonturTemperaturBis = itemViewModel.DomainFormstoff.GetVerarbeitungsEigenschaftswertBis("KonturTemperatur");

            // These fields hold one value each, so only the upper (Bis) value of the source range
            // is taken.
            Polymer.SpezVolumenImSchmelzZustand =
                itemViewModel.DomainFormstoff.GetStoffeigenschaftswertBis_De("SpezVolumenImSchmelzZustand");
            Polymer.SpezWaermekapazitaetSchmelze =
                itemViewModel.DomainFormstoff.GetStoffeigenschaftswertBis_De("SpezWaermekapazitaetSchmelze");

            // Assigned through the view-model property rather than Polymer, so the visibility
            // notifications fire. The cast converts the source structure into EPolymerStruktur?.
            TypeOfPolymerStruktur = (EPolymerStruktur?)itemViewModel.DomainFormstoff.FormStoff.Polymere.PolymerStruktur;
            Polymer.GlasTemperatur = itemViewModel.Glastemperatur;
            Polymer.Schmelztemperatur = itemViewModel.Schmelztemperatur;
            Polymer.Erstarrungstemperatur = itemViewModel.Erstarrungstemperatur;
            Polymer.VolumenbezogeneSchmelzwaerme = itemViewModel.VolumenbezogeneSchmelzwaerme;
            Polymer.Fliesstemperatur = itemViewModel.Fliesstemperatur;

            Polymer.MasseTemperaturVon = itemViewModel.DomainFormstoff.GetVerarbeitungsEigenschaftswertVon("MasseTemperatur");
            Polymer.MasseTemperaturBis = itemViewModel.DomainFormstoff.GetVerarbeitungsEigenschaftswertBis("MasseTemperatur");
            Polymer.MindestEinspritzdruck = itemViewModel.EinspritzDruck;

            Polymer.WaermeLeitfaehigkeitSchmelze = itemViewModel.WaermeleitzahlDerPolymerSchmelze;
            // Like the specific volume and heat capacity above, this takes only the upper (Bis)
            // value.
            Polymer.WaermeLeitfaehigkeitBeiErstarrung =  itemViewModel.DomainFormstoff.GetStoffeigenschaftswertBis_De("WaermeleitfaehigkeitErstarrung");

            // Designation was written on Polymer directly, bypassing the PolymerBezeichnung
            // setter, so its notification is raised here.
            NotifyPropertyChanged(m => PolymerBezeichnung);
            NotifyPropertyChanged(m => Polymer);
        }

        public Visibility WaermeleitzahlErstarrungVisibility
        {
            get
            {
                if (Polymer?.IsAmorpherTpOderAmorpherThermoplElastomer != false)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }
    }
}
