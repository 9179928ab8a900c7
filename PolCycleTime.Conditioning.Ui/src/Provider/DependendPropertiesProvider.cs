/*
 * Turns property-change notifications into timestamped notes for the user. When the climate data
 * or the selected polymer changes, it records a note asking the user to re-check the dependent
 * input (the desired mean water content). It then publishes every stored note, sorted by time,
 * through OnHinweise. Nothing happens while IsEnabled is false.
 */
using System;
using Telvibex.Common;
using Telvibex.Common.Language.Properties;
using Telvibex.Common.Provider;
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using PolCycleTime.Modules.SharedUi.ViewModels;
using System.Linq;
using PL=PolCycleTime.Language.Properties;
using System.Windows;
using System.Windows.Controls;
using PolCycleTime.DataModel.Core;
using PolCycleTime.Conditioning.Ui.Tuples;
using PolCycleTime.Conditioning.Ui.ViewModels;

namespace PolCycleTime.Conditioning.Ui.Provider
{
    public class DependendPropertiesProvider : DependendPropertiesProviderBase
    {
        public override void PropertyChanged(object sender, string propertyName)
        {
            if (!IsEnabled)
            {
                return;
            }

            var inputCombined = string.Empty;
            var message = string.Empty;
            bool isInput = true;

            // Only these two property names set inputCombined. Any other name leaves it empty, so
            // the block below is skipped and no note is written.
            if (propertyName == nameof(ConditioningProject.KlimaDaten))
            {
                isInput = false;
                inputCombined = PL.Resources.zur_Klima__Anwendungsbedingung;
                message = PL.Resources.gewünschter_mittlerer_Wassergehalt;
            }

            else if (propertyName == nameof(ProjectViewModel.SelectedPolymerItem))
            {
                isInput = false;
                inputCombined = PL.Resources.zum_Polymer;
                message = PL.Resources.gewünschter_mittlerer_Wassergehalt;
            }

            if (!string.IsNullOrWhiteSpace(inputCombined))
            {
                if (isInput)
                {
                    InsertOrUpdateNote(DateTime.Now, string.Format(Telvibex.Common.Language.Properties.Resources.Der_Wert__input__hat_sich_geändert__Prüfen_Korrigieren_Sie_ggf__Ihre_Eingabe_n__bezüglich___dep___, inputCombined, message), true);
                }

                else
                {
                    InsertOrUpdateNote(DateTime.Now, string.Format(Telvibex.Common.Language.Properties.Resources.Ihre_Entscheidung__input__hat_sich_geändert__Prüfen_Korrigieren_Sie_ggf__Ihre_Eingabe_n__bezüglich___dep___, inputCombined, message), true);
                }

                // Notes are ordered by their timestamp key and rendered as "HH:mm:ss: text". For
                // example, a note stored at 14:05:09 becomes "14:05:09: " followed by its message.
                var notes = Notes.OrderBy(m => m.Key).Select(m => $"{m.Key:HH:mm:ss}: {m.Value}").ToList();
                // If nothing is subscribed, the list is built but not delivered anywhere.
                OnHinweise?.Invoke(notes);
            }
        }
    }

}
