/*
 * Keeps a list of conditioning polymers in one JSON file, held in memory as a
 * ConditioningWstDataContainer and written back after each successful change. The constructor only
 * builds the path. CreateTheFileIfNotExists must run first, because until Load sets the container,
 * every member except GetPolymers dereferences a null field. Add, update and delete look entries
 * up by exact, case-sensitive Bezeichnung, report a refusal through failedInfo instead of
 * throwing, and return the container's Polymers list either way. Each save stamps SaveDateTime and
 * writes indented JSON through StoreProviderOwnData.WriteThroughTemporaryFile.
 */
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using Newtonsoft.Json;
using PolCycleTime.Language.Properties;
using System;
using System.IO;
using System.Linq;

namespace PolCycleTime.Provider
{
    public class StoreProviderConditioning
    {
        #region Fields/Properties

        /// <summary>
        /// Public file names for the two conditioning data sets; nothing in this class reads them,
        /// since the file is chosen by the constructor's fileName.
        /// </summary>
        public const string FILENAME_CONDITIONING_POLYMER_DATA = "PolCyleTime_Conditioning_PolymerData.json";
        public const string FILENAME_OWN_CONDITIONING_DATA = "PolCyleTime_Conditioning_OwnPolymerData.json";

        private readonly string _filePath;
        /// <summary>
        /// Null until CreateTheFileIfNotExists has loaded or created it; each Load replaces it
        /// wholesale.
        /// </summary>
        private ConditioningWstDataContainer _conditioningDataContainer;

        #endregion Fields/Properties

        #region Ctor

        public StoreProviderConditioning(string folder, string fileName)
        {
            // Trailing backslashes are trimmed before combining, so a folder of C:\Data\ and a
            // file name X.json give C:\Data\X.json; a null folder throws here.
            _filePath = Path.Combine(folder.TrimEnd('\\'), fileName);
        }

        #endregion Ctor

        #region Methods/Functions

        /// <summary>
        /// A polymer whose Bezeichnung already exists is refused with failedInfo set, and the list
        /// and file stay untouched; otherwise it is appended and saved, and failedInfo stays null.
        /// </summary>
        public System.Collections.Generic.List<ConditioningPolymer> AddPolymer(ConditioningPolymer polymer, out string failedInfo)
        {
            failedInfo = null;

            if (Exists(polymer.Bezeichnung))
            {
                failedInfo = Resources.Polymer_mit_dieser_Bezeichnung_existiert_bereits;
                return _conditioningDataContainer.Polymers;
            }
            _conditioningDataContainer.Polymers.Add(polymer);
            SaveChanges();

            return _conditioningDataContainer.Polymers;
        }

        /// <summary>
        /// Before using the Get or Create.
        /// If there was no application setting for path or there was no directory. 
        /// </summary>
        public void CreateTheFileIfNotExists()
        {
            // Load returns false when the file is empty. In that case an empty
            // container is written to the file and then read back.
            if (!Load())
            {
                _conditioningDataContainer = new ConditioningWstDataContainer();
                SaveChanges();
                // Reading back replaces the container with whatever the deserializer produced from
                // the file just written.
                Load();
            }
        }

        public System.Collections.Generic.List<ConditioningPolymer> DeleteOwnPolymer(string bezeichnung, out string failedInfo)
        {
            failedInfo = null;

            // SingleOrDefault throws if two entries share the name; AddPolymer and UpdatePolymer
            // refuse duplicates, so a list changed only through this class keeps names unique.
            var deletePolymer = _conditioningDataContainer.Polymers.SingleOrDefault(m => m.Bezeichnung == bezeichnung);
            if (deletePolymer == null)
            {
                failedInfo = Resources.Polymer_mit_dieser_Bezeichnung_existiert_nicht;
                return _conditioningDataContainer.Polymers;
            }
            _conditioningDataContainer.Polymers.Remove(deletePolymer);
            SaveChanges();

            return _conditioningDataContainer.Polymers;
        }

