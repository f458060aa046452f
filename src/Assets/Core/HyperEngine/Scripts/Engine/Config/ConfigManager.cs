/*
 * Shares one base configuration taken from the engine config asset in a Resources folder. Loading
 * runs from the static constructor and again at startup through RuntimeInitializeOnLoadMethod. The
 * null check turns the second call into a no-op once a config is held.
 */
using UnityEngine;

namespace Assets.Core.HyperEngine.Scripts.Engine.Config
{
    public static class ConfigManager
    {
        static ConfigManager() => LoadConfig();

        private static BaseGameConfiguration _loadedConfig;

        [RuntimeInitializeOnLoadMethod]
        static void LoadConfig()
        {
            if (_loadedConfig != null)
            {
                return;
            }

            var engineConfig = Resources.Load<HyperEngineConfig>(HyperEngineConfig.Filename);
            if (engineConfig == null)
            {
                Debug.LogError("[HyperEngine] Failed to find engine config file!");
                return;
            }

            _loadedConfig = engineConfig.Configuration;
        }

        public static BaseGameConfiguration GetLoadedBaseConfig() => _loadedConfig;
        /// <summary>
        /// Returns null when nothing was loaded or the loaded config is not a T.
        /// </summary>
        public static T GetLoadedConfig<T>() where T : BaseGameConfiguration => _loadedConfig as T;
    }
}
