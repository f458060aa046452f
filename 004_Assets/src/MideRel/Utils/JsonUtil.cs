using Newtonsoft.Json;

namespace MideRel.Utils
{
    /// <summary>
    /// Newtonsoft.Json with one shared setting: reference loops are skipped instead of throwing.
    /// Private fields marked [JsonProperty] and multidimensional arrays round-trip.
    /// </summary>
    public static class JsonUtil
    {
        private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, _settings);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, _settings);
        }

        public static void PopulateObject(string json, object target)
        {
            JsonConvert.PopulateObject(json, target, _settings);
        }
    }
}