        public ConditioningPolymer GetPolymer(string polymerBezeichnung)
        {
            // Exact, case-sensitive match; returns null when no entry has that name.
            return _conditioningDataContainer.Polymers.SingleOrDefault(m => m.Bezeichnung == polymerBezeichnung);
        }

        public System.Collections.Generic.List<ConditioningPolymer> GetPolymers()
        {
            // Returns null before CreateTheFileIfNotExists has run, because the container is still
            // unset.
            return _conditioningDataContainer?.Polymers;
        }

        public System.Collections.Generic.List<ConditioningPolymer> UpdatePolymer(ConditioningPolymer polymer, string oldDesignation, out string failedInfo)
        {
            failedInfo = null;

            var updatePolymer = _conditioningDataContainer.Polymers.SingleOrDefault(m => m.Bezeichnung == oldDesignation);
            if (updatePolymer == null)
            {
                failedInfo = Resources.Polymer_mit_dieser_Bezeichnung_existiert_nicht;
                return _conditioningDataContainer.Polymers;
            }

            // A match on the new name is a conflict only if it is a different entry: renaming A to
            // B fails when B exists, while keeping A as A finds A itself and proceeds.
            var findDesignation = _conditioningDataContainer.Polymers.SingleOrDefault(m => m.Bezeichnung == polymer.Bezeichnung);
            if (findDesignation != null && findDesignation != updatePolymer)
            {
                failedInfo = Resources.Die_Polymer_Bezeichnung_wird_bereits_verwendet;
                return _conditioningDataContainer.Polymers;
            }

            // Replacing at the same index keeps the list order, so the edited entry stays where it
            // was in the file.
            var index = _conditioningDataContainer.Polymers.IndexOf(updatePolymer);
            _conditioningDataContainer.Polymers.RemoveAt(index);
            _conditioningDataContainer.Polymers.Insert(index, polymer);
            SaveChanges();

            return _conditioningDataContainer.Polymers;
        }

        /// <summary>
        /// Case-sensitive, so "PA6" and "pa6" count as different polymers when AddPolymer checks
        /// for a clash.
        /// </summary>
        private bool Exists(string polymerBezeichnung)
        {
            if (_conditioningDataContainer.Polymers == null)
            {
                return false;
            }
            return _conditioningDataContainer.Polymers.Any(m => m.Bezeichnung == polymerBezeichnung);
        }

        private bool Load()
        {
            try
            {
                // A missing file is not an error: an empty list is set up in memory, true is
                // returned, and the file is first written by the next save.
                if (File.Exists(_filePath))
                {
                    var json = File.ReadAllText(_filePath);
                    if (string.IsNullOrEmpty(json))
                    {
                        //Some error occoured, while seriealizing.
                        return false;
                    }
                    _conditioningDataContainer = JsonConvert.DeserializeObject<ConditioningWstDataContainer>(json);
                    // JSON that deserializes to null, such as the literal null, is replaced with a
                    // new default container.
                    if (_conditioningDataContainer == null)
                    {
                        //Some error occoured, while seriealizing.
                        _conditioningDataContainer = new ConditioningWstDataContainer();
                    }
                }
                else
                {
                    _conditioningDataContainer = new ConditioningWstDataContainer();
                    _conditioningDataContainer.Polymers = new System.Collections.Generic.List<ConditioningPolymer>();
                }
                return true;
            }
            catch (Exception)
            {
                // Any read or parse failure, such as malformed JSON or denied access, is passed
                // on to the caller so the existing file is not overwritten.
                throw;
            }
        }

        private void SaveChanges()
        {
            // Local clock time, written into the file with each save.
            _conditioningDataContainer.SaveDateTime = DateTime.Now;

            // serialize JSON to a string and then write string to a file
            var json = JsonConvert.SerializeObject(_conditioningDataContainer, Formatting.Indented);
            // Shares the temporary-file write of the own-data store, so a failure while writing
            // the text leaves the previous file in place.
            StoreProviderOwnData.WriteThroughTemporaryFile(_filePath, json);
        }

        #endregion Methods/Functions
    }
}
