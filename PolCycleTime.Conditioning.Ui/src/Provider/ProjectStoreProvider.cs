/*
 * Loads and saves a conditioning project as indented JSON inside a data container, and remembers
 * the last file path so that a save without a path reuses it. Loading reads the file's data
 * version first: versions that sort before "1.0" go to a caller-supplied migration callback, and
 * the rest are deserialized directly. Load errors are logged and yield null, while save errors are
 * logged and rethrown.
 */
using System;
using System.IO;
using System.Reflection;
using Telvibex.DataContainer;
using Telvibex.LoggingService;
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using Telvibex.PrismServices;
using Newtonsoft.Json;
using JsonNet.ContractResolvers;

namespace PolCycleTime.Conditioning.Ui.Provider
{
    public class ProjectStoreProvider : IDisposable
    {
        #region Instances

        private readonly ILoggingService _loggingService;

        #endregion

        #region Constructor

        public ProjectStoreProvider()
        {
            _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set by a successful load, by a save with a non-blank path or by ResetProjectFilePath.
        /// </summary>
        private string _filePathProject;

        #endregion

        #region Destructor

        public void Dispose()
        {
            // Dispose only forgets the path; the logging service is left alone.
            _filePathProject = null;
        }

        #endregion

        public void ResetProjectFilePath(string filePath)
        {
            _filePathProject = filePath;
        }

        /// <summary>
        /// Shared by load, save and the migration callback so all three read and write the same
        /// JSON shape. Auto type names and preserved references let polymorphic and shared objects
        /// round-trip, and Replace swaps in fresh collections instead of adding to ones the
        /// constructors created.
        /// </summary>
        private static readonly JsonSerializerSettings projectJsonSerializerSettings =
            new JsonSerializerSettings
            {
                Formatting = Formatting.Indented,
                TypeNameHandling = TypeNameHandling.Auto,
                ObjectCreationHandling = ObjectCreationHandling.Replace,
                PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                ContractResolver = new PrivateSetterContractResolver()
            };

        public ConditioningProject LoadProject(string filePath, Func<string, string, JsonSerializerSettings, ConditioningProject> onHaveToMigrate, out string dataVersion)
        {
            dataVersion = null;
            if (string.IsNullOrWhiteSpace(filePath))
                return null;
            if (!File.Exists(filePath))
                return null;
            try
            {
                var jsonText = File.ReadAllText(filePath);
                dataVersion = DataContainer.GetDataVersion(jsonText);
                // This is an ordinal string comparison: "0.9" migrates and "1.0" does not. A null
                // version also sorts before "1.0", so it is sent to migration as well.
                if (string.Compare(dataVersion, "1.0", StringComparison.Ordinal) < 0)
                    return onHaveToMigrate?.Invoke(dataVersion, jsonText, projectJsonSerializerSettings);
                var dataContainer = JsonConvert.DeserializeObject<ConditioningProjectDataContainer>(
                    jsonText, projectJsonSerializerSettings);
                // A later save without a path goes to the loaded file.
                _filePathProject = filePath;
                return dataContainer.Project;

            }
            catch (Exception ex)
            {
                // dataVersion may already be set here even though null is returned.
                _loggingService?.ErrorFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
                return null;
            }
        }

        public void SaveProject(ConditioningProject project, string filePath)
        {
            try
            {
                if (project == null)
                    return;
                // A blank path keeps the previously remembered file.
                if (!string.IsNullOrWhiteSpace(filePath))
                    _filePathProject = filePath;
                project.Updated = DateTime.Now;
                var dataContainer = new ConditioningProjectDataContainer
                {
                    DataVersion = "1.0", 
                    SaveDateTime = DateTime.Now, 
                    Project = project,
                    FilePath = _filePathProject
                };
                var jsonText = JsonConvert.SerializeObject(dataContainer, projectJsonSerializerSettings);
                // With no path known, the project is still stamped and serialized, but nothing is
                // written and no error is raised.
                if (!string.IsNullOrWhiteSpace(_filePathProject))
                    File.WriteAllText(_filePathProject, jsonText);
            }
            catch (Exception ex)
            {
                _loggingService?.ErrorFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
                // Passed on, so the caller does not take a failed write for a saved project.
                throw;
            }
        }
    }
}
