using Assets.Core.MideRel.External_Utils.PlayerPrefs;
using ToolShed.Unity;
using UnityEngine;

namespace Assets.Core.HyperEngine.Scripts.Engine
{
    public static class SettingsManager
    {
        /// <summary>
        /// Created once, the first time SettingsManager is used, and shared by all callers.
        /// </summary>
        public static BooleanPlayerPrefField Sounds = new BooleanPlayerPrefField("Sounds", true);
    }
}
