/*
 * Connects a project view to the Interactor that loads, stores and calculates the variants of a
 * DralaLin project. The host constructs the class, which stores language and context in static
 * fields. It then calls Init with the view and file path, or InitForNew to start from an empty
 * file, and RegisterUiActions to route the view's events to the interactor. The first time the
 * view raises Loaded, the project is loaded, its per-variant results are shown, and each variant
 * is checked against the demo limits. Dispose writes the project's update timestamp and tells the
 * view to exit.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Telvibex.LoggingService;
using Telvibex.DralaLin.Domain;
using Telvibex.DralaLin.Interfaces;
using Telvibex.DralaLin.Language.Properties;
using Telvibex.PrismServices;

namespace Telvibex.DralaLin.Interaction
{
	public class ProgramDralaLin : IDisposable
	{
		// Felder

		private static string language;
		/// <summary>
		/// Both this field and language are static and set in the constructor, so each new instance
		/// replaces the values that all instances read through the static properties.
		/// </summary>
		private static string softwareContext;
		
		/// <summary>
		/// Set by Init; Dispose reaches the view through it only when the view implements
		/// IProjectView.
		/// </summary>
		private UserControl _projectUi;
		
		/// <summary>
		/// One interactor per instance, shared by every handler that RegisterUiActions adds.
		/// </summary>
		private readonly Interactor _interactor = new Interactor();
		private readonly ILoggingService _loggingService;


		// Ctor

		public ProgramDralaLin(string lang, string programContext)
		{
			language = lang;
			softwareContext = programContext;

			_loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
		}


		// Properties

		public static string Language => language;
		public static string SoftwareContext => softwareContext;


		// Methoden

		/// <summary>
		/// Erstellt ein neues leeres Projekt mit einer Variante.
		/// </summary>
		public DralaLinProject CreateNewEmptyProjectWithOneVariant(string brushHexString)
		{
			DralaLinProject returnValue;

			try
			{
				// A single timestamp feeds Created, Updated and the name, so all three agree; the
				// name has the form New_yyyyMMdd_HHmmss with zero-padded fields.
				var now = DateTime.Now;
				returnValue = new DralaLinProject();
				returnValue.Created = now;
				returnValue.Updated = now;
				returnValue.Name = $"New_{now.Year:D4}{now.Month:D2}{now.Day:D2}_{now.Hour:D2}{now.Minute:D2}{now.Second:D2}";

				// The interactor creates and saves the variant, with null passed as its callback;
				// the brush colour is set on the returned object only afterwards.
				var newVariant = _interactor.CreateAndSaveNewEmptyVariant(null);
				newVariant.VariantBrushHexString = brushHexString;

				returnValue.Varianten.Add(newVariant);
			}
			catch (Exception e)
			{
				_loggingService.ErrorFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {e.Message}");
				// Any exception is logged and the result becomes null, so callers must test for
				// null instead of catching.
				returnValue = null;
			}

			return returnValue;
		}

		public void Dispose()
		{
			try
			{
				// The update timestamp is written before the view exits; a failure in either step
				// is logged, not rethrown.
				_interactor?.SetUpdateTimestampOfProject();
				(_projectUi as IProjectView)?.Exit();
			}
			catch (Exception e)
			{
				_loggingService.ErrorFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {e.Message}");
			}
		}

		public void Init(UserControl projectView, string filePath, Action onLoadFailed)
		{
			try
			{
				_projectUi = projectView;
				// WPF can raise Loaded more than once; the ViewWasInitialized test runs loading
				// only while the view reports that it is not yet initialized.
				_projectUi.Loaded += (sender, args) =>
				{
					if (_projectUi is IProjectView ui && !ui.ViewWasInitialized)
					{
						// Loading comes first; when it fails the demo check receives null and
						// returns at once.
						var project = FirstInitializing(ui, onLoadFailed);
						CheckAgainstDemoVersion(ui, project);
					}
				};

				// The Loaded handler loads through the store provider created here, so this call
				// must complete before the view raises Loaded. Exceptions here are only logged,
				// and onLoadFailed is not called for them.
				_interactor.CreateProjectStoreProviderInstance(filePath);
			}
			catch (Exception e)
			{
				_loggingService.ErrorFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {e.Message}");
			}
		}

		public void InitForNew(string filePath)
		{
			// Has no try/catch, so exceptions reach the caller. The provider is created for the
			// path first, and then any existing file at that path is deleted, so the new project
			// starts without old data.
			_interactor.CreateProjectStoreProviderInstance(filePath);
			_interactor.DeleteFileIfExists(filePath);
		}
		
		public void RegisterUiActions(IProjectView ui)
		{
			// Lets the view ask before it acts; when the interactor reports the limit of 10
			// reached, the limit message is shown and true is returned.
			ui.OnIsMaximumOfVariantsReached += () =>
			{
				if (_interactor.IfMaxCountOfVariantsReached(10))
				{
					MessageBox.Show(Resources.Max10Varianten,
						Resources.max__Anzahl_für_ein_Projekt_erreicht,
						MessageBoxButton.OK, MessageBoxImage.Information);
					return true;
				}

				return false;
			};
			
			// Returns null to the view at the limit. Otherwise the interactor creates and saves
			// the variant, and the callback stores it again through SetAndSaveIt.
			ui.OnCreateNewEmptyVariante += () =>
			{
				if (_interactor.IfMaxCountOfVariantsReached(10))
				{
					MessageBox.Show(Resources.Max10Varianten,
						Resources.max__Anzahl_für_ein_Projekt_erreicht,
						MessageBoxButton.OK, MessageBoxImage.Information);
					return null;
				}

				return _interactor.CreateAndSaveNewEmptyVariant(newVariant =>
				{
					_interactor.SetAndSaveIt(newVariant);
				});
			};
			
			ui.OnGetAllAnotherVariants += variante =>
			{
				return _interactor.GetAllAnotherVariants(variante);
			};
			
			ui.OnUpdateProjectBaseData += project =>
			{
				_interactor.UpdateProject(project);
			};
			
			// A wizard-built variant is added only below the limit; its results are then fetched
			// or created and pushed to the view.
			ui.OnAddWizardVariante += variante =>
			{
				if (_interactor.IfMaxCountOfVariantsReached(10))
				{
					MessageBox.Show(Resources.Max10Varianten,
						Resources.max__Anzahl_für_ein_Projekt_erreicht,
						MessageBoxButton.OK, MessageBoxImage.Information);
					return;
				}

				_interactor.AddVariant(variante);
				var results = _interactor.GetOrCreateVariantResults(variante);
				ui.UpdateVariantResults(variante, results);
			};
			
			ui.OnDeleteVariante += variante =>
			{
				_interactor.DeleteVariante(variante);
			};
			
			// The interactor applies the edit using the names of members subject to demo limits,
			// and reports demo rejections through the view's message box. Results are then
			// refreshed for the variant it returns.
			ui.OnEditVariante += (variante, possibleNamesOfDemoMembers) =>
			{
				var editedVariante = _interactor.UpdateVariantDataAndSaveIt(variante, possibleNamesOfDemoMembers, demoInfo =>
				{
					ui.ShowMessageBoxDemoInfo(demoInfo);
				});

				var results = _interactor.GetOrCreateVariantResults(editedVariante);
				ui.UpdateVariantResults(editedVariante, results);

				return editedVariante;
			};
			
			// The copy gets its view model before its results are pushed, and it is returned to
			// the view; null tells the view the limit blocked the copy.
			ui.OnCopyVariante += varianteToCopy =>
			{
				if (_interactor.IfMaxCountOfVariantsReached(10))
				{
					MessageBox.Show(Resources.Max10Varianten,
						Resources.max__Anzahl_für_ein_Projekt_erreicht,
						MessageBoxButton.OK, MessageBoxImage.Information);
					return null;
				}

				var copiedVariante = _interactor.CopyVariante(varianteToCopy);

				ui.CreateNewVariantViewModel(copiedVariante);

				var results = _interactor.GetOrCreateVariantResults(copiedVariante);
				ui.UpdateVariantResults(copiedVariante, results);

				return copiedVariante;
			};

			ui.OnEditedMaschinenstundensatzData += (variante) =>
			{
				return _interactor.CalcMaschinenstundensatz(variante);
			};
			
			// These Orientierung handlers only forward to the interactor; those with
			// forceRecalculate pass it on unchanged.
			ui.OnGetJahresAbschreibungssatz_Orientierung += (variante) =>
			{
				return _interactor.GetJahresAbschreibungssatz_Orientierung(variante);
			};
			
			ui.OnGetJahresVerrechnungssatz_Inst_Rep_Wartung_Orientierung += (variante) =>
			{
				return _interactor.GetJahresVerrechnungssatz_Inst_Rep_Wartung_Orientierung(variante);
			};
			
			ui.OnGetMaterialVerlustzuschlag_Orientierung += (variante) =>
			{
				return _interactor.GetMaterialVerlustzuschlag_Orientierung(variante);
			};
			
			ui.OnGetAngussAbfallzuschlag_Orientierung += (variante, forceRecalculate) =>
			{
				return _interactor.GetAngussAbfallzuschlag_Orientierung(variante, forceRecalculate);
			};
			
			ui.OnGetQualitaetsSicherungZuschlagsSatz_Orientierung += (variante, forceRecalculate) =>
			{
				return _interactor.GetQualitaetsSicherungZuschlagsSatz_Orientierung(variante, forceRecalculate);
			};
			
			ui.OnGetFertigungsKostenZuschlagsFaktor_Orientierung += (variante) =>
			{
				return _interactor.GetFertigungsKostenZuschlagsFaktor_Orientierung(variante);
			};
			
			ui.OnGetStueckzahlFuerWkzAbschreibung_Orientierung += (variante, forceRecalculate) =>
			{
				return _interactor.GetStueckzahlFuerWkzAbschreibung_Orientierung(variante, forceRecalculate);
			};
			
			ui.OnGetStillstandzeitenProzent_Orientierung += (variante, forceRecalculate) =>
			{
				return _interactor.GetStillstandzeitenProzent_Orientierung(variante, forceRecalculate);
			};
			
			ui.OnGetVerschleissStandzahl_Orientierung += (variante, forceRecalculate) =>
			{
				return _interactor.GetVerschleissStandzahl_Orientierung(variante, forceRecalculate);
			};
			
			ui.OnGetFormkonturKosten_Orientierung += (variante, forceRecalculate) =>
			{
				return _interactor.GetFormkonturKosten_Orientierung(variante, forceRecalculate);
			};
			
			ui.OnGetWkzKosten_Orientierung += (variante, forceRecalculate) =>
			{
				return _interactor.GetWkzKosten_Orientierung(variante, forceRecalculate);
			};

			ui.OnCommonInputsValid += variante =>
			{
				// The interactor's return value is discarded; the view receives only the error
				// text from the out parameter.
				_interactor.CommonInputsValid(variante, out string plausibilityError);
				return plausibilityError;
			};
			
			ui.OnWerkzeugInputsAreValid += variante =>
			{
				_interactor.WerkzeugInputsAreValid(variante, out string validityError);
				return validityError;
			};
			
			ui.OnTypeOfWerkzeugChanged += (variante, typeOfWerkzeug) =>
			{
				_interactor.TypeOfWerkzeugChanged(variante, typeOfWerkzeug);
			};
		}

		public void UpdateProject(DralaLinProject project)
		{
			// Same interactor call that the OnUpdateProjectBaseData handler uses.
			_interactor.UpdateProject(project);
		}
		
		
		// private Methoden

		private void CheckAgainstDemoVersion(IProjectView ui, DralaLinProject project)
		{
			if (project == null)
				return;

			foreach (var variante in project.Varianten)
			{
				// Every variant is checked and each demo message is shown, so one project can
				// produce several message boxes.
				_interactor.CheckAgainstDemoVersion(variante, info =>
				{
					ui.ShowMessageBoxDemoInfo(info);
				});
			}
		}

		private DralaLinProject FirstInitializing(IProjectView ui, Action onLoadFailed)
		{
			// With no view there is no load, and the null result also skips the demo check.
			if (ui == null)
				return null;

			var project = _interactor.LoadProject();
			if (project != null)
			{
				// The view is initialized with the static context before any results are pushed to
				// it.
				ui.Init(project, softwareContext);

				if (project.Varianten != null)
				{
					foreach (var variante in project.Varianten)
					{
						var results = _interactor.GetOrCreateVariantResults(variante);
						ui.UpdateVariantResults(variante, results);
					}
				}
			}
			else
			{
				// Only a null project from LoadProject triggers this callback.
				onLoadFailed?.Invoke();
			}

			return project;
		}
	}
}
