using Newtonsoft.Json;

namespace Telvibex.Common
{
    public static class JsonHelper
    {
        /// <summary>
        /// Deep copy through JSON: the copy has its own instances, so editing it leaves the original as it is. Without
        /// settings Newtonsoft's defaults are used.
        /// </summary>
        public static T Clone<T>(T source, JsonSerializerSettings settings)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source, settings), settings);
        }
    }
}
