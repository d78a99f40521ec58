using Newtonsoft.Json;

namespace Garverio.Core.Helpers
{
    public static class JsonHelper
    {
        /// <summary>
        /// Serializza un oggetto in JSON.
        /// </summary>
        public static string Serialize(object obj) => JsonConvert.SerializeObject(obj);
    }
}
