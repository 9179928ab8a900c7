/*
 * Provides static UI helpers for conditioning: turn a conditioning type into a localized label,
 * run a modal dialog for entering a user-defined polymer and pass it to the interactor, and
 * rebuild a bound list of geometry items. The methods share no state and each works only on its
 * arguments.
 */
using PolCycleTime.Conditioning.Ui.Interfaces;
using PolCycleTime.Conditioning.Ui.Tuples;
using PolCycleTime.Conditioning.Ui.ViewModels.WstManagement;
using Telvibex.Common.Language.Properties;
using Telvibex.Common.Wpf.Helper;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using static Telvibex.PolCycleTime.Common.Domain.Konditionierung.ConditioningProject;
using PolCycleTime.Conditioning.Ui.Views.WstManagement;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;

namespace PolCycleTime.Conditioning.Ui
{
    /// <summary>
    /// Declared abstract so it cannot be instantiated directly; every member is static.
    /// </summary>
    public abstract class UiHelper
    {
        #region Public methods

        /// <summary>
        /// Type of konditionierung into readable text
        /// </summary>
        /// <param name="typeOfKonditionierung"></param>
        /// <returns></returns>
        public static string ReadableText(ETypeOfKonditionierung? typeOfKonditionierung)
        {
            // A null type yields null, and so does any type other than the two handled below,
            // through the default branch.
            if (!typeOfKonditionierung.HasValue) return null;

            switch(typeOfKonditionierung.Value)
            {
                case ETypeOfKonditionierung.Konditionierung_Klimaschrank:
                    return PolCycleTime.Language.Properties.Resources.Raumklima;
                case ETypeOfKonditionierung.Konditionierung_Freiluftklima:
                    return PolCycleTime.Language.Properties.Resources.Freiluftklima;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Add own polymer to project data
        /// </summary>
        public static List<ConditioningPolymer> InputAndAddOwnPolymer(IInteractorUi interactorUi)
        {
            OwnPolymerEditWindow polymerEditWindow = new OwnPolymerEditWindow();
            // The new polymer starts with a base temperature of 23, so the dialog opens with that
            // value filled in.
            OwnPolymerViewModel viewModel = new OwnPolymerViewModel(new ConditioningPolymer()
            {
                BasisTemperatur = 23,
            });

            polymerEditWindow.DataContext = viewModel;
            polymerEditWindow.Owner = WindowsHelper.GetCurrentFirstActiveWindow();
            // Setting DialogResult to true makes ShowDialog return true; any other way of closing
            // the dialog returns false or null, and the method then returns null.
            viewModel.OnOK += () =>
            {
                polymerEditWindow.DialogResult = true;
                polymerEditWindow.Close();
            };

            bool? temp = polymerEditWindow.ShowDialog();
            if (temp is true)
            {
                string fehlermeldung = null;
                // With no interactor, answer stays null and the error text stays null, so no
                // message box appears and null is returned.
                var answer = interactorUi?.AddOwnPolymer(viewModel.Polymer, out fehlermeldung);
                if (!string.IsNullOrEmpty(fehlermeldung))
                {
                    MessageBox.Show(fehlermeldung, Resources.Fehler, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                // The interactor's result is returned even when an error message was shown.
                return answer;
            }

            return null;
        }

        /// <summary>
        /// The collection is cleared and refilled in place, so anything bound to it sees the new
        /// items; each tuple's geometry, text and flag go to the item constructor in that order.
        /// </summary>
        public static void UpdateGeometries(List<(GeometrieBase Item1, string Item2, bool Item3)> tuples, string language, ref ObservableCollection<TeilGeometrieItem> geometrieItems)
        {
            geometrieItems.Clear();
            foreach (var geometrie in tuples)
            {
                geometrieItems.Add(new TeilGeometrieItem(geometrie.Item1, geometrie.Item2, geometrie.Item3, language));
            }
        }


        #endregion Public methods
    }
}
