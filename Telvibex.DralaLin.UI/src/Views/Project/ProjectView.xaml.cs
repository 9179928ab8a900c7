/*
 * Code-behind for the project view, which registers itself as IProjectView and exchanges data with
 * outside code through its delegate properties. Init loads a project into the ProjectViewModel,
 * adds one VariantViewModel per variant and opens a log window for developers; later calls add
 * variant models or push computed results to the variant that matches by Id. Editing base data
 * opens a modal dialog on the project and reports the project through OnUpdateProjectBaseData when
 * the dialog is confirmed. Whenever the view is resized, the buttons' left margin is recalculated
 * from the position of the last menu item.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telvibex.Common.Wpf.Applications.Views.DevelopAndTest;
using Telvibex.DralaLin.Domain;
using Telvibex.DralaLin.Interfaces;
using Telvibex.DralaLin.UI.ViewModels;
using Telvibex.DralaLin.Language.Properties;
using Telvibex.DralaLin.UI.Views.Results;
using Telvibex.DralaLin.UI.Views.ShowVariant;
using static Telvibex.DralaLin.Definitions.Enums;
using Telvibex.PrismServices;
using Telvibex.PrismEvents;
using Prism.Events;
using Prism.Ioc;

namespace Telvibex.DralaLin.UI.Views.Project
{
public partial class ProjectView : IProjectView
{
    private readonly IEventAggregator _eventAggregator;
    private readonly ProjectViewModel _projectViewModel;
    private ErgebnisListWindow _ergebnisListWindow;
    private Thickness _marginButtons;


    public ProjectView()
    {
        this.InitializeComponent();

        try
        {
            // Registering the instance lets other code resolve this view from the Prism container;
            // this happens before the view model is created.
            PrismServiceManager.Instance.RegisterInstance<IProjectView>(this);

            this._eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();

            // Each time LanguageChangedEvent is published, the UI language is updated through
            // UiHelper.
            this._eventAggregator.GetEvent<LanguageChangedEvent>()?.Subscribe(language =>
            {
                UiHelper.Instance.UpdateLanguage(language);
            });

            this._projectViewModel = new ProjectViewModel();
            this.DataContext = this._projectViewModel;

            // The margin depends on the laid-out size of the menu, so it is recalculated after
            // every size change.
            this.SizeChanged += (sender, args) => { UpdateButtonsMargin(); };
        }
        catch (Exception)
        {
        }
    }


    public Thickness MarginButtons
    {
        get => this._marginButtons;
        set
        {
            this._marginButtons = value;
            OnPropertyChanged(nameof(this.MarginButtons));
        }
    }


    /// <summary>
    /// Hooks assigned by the code that drives this view; of these, this class invokes only
    /// OnUpdateProjectBaseData.
    /// </summary>
    public Action<Variante> OnAddWizardVariante { get; set; }
    public Func<Variante, string> OnCommonInputsValid { get; set; }
    public Func<Variante, Variante> OnCopyVariante { get; set; }
    public Func<Variante> OnCreateNewEmptyVariante { get; set; }
    public Action<Variante> OnDeleteVariante { get; set; }
    public Func<Variante, double?> OnEditedMaschinenstundensatzData { get; set; }
    public Func<Variante, string> OnWerkzeugInputsAreValid { get; set; }
    public Func<Variante, string[], Variante> OnEditVariante { get; set; }
    public Func<Variante, System.Collections.Generic.List<Variante>> OnGetAllAnotherVariants { get; set; }
    public Func<Variante, bool, double?> OnGetAngussAbfallzuschlag_Orientierung { get; set; }
    public Func<Variante, double?> OnGetFertigungsKostenZuschlagsFaktor_Orientierung { get; set; }
    public Func<Variante, bool, int?> OnGetFormkonturKosten_Orientierung { get; set; }
    public Func<Variante, bool, int?> OnGetWkzKosten_Orientierung { get; set; }
    public Func<Variante, double?> OnGetJahresAbschreibungssatz_Orientierung { get; set; }
    public Func<Variante, double?> OnGetJahresVerrechnungssatz_Inst_Rep_Wartung_Orientierung { get; set; }
    public Func<Variante, double?> OnGetMaterialVerlustzuschlag_Orientierung { get; set; }
    public Func<Variante, bool, double?> OnGetQualitaetsSicherungZuschlagsSatz_Orientierung { get; set; }
    public Func<Variante, bool, int?> OnGetStueckzahlFuerWkzAbschreibung_Orientierung { get; set; }
    public Func<Variante, bool, Tuple<int?, int?>> OnGetStillstandzeitenProzent_Orientierung { get; set; }
    public Func<Variante, string, System.Collections.Generic.List<Result>> OnGetVariantResults { get; set; }
    public Func<Variante, bool, int?> OnGetVerschleissStandzahl_Orientierung { get; set; }
    public Func<bool> OnIsMaximumOfVariantsReached { get; set; }
    public Action<Variante, ETypeOfWerkzeug?> OnTypeOfWerkzeugChanged { get; set; }
    public Action<DralaLinProject> OnUpdateProjectBaseData { get; set; }
    public bool ViewWasInitialized { get; set; }


    public void CreateNewVariantViewModel(Variante variante)
    {
        // Same steps as for each variant in Init: add the view model, then pass its own Variante
        // back through UpdateVariante.
        var variantViewModel = this._projectViewModel.AddVariantViewModel(variante);

        variantViewModel.UpdateVariante(variantViewModel.Variante);
    }

    public void Exit()
    {
        if (this._ergebnisListWindow != null)
        {
            // ForceClose is set before Close, and the field is cleared so that a later Init can
            // open a new window.
            this._ergebnisListWindow.ForceClose = true;
            this._ergebnisListWindow.Close();
            this._ergebnisListWindow = null;
        }
    }


    public void Init(DralaLinProject project, string softwareContext)
    {
        // A null project returns early and leaves ViewWasInitialized unchanged.
        if (project == null)
            return;

        // Project and SoftwareContext are set before any variant view models are added.
        this._projectViewModel.Project = project;

        this._projectViewModel.SoftwareContext = softwareContext;

        foreach (var variante in project.Varianten)
        {
            var variantViewModel = this._projectViewModel.AddVariantViewModel(variante);

            variantViewModel.UpdateVariante(variantViewModel.Variante);
        }


        // Developers see the calculation log (LoggingEvent entries) beside the project.
        if (Telvibex.Common.App.Settings.UserSettingsProvider.UserIsTelvibexDeveloper() == true && this._ergebnisListWindow == null)
        {
            this._ergebnisListWindow = new ErgebnisListWindow();
            this._ergebnisListWindow.Show();
        }

        this.ViewWasInitialized = true;
    }


    public void ShowMessageBoxDemoInfo(string demoInfo)
    {
        MessageBox.Show(demoInfo, Telvibex.DralaLin.Language.Properties.Resources.TitleDemoInfo, MessageBoxButton.OK, MessageBoxImage.Information);
    }


    public void UpdateVariantResults(Variante variante, System.Collections.Generic.List<Result> results)
    {
        // SingleOrDefault returns null when no variant has this Id, so the update is skipped; it
        // throws if two variants share the Id.
        var variantViewModel = GetVariantViewModelByVariantId(variante.Id);

        variantViewModel?.UpdateResults(results);
    }


    private VariantViewModel GetVariantViewModelByVariantId(long varianteId)
    {
        return this._projectViewModel.VariantViewModels.SingleOrDefault(m => m.Variante.Id == varianteId);
    }


    private void ProjectEdit_OnClick(object sender, RoutedEventArgs e)
    {
        var window = new ProjectBaseDataWindow
        {
            DataContext = this._projectViewModel.Project,
            Owner = Application.Current.MainWindow
        };

        // ShowDialog returns a nullable bool; null and false both count as cancel, so only OK
        // triggers the callback with the project the dialog was bound to.
        if (window.ShowDialog().GetValueOrDefault())
        {
            this.OnUpdateProjectBaseData?.Invoke(this._projectViewModel.Project);
        }
    }


    private void UpdateButtonsMargin()
    {
        var parent = VisualTreeHelper.GetParent(this.LastMenuItem) as UIElement;

        // Position of the last menu item relative to its visual parent.
        var point = this.LastMenuItem.TranslatePoint(new Point(0, 0), parent);

        // The buttons start 10 units to the right of the menu item's right edge: an X of 120 and a
        // width of 80 give a left margin of 210.
        this.MarginButtons = new Thickness(
            point.X + this.LastMenuItem.ActualWidth + 10,
            0,
            0,
            0);
    }
}
}
