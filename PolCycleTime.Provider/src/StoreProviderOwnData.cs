/*
 * Keeps user-defined polymers, additives and SgMaschine entries in one JSON file, loaded into an
 * OwnDataContainer by the constructor and rewritten in full after each change. The three kinds
 * follow one pattern: CanSaveIt checks for a case-insensitive name clash, and Add appends without
 * checking. Delete and Update find the entry by exact Designation and do nothing when it is
 * absent. Saves go through WriteThroughTemporaryFile, which the conditioning store also uses.
 */
using Newtonsoft.Json;
using PolCycleTime.Domain;
using PolCycleTime.Language.Properties;
using System;
using System.IO;
using System.Linq;

namespace PolCycleTime.Provider
{
    public class StoreProviderOwnData
    {
        #region Fields/Properties

        /// <summary>
        /// The file name is fixed here, unlike the conditioning store, which takes its file name
        /// from the constructor.
        /// </summary>
        private const string FILENAME_OWNDATA = "PolCyleTime_OwnData.json";
        private readonly string _filePath;
        private OwnDataContainer _ownDataContainer;

        #endregion Fields/Properties

        #region Ctor

        public StoreProviderOwnData(string folder)
        {
            // The container is loaded at construction, so no separate setup call is needed before
            // the other methods; trailing backslashes are trimmed as in the conditioning store.
            _filePath = Path.Combine(folder.TrimEnd('\\'), FILENAME_OWNDATA);
            Load_CreateDataContainer();
        }

        #endregion Ctor

        #region Methods/Functions

        public void AddPolymer(DmPolymer polymer)
        {
            // Adds without a name check; CanSaveIt is the check, and entries that share a
            // Designation make the SingleOrDefault lookups below throw.
            _ownDataContainer.Polymers.Add(polymer);
            SaveChanges();
        }

        public void AddSgMaschine(SgMaschine maschine)
        {
            _ownDataContainer.Maschinen.Add(maschine);
            SaveChanges();
        }

        public void AddZusatzstoff(Additive zusatzstoff)
        {
            _ownDataContainer.Additives.Add(zusatzstoff);
            SaveChanges();
        }

        public bool CanSaveIt(DmPolymer polymer, out string info)
        {
            info = null;
            // ToLower on both sides makes the check case-insensitive under the current culture, so
            // "PA6" clashes with "pa6"; a null Designation throws here.
            if (_ownDataContainer.Polymers.Any(m => m.Designation.ToLower() == polymer.Designation.ToLower()))
            {
                info = string.Format(Resources.Polymer_mit_der_Bezeichnung___0___existiert_bereits_, polymer.Designation);
                return false;
            }
            return true;
        }

        public bool CanSaveIt(Additive zusatzstoff, out string info)
        {
            info = null;
            if (_ownDataContainer.Additives.Any(m => m.Designation.ToLower() == zusatzstoff.Designation.ToLower()))
            {
                info = string.Format(Resources.Zusatzstoff_mit_der_Bezeichnung___0___existiert_bereits_, zusatzstoff.Designation);
                return false;
            }
            return true;
        }

        public bool CanSaveIt(SgMaschine maschine, out string info)
        {
            info = null;
            if (_ownDataContainer.Maschinen.Any(m => m.Designation.ToLower() == maschine.Designation.ToLower()))
            {
                info = string.Format(Resources.SG_Maschine_mit_der_Bezeichnung___0___existiert_bereits_, maschine.Designation);
                return false;
            }
            return true;
        }

        public void DeletePolymer(DmPolymer polymer)
        {
            // Matches by exact Designation, unlike CanSaveIt, so "pa6" does not delete "PA6"; when
            // nothing matches, nothing is saved.
            var deletePolymer = _ownDataContainer.Polymers.SingleOrDefault(m => m.Designation == polymer.Designation);
            if (deletePolymer != null)
            {
                _ownDataContainer.Polymers.Remove(deletePolymer);
                SaveChanges();
            }
        }

        public void DeleteZusatzstoff(Additive additive)
        {
            var zusatzstoff = _ownDataContainer.Additives.SingleOrDefault(m => m.Designation == additive.Designation);
            if (zusatzstoff != null)
            {
                _ownDataContainer.Additives.Remove(zusatzstoff);
                SaveChanges();
            }
        }

        public void DeleteMaschine(SgMaschine maschine)
        {
            // Same exact-name lookup as DeletePolymer; an unknown machine leaves the list and the
            // file unchanged.
            var newMaschine = _ownDataContainer.Maschinen.SingleOrDefault(m => m.Designation == maschine.Designation);
            if (newMaschine != null)
            {
                _ownDataContainer.Maschinen.Remove(newMaschine);
                SaveChanges();
            }
        }

