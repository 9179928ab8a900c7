/*
 * Reads and writes one DralaLinProject as JSON at a path fixed at construction, using the shared
 * project serializer settings for both directions so saved files load back. Load returns null for
 * a missing or unreadable file and lets a callback decide whether a bad file is removed.
 * DeleteFileIfExists logs failures instead of throwing.
 */
using System;
using System.IO;
using System.Reflection;
using Telvibex.LoggingService;
using Telvibex.DralaLin.Definitions;
using Telvibex.DralaLin.Domain;
using Telvibex.PrismServices;
using Newtonsoft.Json;

namespace Telvibex.DralaLin.Interaction.Provider
{
	public class ProjectStoreProvider
	{
		private readonly string _filePath;
		private readonly ILoggingService _loggingService;

		public ProjectStoreProvider(string filePath)
		{
			_loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
			_filePath = filePath;
		}

		public static void DeleteFileIfExists(ILoggingService loggingService, string filePath)
		{
			try
			{
				if (File.Exists(filePath))
				{
					File.Delete(filePath);
				}
			}
			catch (Exception exception)
			{
				loggingService?.ErrorFormat(typeof(ProjectStoreProvider), MethodBase.GetCurrentMethod()?.Name + ": " + exception.Message);
			}
		}

		/// <summary>
		/// Null means either no file or a parse failure. The callback gets the path and error
		/// message, and the file is deleted only if it returns true. A null callback keeps the
		/// file.
		/// </summary>
		public DralaLinProject Load(Func<string, string, bool> onFailed)
		{
			if (!File.Exists(_filePath))
				return null;
			try
			{
				return JsonConvert.DeserializeObject<DralaLinProject>(File.ReadAllText(_filePath), Definitions.Common.JsonSettingsProject);
			}
			catch (Exception exception)
			{
				bool? delete = onFailed?.Invoke(_filePath, exception.Message);
				if (delete ?? false)
				{
					File.Delete(_filePath);
				}
				return null;
			}
		}

		public void Save(DralaLinProject project)
		{
			var json = JsonConvert.SerializeObject(project, Definitions.Common.JsonSettingsProject);
			// WriteAllText replaces any existing file contents entirely.
			File.WriteAllText(_filePath, json);
		}
	}
}
