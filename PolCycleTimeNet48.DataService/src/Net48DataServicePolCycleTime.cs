/*
 * Reads ZusatzStoff, Maschine and FormStoff lists and per-polymer Verweilzeit ranges from the
 * database through DbContextPolCycleTime. The constructor stores a logging service and two values
 * from FnWrapper in static members of the context type, so they are in place before any read
 * method creates a context. Each read method opens its own short-lived context, eager-loads the
 * related entities it needs and materializes the list before the context is disposed. Any
 * exception is logged with the method name and turned into a null return.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using Telvibex.Common;
using PolCycleTime.DataModel.Core;
using Maschine = PolCycleTime.DataModel.Core.Maschine;
using PolCycleTime.Domain.DTO;

namespace PolCycleTimeNet48.DataService
{
    // Kommentar:
    // Die DataService Klasse bildet die Schnittstelle zur Datenbank.

    // Kommentar:
    // In diesem Modul befinden sich nur Zugriffsfunktionen.

    public class Net48DataServicePolCycleTime : DataServiceBase
    {
        #region Konstruktor

        /// <summary>
        /// Konstruktor: Übermittelt LoggingService, Passwort und CipherLicenceKey an den DbContextPolCycleTime.
        /// </summary>
        public Net48DataServicePolCycleTime() : base()
        {
            // Both values are fetched from FnWrapper and passed on unchanged to the context type.
            string pwd = FnWrapper.GetT56ffgHm();
            string clk = FnWrapper.GetAXsdfrTTz7();

            // These are static members of DbContextPolCycleTime, so every context created
            // afterwards in the process uses these settings. _loggingService is inherited from
            // DataServiceBase, whose constructor runs first through base().
            DbContextPolCycleTime.LoggingService = _loggingService;

            DbContextPolCycleTime.CipherPassword = pwd;
            DbContextPolCycleTime.CipherLicenceKey = clk;
        }

        #endregion

        #region Prozesse

        /// <summary>
        /// ListZusatzstoffeReadAll
        /// </summary>
        public List<ZusatzStoff> ReadAllZusatzstoffe()
        {
            try
            {
                using (var context = new DbContextPolCycleTime())
                {
                    // The Select paths reach through the StoffEigenschaftswertes collection, and
                    // each deeper path also loads the levels above it. ToList runs the query while
                    // the context is still open, so the returned entities need no lazy loading
                    // after disposal.
                    return context.ZusatzStoffes.Include(m => m.StoffEigenschaftswertes).
                        Include(m => m.StoffEigenschaftswertes.Select(x => x.Stoffeigenschaften)).
                        Include(m => m.StoffEigenschaftswertes.Select(x => x.Stoffeigenschaften.Einheiten)).
                        Include(m => m.StoffEigenschaftswertes.Select(x => x.Stoffeigenschaften.Norman)).
                        ToList();
                }
            }
            catch (Exception ex)
            {
                // Failure is reported as null, not as an empty list, so callers must check for
                // null before using the result.
                _loggingService.Error(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// All Machines
        /// </summary>
        /// <returns></returns>
        public List<Maschine> ReadAlleMaschinen()
        {
            try
            {
                using (var context = new DbContextPolCycleTime())
                {
                    // Loads each Maschine with its KontaktInfo, Anschriften, Orte and the Parent
                    // of Orte. It also loads every MaschinenEigenschaftsWert with its property
                    // definition, Einheiten and Norman.
                    return context.Maschinens.Include(m => m.KontaktInfo)
                        .Include(m => m.KontaktInfo.Anschriften)
                        .Include(m => m.KontaktInfo.Anschriften.Orte)
                        .Include(m => m.KontaktInfo.Anschriften.Orte.Parent)
                        .Include(m => m.MaschinenEigenschaftsWertes)
                        .Include(m => m.MaschinenEigenschaftsWertes.Select(x => x.MaschinenEigenschaften))                       
                        .Include(m => m.MaschinenEigenschaftsWertes.Select(x => x.MaschinenEigenschaften.Einheiten))
                        .Include(m => m.MaschinenEigenschaftsWertes.Select(x => x.MaschinenEigenschaften.Norman))
                        .ToList();
                }
            }
            catch (Exception ex)
            {
                _loggingService.Error(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Verfahrenstechnische Daten-Funktion
        /// </summary>
        /// <returns></returns>
        public List<FormStoff> ReadFormstoffe()
        {
            try
            {
                using (var context = new DbContextPolCycleTime())
                {
                    // Here the intermediate levels are loaded only through the deeper Select
                    // paths, which is enough because EF includes every level on a path. Polymere
                    // is loaded as a separate path.
                    return context.FormStoffes
                        .Include(m => m.Polymere)
                        .Include(m => m.VerarbeitungsEigenschaftsWertes.Select(v => v.VerarbeitungsEigenschaften.Einheiten))
                        .Include(m => m.VerarbeitungsEigenschaftsWertes.Select(v => v.VerarbeitungsEigenschaften.Normen))
                        .Include(m => m.StoffEigenschaftswertes.Select(s => s.Stoffeigenschaften.Einheiten))
                        .Include(m => m.StoffEigenschaftswertes.Select(s => s.Stoffeigenschaften.Norman))
                        .ToList();

                }
            }
            catch (Exception ex)
            {
                _loggingService.Error(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Alle Verweilzeitdaten für die modifizierten Polymere auslesen
        /// </summary>
        public List<VerweilzeitData_Dto> ReadAllVerweilzeitDaten()
        {
            try
            {
                List<VerweilzeitData_Dto> formInfo = new List<VerweilzeitData_Dto>();
                using (var context = new DbContextPolCycleTime())
                {
                    // Keeps only FormStoff rows with at least one VerarbeitungsEigenschaftsWert
                    // whose property Bezeichnung exactly equals "Verweilzeit". Materials without
                    // such an entry are left out of the result rather than given default ranges.
                    var formStoffes = context.FormStoffes
                        .Include(m => m.VerarbeitungsEigenschaftsWertes.Select(v => v.VerarbeitungsEigenschaften))
                        .Include(m => m.Polymere)                        
                        .Where(m => m.VerarbeitungsEigenschaftsWertes.Any(v => v.VerarbeitungsEigenschaften.Bezeichnung == "Verweilzeit"))
                        .ToList();
                    foreach (var formStoffe in formStoffes)
                    {
                        // Single needs exactly one Verweilzeit entry per material, so two matching
                        // entries throw and the catch then returns null for the whole list.
                        // Polymere was eager-loaded above so that Kuerzel can be read here.
                        formInfo.Add(new VerweilzeitData_Dto
                        {
                            PolymerKürzel = formStoffe.Polymere.Kuerzel,
                            ZulVerweilzeitVon = Convert.ToInt32(formStoffe.VerarbeitungsEigenschaftsWertes.Single(v => v.VerarbeitungsEigenschaften.Bezeichnung == "Verweilzeit").WertVon),
                            ZulVerweilzeitBis = Convert.ToInt32(formStoffe.VerarbeitungsEigenschaftsWertes.Single(v => v.VerarbeitungsEigenschaften.Bezeichnung == "Verweilzeit").WertBis)
                        });
                    }
                }
                // An empty list means no material has a Verweilzeit entry, while null means the
                // read failed.
                return formInfo;
            }
            catch (Exception ex)
            {
                _loggingService.Error(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
                return null;
            }
        }

        #endregion
    }
}
