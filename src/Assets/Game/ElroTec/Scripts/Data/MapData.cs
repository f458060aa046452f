using System;
using Game.ElroTec.Scripts.Data;

namespace Assets.Game.ElroTec.Scripts.Data
{
    /// <summary>
    /// A world map read from JSON: _tiles[x, z] of tiles, Depth being the grid's second dimension.
    /// Name is set from the world list when the map is loaded.
    /// </summary>
    [Serializable]
    public class MapData
    {
        public string Name;
        public int Depth;
        public int RequiredStarsAmount;
        public TileMapData[,] _tiles;
    }
}
