/*
 * Asset that points to the base game configuration. ConfigManager loads it with Resources.Load
 * using Filename, so the asset's name must equal Filename.
 */
using Assets.Core.HyperEngine.Scripts.Engine.Config;
using UnityEngine;

[CreateAssetMenu(fileName = "New hyper engine configuration", menuName = "Hyper Engine/Hyper Engine configuration file", order = 0)]
public class HyperEngineConfig : ScriptableObject
{
    /// <summary>
    /// The asset must sit in a Resources folder.
    /// </summary>
    public const string Filename = "Hyper Engine Config";
    public const string FullPath = "Resources/" + Filename;

    [SerializeField] private BaseGameConfiguration _configuration;

    public BaseGameConfiguration Configuration => _configuration;
}
