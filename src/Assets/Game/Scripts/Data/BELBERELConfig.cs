/*
 * A scriptable configuration asset, made from the editor's asset menu, that adds three
 * JSON-serialized integer settings to the base game configuration.
 */
using Newtonsoft.Json;
using Assets.Core.HyperEngine.Scripts.Engine.Config;

using UnityEngine;

namespace Assets.Game.Scripts.Data
{
	[CreateAssetMenu(fileName = "New BELBEREL game configuration", menuName = "Hyper Engine/BELBEREL configuration file", order = 90)]
	public class BELBERELConfig : BaseGameConfiguration
	{
		[JsonProperty] public int DailyReward = 100;
		[JsonProperty] public int MinTilesForStars = 50;
		[JsonProperty] public int MaxTilesForStars = 80;
	}
}