        public System.Collections.Generic.List<Additive> GetAdditives()
        {
            return _ownDataContainer?.Additives;
        }

        public System.Collections.Generic.List<DmPolymer> GetPolymers()
        {
            return _ownDataContainer?.Polymers;
        }

        public System.Collections.Generic.List<SgMaschine> GetSgMaschinen()
        {
            return _ownDataContainer?.Maschinen;
        }

        /// <summary>
        /// Returns the same Additives list as GetAdditives.
        /// </summary>
        public System.Collections.Generic.List<Additive> GetZusatzstoffe()
        {
            return _ownDataContainer?.Additives;
        }

        public void UpdatePolymer(DmPolymer polymer, string oldDesignation)
        {
            // There is no check that the new Designation is free; a rename onto an existing name
            // is stored as given.
            var oldObj = _ownDataContainer.Polymers.SingleOrDefault(m => m.Designation == oldDesignation);

            if (oldObj == null)
            {
                return;
            }
            // Removing and inserting at the same index keeps the entry's position in the list and
            // in the file.
            var index = _ownDataContainer.Polymers.IndexOf(oldObj);
            _ownDataContainer.Polymers.RemoveAt(index);
            _ownDataContainer.Polymers.Insert(index, polymer);
            SaveChanges();
        }

        public void UpdateZusatzstoff(Additive zusatzstoff, string oldDesignation)
        {
            var oldObj = _ownDataContainer.Additives.SingleOrDefault(m => m.Designation == oldDesignation);

            if (oldObj == null)
            {
                return;
            }
            var index = _ownDataContainer.Additives.IndexOf(oldObj);
            _ownDataContainer.Additives.RemoveAt(index);
            _ownDataContainer.Additives.Insert(index, zusatzstoff);
            SaveChanges();
        }

        public void UpdateMaschine(SgMaschine maschine, string oldDesignation)
        {
            var oldObj = _ownDataContainer.Maschinen.SingleOrDefault(m => m.Designation == oldDesignation);

            if (oldObj == null)
            {
                return;
            }
            var index = _ownDataContainer.Maschinen.IndexOf(oldObj);
            _ownDataContainer.Maschinen.RemoveAt(index);
            _ownDataContainer.Maschinen.Insert(index, maschine);
            SaveChanges();
        }

        /// <summary>
        /// Before using the Get or Create.
        /// If there was no application setting for path or there was no directory. 
        /// </summary>
        private void Load_CreateDataContainer()
        {
            if (File.Exists(_filePath))
            {
                var json = File.ReadAllText(_filePath);
                // Deserializer exceptions reach the constructor here, as in Load of the
                // conditioning store. Lists missing from the JSON stay whatever OwnDataContainer
                // initializes them to.
                _ownDataContainer = JsonConvert.DeserializeObject<OwnDataContainer>(json);
                // A deserializer result of null, such as from a file holding only the literal
                // null, gives a fresh container.
                if (_ownDataContainer == null)
                {
                    _ownDataContainer = new OwnDataContainer();
                    return;
                }
            }
            else
            {
                // A missing file is not created here; the first SaveChanges writes it.
                _ownDataContainer = new OwnDataContainer();
            }
        }

        private void SaveChanges()
        {
            // serialize JSON to a string and then write string to a file
            var json = JsonConvert.SerializeObject(_ownDataContainer);
            // Unlike the conditioning store, this sets no timestamp and writes the JSON without
            // indentation.
            WriteThroughTemporaryFile(_filePath, json);
        }

        /// <summary>
        /// The text goes to a temporary file first, and the old file is only swapped out once the
        /// new content is fully written.
        /// </summary>
        internal static void WriteThroughTemporaryFile(string filePath, string json)
        {
            // The temporary file sits next to the target, for example
            // PolCyleTime_OwnData.json.tmp, so Replace and Move work within one directory; a
            // leftover temporary file is overwritten.
            var tempPath = filePath + ".tmp";
            File.WriteAllText(tempPath, json);

            if (File.Exists(filePath))
            {
                // Passing null as the backup path swaps the new content in without keeping a copy
                // of the old file.
                File.Replace(tempPath, filePath, null);
            }
            else
            {
                // File.Move requires that the destination not exist, hence the separate branch for
                // the first save.
                File.Move(tempPath, filePath);
            }
        }

        #endregion Methods/Functions
    }
}
