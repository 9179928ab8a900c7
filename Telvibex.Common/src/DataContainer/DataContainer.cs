using System;
using Newtonsoft.Json.Linq;

namespace Telvibex.DataContainer
{
    /// <summary>
    /// Base of the project files: the data version the file was written with and when it was saved.
    /// </summary>
    public class DataContainer
    {
        public string DataVersion { get; set; }
        public DateTime SaveDateTime { get; set; }

        /// <summary>
        /// Reads only the DataVersion of a saved container, so a file can be checked before it is
        /// deserialized into its type; null when the text holds none.
        /// </summary>
        public static string GetDataVersion(string json)
        {
            return (string)JObject.Parse(json)[nameof(DataVersion)];
        }
    }
}
