/*
 * Tracks whether the application runs as a demo and enforces the demo's input limits on variants.
 * A single lazily created instance subscribes to the Prism LicenseCheckedEvent and stays in demo
 * mode until a payload reports a full version. IsVariantUpdatePossible clears each listed variant
 * field that lies outside the demo limits and reports each one through a callback.
 * SetMembersIfDemoVersion presets a new variant with values inside those limits.
 */
using System;
using System.Linq;
using System.Reflection;
using Telvibex.LoggingService;
using static Telvibex.DralaLin.Definitions.Enums;
using Telvibex.DralaLin.Domain;
using Telvibex.DralaLin.Language.Properties;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;
using Prism.Events;

namespace Telvibex.DralaLin.Interaction.Provider
{
	public class DemoVersionProvider
	{
		/// <summary>
		/// Created on the first access to Instance; the license event subscription is made at that
		/// moment.
		/// </summary>
		private static DemoVersionProvider instance;
		private readonly ILoggingService _loggingService;

		/// <summary>
		/// Starts true, so the limits apply until OnLicenseChecked receives a full-version payload.
		/// </summary>
		private bool _isDemoVersion = true;


		private DemoVersionProvider()
		{
			var eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
			_loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
			
			_loggingService?.InfoFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: called");

			eventAggregator.GetEvent<LicenseCheckedEvent>().Subscribe(OnLicenseChecked);
		}

		public static DemoVersionProvider Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new DemoVersionProvider();
				}

