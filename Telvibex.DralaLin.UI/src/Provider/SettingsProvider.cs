/*
 * Keeps a recent-file list in user settings as one semicolon-joined string under a single key.
 * Each edit reads the whole list, changes it, joins it again, writes it back and saves the
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Telvibex.Common.App.Settings;
using Telvibex.PrismServices;
using Telvibex.LoggingService;

namespace Telvibex.DralaLin.UI.Provider
{
    public class SettingsProvider
    {
        #region Field

        private readonly ILoggingService _loggingService;

        #endregion

        #region Constructors

        public SettingsProvider()
        {
            _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
        }

        #endregion

        /// <summary>
        /// Returns null, not an empty list, when the setting is blank or reading it throws, so
        /// callers must check for null.
        /// </summary>
        public List<string> GetRecentFilePathes()
        {
            try
            {
                var lastCalculationFilePath = UserSettingsProvider.GetValue("LastCalculationFilePathes");
                if (string.IsNullOrWhiteSpace(lastCalculationFilePath))
                    return null;
                return lastCalculationFilePath.Split(';').ToList();
            }
            catch (Exception ex)
            {
                // Log
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
                return null;
            }
        }

        public void InsertFilePath(string filePath)
        {
            var pathes = GetRecentFilePathes();
            // A path already in the list, matched ignoring case, is left where it is and nothing
            // is saved.
            if(string.IsNullOrWhiteSpace(pathes?.SingleOrDefault(m=> m.ToLower() == filePath.ToLower())))
            {
                if (pathes == null)
                    pathes = new List<string>();
                pathes.Add(filePath);
                // Keeps at most five entries by dropping the oldest at index 0. For example, a
                // sixth insert removes the first path that was added.
                if (pathes.Count > 5)
                    pathes.RemoveAt(0);
                var updatedValue = String.Join(";", pathes);
                UserSettingsProvider.SetValue<string>("LastCalculationFilePathes", updatedValue);
                UserSettingsProvider.Save();
            }
        }

        public void RemoveFilePath(string filePath)
        {
            var pathes = GetRecentFilePathes();
            var exist = pathes?.SingleOrDefault(m => m.ToLower() == filePath.ToLower());
            if(!string.IsNullOrWhiteSpace(exist))
            {
                // Removes the stored spelling found by the case-insensitive match, so the casing
                // of the argument need not match.
                pathes.Remove(exist);
                var updatedValue = String.Join(";", pathes);
                UserSettingsProvider.SetValue<string>("LastCalculationFilePathes", updatedValue);
                UserSettingsProvider.Save(); 
            }
        }
    }
}
