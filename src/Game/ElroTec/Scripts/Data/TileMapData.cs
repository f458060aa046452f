using System;
using Assets.Game.ElroTec.Scripts.Data;

namespace Game.ElroTec.Scripts.Data
{
    /// <summary>
    /// One tile of a map: _blocks[Width, Height, Depth], Height being the layers from the ground up.
    /// HarvestingRewards holds one reward per star.
    /// </summary>
    [Serializable]
    public class TileMapData
    {
        public int Width;
        public int Height;
        public int Depth;
        public int Order;
        public bool IsVIP;
        public int EnergyCost;
        public int[] HarvestingRewards;
        public BlockIdAndColor[,,] _blocks;
    }
}
