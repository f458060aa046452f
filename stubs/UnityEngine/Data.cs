// Stand-in for Unity's PlayerPrefs (one JSON file), Resources, TextAsset and JsonUtility (Newtonsoft.Json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// PlayerPrefs here live in a dictionary that Engine.Reset fills from playerprefs.json in
    /// persistentDataPath and that reaches disk only when Save is called, whereas Unity keeps them
    /// in the platform's own preference storage and also writes them when the application quits.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JToken> _values = new Dictionary<string, JToken>();

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        internal static void Load()
        {
            _values = new Dictionary<string, JToken>();
            if (File.Exists(FilePath))
            {
                _values = JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(FilePath)) ?? _values;
            }
        }

        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(_values, Formatting.Indented));

        public static void SetInt(string key, int value) => _values[key] = value;
        public static void SetString(string key, string value) => _values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, JTokenType.Integer, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, JTokenType.String, defaultValue);
        public static bool HasKey(string key) => _values.ContainsKey(key);
        public static void DeleteAll() => _values.Clear();

        static T Get<T>(string key, JTokenType type, T defaultValue) =>
            _values.TryGetValue(key, out JToken v) && v.Type == type ? v.ToObject<T>() : defaultValue;
    }

    public class TextAsset : Object
    {
        readonly byte[] _bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes, string name) { _bytes = bytes; this.name = name; }

        public string text => Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF');
        public byte[] bytes => _bytes;
        public override string ToString() => text;
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        /// <summary>
        /// Apart from objects registered through Engine.RegisterResource, files under
        /// ResourcesFolders load only as TextAsset whatever their extension, so asking for a
        /// texture or other asset type gets null where Unity would return the imported asset.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (Engine.Resources.TryGetValue(path, out Object obj) && As(obj, type) is Object found) return found;
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (string folder in Engine.ResourcesFolders)
            {
                string dir = Path.GetDirectoryName(Path.Combine(folder, path));
                if (!Directory.Exists(dir)) continue;
                string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Where(f => !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
                if (file != null) return new TextAsset(File.ReadAllBytes(file), Path.GetFileName(path));
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));

        public static Object[] LoadAll(string path, Type type)
        {
            string prefix = path.Trim('/');
            var found = Engine.Resources
                .Where(p => prefix.Length == 0 || p.Key == prefix || p.Key.StartsWith(prefix + "/"))
                .Select(p => As(p.Value, type)).Where(o => o != null).ToList();
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string folder in Engine.ResourcesFolders)
                {
                    string dir = Path.Combine(folder, prefix);
                    if (!Directory.Exists(dir)) continue;
                    foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta")).OrderBy(f => f))
                    {
                        found.Add(new TextAsset(File.ReadAllBytes(f), Path.GetFileNameWithoutExtension(f)));
                    }
                }
            }
            return found.ToArray();
        }

        // A registered object as the asked type: itself, or for a prefab (GameObject) its component.
        static Object As(Object obj, Type type)
        {
            if (!obj) return null;
            if (type.IsInstanceOfType(obj)) return obj;
            return obj is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }
    }

    public static class JsonUtility
    {
        // Unity's rules: public fields and [SerializeField] private ones; no properties.
        sealed class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var list = new List<MemberInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                        list.Add(f);
                    }
                }
                return list;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract c = base.CreateObjectContract(objectType);
                if (c.DefaultCreator == null && !objectType.IsAbstract) c.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
                return c;
            }
        }

        /// <summary>
        /// Newtonsoft does the work, so dictionary fields are read here although Unity's
        /// JsonUtility skips them.
        /// </summary>
        static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type) =>
            string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject(json, type, _settings);
    }
}
