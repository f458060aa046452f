/*
 * Thin wrappers over Newtonsoft.Json's JsonConvert with default settings; PopulateObject writes
 * the JSON's values into an existing object instead of creating a new one.
 */
using Newtonsoft.Json;

namespace MideRel.Utils
{
    /// <summary>
    /// Newtonsoft.Json: private fields marked [JsonProperty] and multidimensional arrays round-trip.
    /// </summary>
    public static class JsonUtil
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static void PopulateObject(string json, object target)
        {
            JsonConvert.PopulateObject(json, target);
        }
    }
}
