/*
 * Shares one global sound setting field, created with the key "Sounds" and a default of true.
 */
using Assets.Core.MideRel.External_Utils.PlayerPrefs;
using ToolShed.Unity;
using UnityEngine;

namespace Assets.Core.HyperEngine.Scripts.Engine
{
    public static class SettingsManager
    {
        public static BooleanPlayerPrefField Sounds = new BooleanPlayerPrefField("Sounds", true);
    }
}
