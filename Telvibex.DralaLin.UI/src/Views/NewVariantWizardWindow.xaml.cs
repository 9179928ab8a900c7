/*
 * Runs a modal wizard that builds one new variant and saves it through an Interactor as the user
 * moves between pages. HandleNewWizardVariant is the entry point: it removes the JSON store file
 * from the user's application data folder and creates the Interactor, window and view model. It
 * then wires the window's delegate properties to the Interactor, adds the variant and shows the
 * dialog. Page events call those delegates, which save the variant, report demo info and pass
 * recalculated results to the view model.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls.Primitives;
using Telvibex.LoggingService;
using static Telvibex.DralaLin.Definitions.Enums;
using Telvibex.DralaLin.Domain;
using Telvibex.DralaLin.Interaction;
using Telvibex.DralaLin.Interfaces;
using Telvibex.DralaLin.Language.Properties;
using Telvibex.DralaLin.UI.ViewModels;
using Telvibex.PrismServices;
using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.Core;
using MessageBox = System.Windows.MessageBox;

namespace Telvibex.DralaLin.UI.Views
{
    public partial class NewVariantWizardWindow : IProjectView
    {
        private static ILoggingService loggingService;
        /// <summary>
        /// Cached from DataContext; it is null until the view model is assigned, or if the context
        /// has another type.
        /// </summary>
        private NewVariantWizardViewModel _viewModel;
        /// <summary>
        /// Set only by HandleNewWizardVariant and read by CheckPageAllgemeines, so a window whose
        /// instance handlers run needs that method to have run first, and each later call replaces
        /// it.
        /// </summary>
        private static Interactor _interactor;

        public NewVariantWizardWindow()
        {
            InitializeComponent();
            Common.App.UI.UiHelper.MergeWithMainWindowResourceDictionary(Resources);
            loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();

            DataContextChanged += (sender, args) => { _viewModel = DataContext as NewVariantWizardViewModel; };
        }

        public bool ViewWasInitialized { get; set; }

        /// <summary>
        /// Returns the wizard's view model even when the user cancels, so the caller reads the
        /// outcome from okFinished. On any exception it logs the error and returns null, with
        /// okFinished still null.
        /// </summary>
        public static NewVariantWizardViewModel HandleNewWizardVariant(out bool? okFinished)
        {
            okFinished = null;

            try
            {
                var filePath = System.IO.Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "DralaLinNewVariant.json");

                // Deleting a leftover file first means each wizard run starts without the file
                // from a previous run.
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }

                _interactor = new Interactor();
                _interactor.CreateProjectStoreProviderInstance(filePath);

                NewVariantWizardWindow window = new NewVariantWizardWindow();
                var newVariantViewModel = new NewVariantWizardViewModel("[NEW VARIANT]", window);
                window.DataContext = newVariantViewModel;
                window.Owner = Application.Current.MainWindow;

                // Delegates are wired before ShowDialog because the page navigation handlers call
                // them, and a null OnNextPage would cancel navigation.
                RegisterUiActions(_interactor, window, newVariantViewModel);

                _interactor.AddVariant(newVariantViewModel.NewVariantViewModel.Variante);

                // Blocks until the dialog closes; the result is true only when DialogResult was
                // set to true.
                okFinished = window.ShowDialog();

                return newVariantViewModel;
            }
            catch (Exception e)
            {
                loggingService.ErrorFormat(typeof(NewVariantWizardWindow),
                    MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
                return null;
            }
        }

        #region Registering UI Actions

        /// <summary>
        /// Maps the current wizard page to the Variante property names passed as possible demo
        /// members when saving. PageFertigungsverfahren gets two names,
        /// PageMaschinelaufUndZykluszeit and PageVerschleiss get one each, and every other page
        /// gets null.
        /// </summary>
        private static string[] CreatePossibleMemberNamesOfDemoVersion(NewVariantWizardWindow window,
            WizardPage wizardPage)
        {
            if (wizardPage.Name == window.PageFertigungsverfahren.Name)
            {
                return new[] {nameof(Variante.TypeOfFertigungsverfahren), nameof
                    (Variante.TypeOfFertigungsToleranzanforderung)
                };
            }

            if (wizardPage.Name == window.PageMaschinelaufUndZykluszeit.Name)
            {
                return new[] {nameof(Variante.Zykluszeit)};
            }

            if (wizardPage.Name == window.PageVerschleiss.Name)
            {
                return new[] {nameof(Variante.TypeOfKonturOberflaechenBeschaffenheit) };
            }

            return null;
        }

        /// <summary>
        /// Assigns OnNextPage, OnEditVariante, OnTypeOfWerkzeugChanged and five Orientierung
        /// getters; the other delegates declared below stay unassigned here. A failure while wiring
        /// is logged, and the wizard still opens with whatever was assigned.
        /// </summary>
        private static void RegisterUiActions(Interactor interactor, NewVariantWizardWindow window,
            NewVariantWizardViewModel viewModel)
        {
            try
            {
                window.OnNextPage += variante =>
                {
                    // Stays true unless the demo-info callback below is invoked before this
                    // delegate returns.
                    var nextPage = true;
                    var possibleNamesOfDemoMember = CreatePossibleMemberNamesOfDemoVersion(window,
                        window.Wizard.CurrentPage);

                    interactor.UpdateVariantDataAndSaveIt(variante, possibleNamesOfDemoMember, demoInfo =>
                    {
                        nextPage = false;
                        window.ShowMessageBoxDemoInfo(demoInfo);
                    });

                    // Results are recalculated and shown even when the demo callback has blocked
                    // the page change.
                    var results = interactor.GetOrCreateVariantResults(variante);
                    viewModel.NewVariantViewModel.UpdateResults(results);

                    // Wizard_OnNext cancels the move when this is false.
                    return nextPage;
                };

                window.OnTypeOfWerkzeugChanged += (variante, typeOfWerkzeug) =>
                {
                    interactor.TypeOfWerkzeugChanged(variante, typeOfWerkzeug);
                };


                // Unlike OnNextPage, demo info here only shows a message. The variant returned by
                // the Interactor is used for the results and is returned to the caller.
                window.OnEditVariante += (variante, possibleNamesOfDemoMember) =>
                {
                    var editedVariante = interactor.UpdateVariantDataAndSaveIt(variante,
                        possibleNamesOfDemoMember,
                        demoInfo => { window.ShowMessageBoxDemoInfo(demoInfo); });

                    var results = interactor.GetOrCreateVariantResults(editedVariante);
                    window.UpdateVariantResults(editedVariante, results);

                    return editedVariante;
                };

                // Each Orientierung getter forwards the variant and its forceRecalculate flag
                // unchanged to the Interactor method of the same name.
                window.OnGetStueckzahlFuerWkzAbschreibung_Orientierung += (variante, forceRecalculate) => interactor.GetStueckzahlFuerWkzAbschreibung_Orientierung(variante, forceRecalculate);

                window.OnGetVerschleissStandzahl_Orientierung += (variante, forceRecalculate) => interactor.GetVerschleissStandzahl_Orientierung(variante, forceRecalculate);

                window.OnGetWkzKosten_Orientierung += (variante, forceRecalculate) => interactor.GetWkzKosten_Orientierung(variante, forceRecalculate);

                window.OnGetFormkonturKosten_Orientierung += (variante, forceRecalculate) => interactor.GetFormkonturKosten_Orientierung(variante, forceRecalculate);

                window.OnGetStillstandzeitenProzent_Orientierung +=
                    (variante, forceRecalculate) => interactor.GetStillstandzeitenProzent_Orientierung(variante, forceRecalculate);
            }
            catch (Exception e)
            {
                loggingService.ErrorFormat(typeof(NewVariantWizardWindow),
                    MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
            }
        }



        #endregion

        #region implements IProjectView

        /// <summary>
        /// IProjectView members with empty bodies do nothing in this wizard.
        /// </summary>
        public void Init(DralaLinProject project, string softwareContext)
        {
        }

        public void Exit()
        {
        }

        public void CreateNewVariantViewModel(Variante variante)
        {
        }

        public void ShowMessageBoxDemoInfo(string demoInfo)
        {
            MessageBox.Show(demoInfo, Telvibex.DralaLin.Language.Properties.Resources.TitleDemoInfo, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Ignores the variante argument and passes the results to the current view model's
        /// UpdateResults.
        /// </summary>
        public void UpdateVariantResults(Variante variante, System.Collections.Generic.List<Result> results)
        {
            _viewModel.NewVariantViewModel.UpdateResults(results);
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Finishing while on PageAllgemeines requires valid common inputs, just as going back from
        /// it does.
        /// </summary>
        private void Wizard_Finish(object sender, CancelRoutedEventArgs e)
        {
            CheckPageAllgemeines(sender, e);
        }

        private void Wizard_OnNext(object sender, CancelRoutedEventArgs e)
        {
            // Returns without saving when the current page has PageType Interior or is
            // PageAllgemeines; any other page is saved through OnNextPage before the move.
            if (Wizard.CurrentPage.PageType == WizardPageType.Interior || Wizard.CurrentPage == PageAllgemeines)
                return;

            // Anything but true cancels. An unassigned OnNextPage yields null, which also cancels,
            // and demo info from the save makes it return false, keeping the user on this page.
            if (OnNextPage?.Invoke(_viewModel?.NewVariantViewModel?.Variante) != true)
                    e.Cancel = true;
        }

        /// <summary>
        /// Acts only when the wizard is on PageAllgemeines; the Interactor reports invalid inputs
        /// through a non-blank message.
        /// </summary>
        private void CheckPageAllgemeines(object sender, CancelRoutedEventArgs e)
        {
            var wizard = sender as Wizard;
            if (wizard?.CurrentPage == PageAllgemeines)
            {
                _interactor.CommonInputsValid(
                    _viewModel.NewVariantViewModel?.Variante, out var messageCommonInvalid);

                // Only whether the message is blank matters, since the fixed German warning is
                // shown in its place. Setting Cancel keeps the user on the page.
                if (!string.IsNullOrWhiteSpace(messageCommonInvalid))
                {
                    MessageBox.Show(this,
                        "Sie müssen für die Variante eine Bezeichnung angeben. " +
                        "Und achten Sie bitte darauf, dass die Bezeichnung der Variante nicht bereits existiert!",
                        "neue Variante erstellen", MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                    e.Cancel = true;
                }
            }
        }

        private void Wizard_OnPrevious(object sender, CancelRoutedEventArgs e)
        {
            CheckPageAllgemeines(sender, e);
        }

        #endregion

        #region event handling

        /// <summary>
        /// Delegate properties for the view's actions; in this file only RegisterUiActions assigns
        /// any of them.
        /// </summary>
        public Func<Variante, string[], Variante> OnEditVariante { get; set; }

        public Func<Variante, System.Collections.Generic.List<Variante>> OnGetAllAnotherVariants { get; set; }

        public Func<Variante, Variante> OnCopyVariante { get; set; }

        public Func<Variante> OnCreateNewEmptyVariante { get; set; }

        public Action<Variante> OnAddWizardVariante { get; set; }

        public Action<Variante> OnDeleteVariante { get; set; }

        #endregion

        public Func<Variante, bool, int?> OnGetStueckzahlFuerWkzAbschreibung_Orientierung { get; set; }

        public Func<Variante, bool, int?> OnGetVerschleissStandzahl_Orientierung { get; set; }

        public Func<Variante, bool, int?> OnGetWkzKosten_Orientierung { get; set; }

        public Func<Variante, bool, int?> OnGetFormkonturKosten_Orientierung { get; set; }

        public Func<Variante, bool, Tuple<int?, int?>> OnGetStillstandzeitenProzent_Orientierung { get; set; }

        public Func<Variante, double?> OnGetJahresAbschreibungssatz_Orientierung { get; set; }

        public Func<Variante, double?> OnGetJahresVerrechnungssatz_Inst_Rep_Wartung_Orientierung { get; set; }

        public Func<Variante, double?> OnGetMaterialVerlustzuschlag_Orientierung { get; set; }

        public Func<Variante, bool, double?> OnGetQualitaetsSicherungZuschlagsSatz_Orientierung { get; set; }

        public Func<Variante, bool, double?> OnGetAngussAbfallzuschlag_Orientierung { get; set; }

        public Func<Variante, double?> OnGetFertigungsKostenZuschlagsFaktor_Orientierung { get; set; }

        public Func<Variante, double?> OnEditedMaschinenstundensatzData { get; set; }

        public Func<Variante, string> OnWerkzeugInputsAreValid { get; set; }

        public Func<Variante, string> OnCommonInputsValid { get; set; }

        public Func<bool> OnIsMaximumOfVariantsReached { get; set; }

        /// <summary>
        /// Decides whether the wizard may leave the current page after saving; Wizard_OnNext treats
        /// an unassigned delegate as false.
        /// </summary>
        public Func<Variante, bool> OnNextPage { get; set; }

        public Action<DralaLinProject> OnUpdateProjectBaseData { get; set; }

        public Action<Variante, ETypeOfWerkzeug?> OnTypeOfWerkzeugChanged { get; set; }
    }
}
