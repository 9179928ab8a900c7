/*
 * Shares one Json.NET settings instance: indented output, type names only where runtime and
 * declared types differ, and deserialized objects replacing existing ones.
 */
using Newtonsoft.Json;

namespace Telvibex.DralaLin.Definitions
{
    public abstract class Common
    {
        private static readonly JsonSerializerSettings jsonSettingsProject = new JsonSerializerSettings() { Formatting = Formatting.Indented, TypeNameHandling = TypeNameHandling.Auto, ObjectCreationHandling = ObjectCreationHandling.Replace };
        public static JsonSerializerSettings JsonSettingsProject => jsonSettingsProject;
    }
}