				return instance;
			}
		}

		/// <summary>
		/// Resets to demo mode; a later license event decides again.
		/// </summary>
		public void Init()
		{
			// Setze vorerst auf Demo-Version.
			_isDemoVersion = true;
		}

		public bool IsVariantUpdatePossible(Variante varianteToUpdate, string[] possibleNamesOfDemoMembers, Action<string> onNotPossible)
		{
			// Full versions and null variants pass with no checks.
			if (!_isDemoVersion)
				return true;

			if (varianteToUpdate == null)
				return true;

			var errorCounter = 0;

			// Each check runs only when the field has a value and its name is in
			// possibleNamesOfDemoMembers; a null list skips every check, and the method then
			// returns true.
			if (varianteToUpdate.TypeOfFertigungsverfahren != null 
			    && possibleNamesOfDemoMembers != null
			    && possibleNamesOfDemoMembers.Contains("TypeOfFertigungsverfahren"))
			{
				if (varianteToUpdate.TypeOfFertigungsverfahren != ETypeOfFertigungsvariante.SpritzgießenUndSpritzprägenVonThermoplastformmassen)
				{
					// A rejected value is cleared on the passed variant itself and then reported
					// as the variant name, a colon and the message.
					varianteToUpdate.TypeOfFertigungsverfahren = null;
					var demoInfo = varianteToUpdate.Name + ": " + Resources.Demo_Fertigungsverfahren;
					onNotPossible?.Invoke(demoInfo);
					errorCounter++;
				}
			}

			if (varianteToUpdate.TypeOfFertigungsToleranzanforderung != null 
			    && possibleNamesOfDemoMembers != null
			    && possibleNamesOfDemoMembers.Contains("TypeOfFertigungsToleranzanforderung"))
			{
				if (varianteToUpdate.TypeOfFertigungsToleranzanforderung != ETypeOfFertigungsToleranzanforderung.NormalFertigung)
				{
					varianteToUpdate.TypeOfFertigungsToleranzanforderung = null;
					var demoInfo = varianteToUpdate.Name + ": " + Resources.Demo_Fertigungsgenauigkeit;
					onNotPossible?.Invoke(demoInfo);
					errorCounter++;
				}
			}

			if (varianteToUpdate.Zykluszeit != null 
			    && possibleNamesOfDemoMembers != null
			    && possibleNamesOfDemoMembers.Contains("Zykluszeit"))
			{
				// Bounds are inclusive: 24 and 48 pass, while 50 is cleared, reported and counted.
				if (varianteToUpdate.Zykluszeit < 24 || varianteToUpdate.Zykluszeit > 48)
				{
					varianteToUpdate.Zykluszeit = null;
					var demoInfo = varianteToUpdate.Name + ": " + Resources.Demo_Zykluszeit;
					onNotPossible?.Invoke(demoInfo);
					errorCounter++;
				}
			}

			if (varianteToUpdate.TypeOfKonturOberflaechenBeschaffenheit != null 
			    && possibleNamesOfDemoMembers != null
			    && possibleNamesOfDemoMembers.Contains("TypeOfKonturOberflaechenBeschaffenheit"))
			{
				if (    varianteToUpdate.TypeOfKonturOberflaechenBeschaffenheit != ETypeOfKonturOberflaechenBeschaffenheit.TechnischRauh
				     && varianteToUpdate.TypeOfKonturOberflaechenBeschaffenheit != ETypeOfKonturOberflaechenBeschaffenheit.Glatt)
				{
					varianteToUpdate.TypeOfKonturOberflaechenBeschaffenheit = null;
					var demoInfo = varianteToUpdate.Name + ": " + Resources.Demo_KonturOberflächenbeschaffenheit;
					onNotPossible?.Invoke(demoInfo);
					errorCounter++;
				}
			}

			if (varianteToUpdate.MaterialVerrechnungPreisEuroProKg != null 
			    && possibleNamesOfDemoMembers != null
			    && possibleNamesOfDemoMembers.Contains("MaterialVerrechnungPreisEuroProKg"))
			{
				// The allowed range is 1.5 to 1.8, both ends included.
				if (varianteToUpdate.MaterialVerrechnungPreisEuroProKg < 1.5 || varianteToUpdate.MaterialVerrechnungPreisEuroProKg > 1.8)
				{
					varianteToUpdate.MaterialVerrechnungPreisEuroProKg = null;
					var demoInfo = varianteToUpdate.Name + ": " + Resources.Demo_MaterialPreis;
					onNotPossible?.Invoke(demoInfo);
					errorCounter++;
				}
			}

			if (varianteToUpdate.FertigteilMasseGrammProStck != null 
			    && possibleNamesOfDemoMembers != null
			    && possibleNamesOfDemoMembers.Contains("FertigteilMasseGrammProStck"))
			{
				if (varianteToUpdate.FertigteilMasseGrammProStck < 40 || varianteToUpdate.FertigteilMasseGrammProStck > 100)
				{
					varianteToUpdate.FertigteilMasseGrammProStck = null;
					var demoInfo = varianteToUpdate.Name + ": " + Resources.Demo_Fertigteilmasse;
					onNotPossible?.Invoke(demoInfo);
					errorCounter++;
				}
			}
			
			// True only when no field failed; every failing field is cleared and reported, not
			// only the first one.
			return errorCounter == 0;
		}

		/// <summary>
		/// In the full version the variant is returned unchanged; in demo mode six fields are
		/// overwritten on the same instance.
		/// </summary>
		public Variante SetMembersIfDemoVersion(Variante neu)
		{
			if (!_isDemoVersion)
				return neu;

			neu.TypeOfFertigungsverfahren = ETypeOfFertigungsvariante.SpritzgießenUndSpritzprägenVonThermoplastformmassen;
			neu.TypeOfFertigungsToleranzanforderung = ETypeOfFertigungsToleranzanforderung.NormalFertigung;
			// The presets lie inside the limits checked above (45 in 40–100, 1.6 in 1.5–1.8, 25 in
			// 24–48), so a preset variant passes IsVariantUpdatePossible.
			neu.FertigteilMasseGrammProStck = 45;
			neu.MaterialVerrechnungPreisEuroProKg = 1.6;
			neu.TypeOfKonturOberflaechenBeschaffenheit = ETypeOfKonturOberflaechenBeschaffenheit.TechnischRauh;
			neu.Zykluszeit = 25;

			return neu;
		}
		
		
		// private Methoden

		private void OnLicenseChecked(LicenseCheckedPayload payload)
		{
			_loggingService?.InfoFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: vollVersion = {payload.FullVersion}");
			// A null FullVersion counts as false, so a payload without license information keeps
			// demo mode.
			_isDemoVersion = !payload.FullVersion.GetValueOrDefault();
		}
	}
}
