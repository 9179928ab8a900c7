/*
 * Sets the contract between a project view and the code that drives it. The methods push a
 * project, new variants, demo notices and results into the view. The On* delegate properties carry
 * requests the other way, from the view to whatever code assigned them.
 */
using System;
using System.Collections.Generic;
using Telvibex.DralaLin.Domain;
using static Telvibex.DralaLin.Definitions.Enums;

namespace Telvibex.DralaLin.Interfaces
{
	/// <summary>
	/// A view of a calculation project (the project view or the new-variant wizard). ProgramDralaLin
	/// fills the On* callbacks with the Interactor's work; the view calls them.
	/// </summary>
	public interface IProjectView
	{
		bool ViewWasInitialized { get; set; }

		void Init(DralaLinProject project, string softwareContext);

		void Exit();

		void CreateNewVariantViewModel(Variante variante);

		void ShowMessageBoxDemoInfo(string demoInfo);

		void UpdateVariantResults(Variante variante, List<Result> results);

		/// <summary>
		/// Every delegate property is null until assigned, so invoking one directly before it is
		/// wired throws a NullReferenceException.
		/// </summary>
		Func<bool> OnIsMaximumOfVariantsReached { get; set; }
		Func<Variante> OnCreateNewEmptyVariante { get; set; }
		Func<Variante, List<Variante>> OnGetAllAnotherVariants { get; set; }
		Action<DralaLinProject> OnUpdateProjectBaseData { get; set; }
		Action<Variante> OnAddWizardVariante { get; set; }
		Action<Variante> OnDeleteVariante { get; set; }
		Func<Variante, string[], Variante> OnEditVariante { get; set; }
		Func<Variante, Variante> OnCopyVariante { get; set; }
		/// <summary>
		/// EditKostenWindow calls this with ?.Invoke after its machine-data dialog is accepted. The
		/// returned value becomes the variant's MaschinenStundensatz, so an unassigned delegate
		/// leaves that rate null.
		/// </summary>
		Func<Variante, double?> OnEditedMaschinenstundensatzData { get; set; }
		Func<Variante, double?> OnGetJahresAbschreibungssatz_Orientierung { get; set; }
		Func<Variante, double?> OnGetJahresVerrechnungssatz_Inst_Rep_Wartung_Orientierung { get; set; }
		Func<Variante, double?> OnGetMaterialVerlustzuschlag_Orientierung { get; set; }
		Func<Variante, bool, double?> OnGetAngussAbfallzuschlag_Orientierung { get; set; }
		Func<Variante, bool, double?> OnGetQualitaetsSicherungZuschlagsSatz_Orientierung { get; set; }
		Func<Variante, double?> OnGetFertigungsKostenZuschlagsFaktor_Orientierung { get; set; }
		Func<Variante, bool, int?> OnGetStueckzahlFuerWkzAbschreibung_Orientierung { get; set; }
		Func<Variante, bool, Tuple<int?, int?>> OnGetStillstandzeitenProzent_Orientierung { get; set; }
		Func<Variante, bool, int?> OnGetVerschleissStandzahl_Orientierung { get; set; }
		Func<Variante, bool, int?> OnGetFormkonturKosten_Orientierung { get; set; }
		Func<Variante, bool, int?> OnGetWkzKosten_Orientierung { get; set; }
		Func<Variante, string> OnCommonInputsValid { get; set; }
		Func<Variante, string> OnWerkzeugInputsAreValid { get; set; }
		Action<Variante, ETypeOfWerkzeug?> OnTypeOfWerkzeugChanged { get; set; }
	}
}
