/*
 * Keeps the current map and level in memory. Game data JSON is parsed at construction. LoadWorld
 * then picks a map description and deserializes its map from the matching world asset, and tile
 * lookups and per-layer block counts read that map. Tile progress lives in the PlayerProgressData
 * passed in, with a TileState created on first request for each map and coordinate. Select a level
 * with GetCurrentTileData and SetCurrentLevelState before calling the counting and star methods,
 * which read both.
 */
using Assets.Core.HyperEngine.Scripts;
using System;
using System.Linq;
using ColorGarden;
using Assets.Core.HyperEngine.Scripts.Meta;
using Assets.Scripts;
using Assets.Scripts.UI;
using Assets.Game.ElroTec.Scripts.Data;
using Game.ElroTec.Scripts;
using Game.ElroTec.Scripts.Data;
using MideRel.Utils;
using UnityEngine;

namespace Game.Scripts.Model
{
    public class GameModel
    {
        private UserModel _userModel;
        private WorldModel _worldModel;
        private TileMapData _currentLevelData;
        private int _currentTiles;
        /// <summary>
        /// Current height layer; it is reset to 0 whenever GetCurrentTileData selects a tile.
        /// </summary>
        private int _currentRow;
        private TileState _currentLevelState;

        private GameData _gameData;
        private MapDescription _currentMapDescription;
        private MapData _currentMapData;
        private PlayerProgressData _progression;

        /// <summary>
        /// LoadWorld invokes this directly at its end, so a listener must be attached before the
        /// first load.
        /// </summary>
        public Action<MapDescription> OnMapDataIsLoaded;

        /// <summary>
        /// No map is loaded here; CurrentMapData stays null until LoadWorld runs.
        /// </summary>
        public GameModel(PlayerProgressData progression, TextAsset gameData, string defaultWorldId = "")
        {
            _progression = progression;
            _gameData = JsonUtil.Deserialize<GameData>(gameData.text);
        }

        public MapData CurrentMapData
        {
            get { return _currentMapData; }
        }
        
        public TileState CurrentLevelState
        {
            get { return _currentLevelState; }
        }

        public TileMapData CurrentLevelData
        {
            get { return _currentLevelData; }
        }

        public int CurrentTiles
        {
            set { _currentTiles = value; }
            get { return _currentTiles; }
        }

        public int CurrentYHeight
        {
            set { _currentRow = value; }
            get { return _currentRow; }
        }

        public TileState GetTileState(string mapId, int xCoord, int zCoord)
        {
            return GetTileState(mapId, new Vector2Int(xCoord, zCoord));
        }

        /// <summary>
        /// Keys are built by TileState.ToStringKey from the map id and coords. An unknown key first
        /// gets a new TileState, with only MapId and Coords set, added to the progression data
        /// before the lookup.
        /// </summary>
        public TileState GetTileState(string mapId, Vector2Int coords)
        {
            if (!_progression.TilesPersistency.ContainsTile(TileState.ToStringKey(mapId, coords)))
            {
                _progression.TilesPersistency.AddTile(new TileState()
                {
                    MapId = mapId,
                    Coords = new Coords2D() { x = coords.x, y = coords.y }
                });
            }
            return _progression.TilesPersistency.GetTileState(TileState.ToStringKey(mapId, coords));
        }
        
        /// <summary>
        /// Reads only the loaded map, and uses mapId just in the error messages. Coordinates at or
        /// past the grid's upper bounds log an error and return null.
        /// </summary>
        public TileMapData GetTileMapData(string mapId, int xCoord, int zCoord)
        {
            var currentMapData = _currentMapData;
            if (currentMapData == null)
            {
                Debug.LogError(string.Format("Could not find map {0} in GameModel", mapId));
                return null;
            }

            if (currentMapData._tiles == null ||
                currentMapData._tiles.GetLength(0) <= xCoord || currentMapData._tiles.GetLength(1) <= zCoord)
            {
                Debug.LogError(string.Format("Could not find tile at coord {0},{1} in map {2} with dimensions {3},{4}",
                        xCoord, zCoord, mapId, currentMapData._tiles?.GetLength(0), currentMapData._tiles?.GetLength(1)));
                return null;
            }

            return currentMapData._tiles[xCoord, zCoord];
        }
        
        /// <summary>
        /// Makes this tile the current level and resets the layer to 0. It does no null or bounds
        /// checks, unlike GetTileMapData.
        /// </summary>
        public TileMapData GetCurrentTileData(int x, int y)
        {
            _currentLevelData = _currentMapData._tiles[x, y];
            _currentRow = 0;
            return _currentLevelData;
        }

        public TileMapData GetCurrentTileData(Vector2Int coords)
        {
            return GetCurrentTileData(coords.x, coords.y);
        }

        /// <summary>
        /// An unknown or empty name falls back to the first map. The JSON comes from the GameLogic
        /// world entry whose Id matches, and the map's Name is set to that id.
        /// </summary>
        public MapData LoadWorld(string mapName = "")
        {
            _currentMapDescription = _gameData.maps.FirstOrDefault(m => m.id == mapName);
            if (_currentMapDescription == null)
            {
                _currentMapDescription = _gameData.maps.First();
            }
            string objAsAssetToDeserialize =
                GameLogic.instance.WorldsAccess.FirstOrDefault(wa => wa.Id == _currentMapDescription.id)
                    .JsonAsset.text;
            _currentMapData = JsonUtil.Deserialize<MapData>(objAsAssetToDeserialize);

            _currentMapData.Name = _currentMapDescription.id;
            OnMapDataIsLoaded(_currentMapDescription);

            return _currentMapData;
        }

        public void LoadNextWorld()
        {
            // Mathf.Repeat wraps the index: with 3 maps, moving next from index 2 goes to 0.
            var currentMapIndex = (int)Mathf.Repeat(_gameData.maps.IndexOf(_currentMapDescription) + 1, _gameData.maps.Count);
            LoadWorld(_gameData.maps[currentMapIndex].id);
        }

        public void LoadPrevWorld()
        {
            // Moving back from index 0 gives Repeat(-1, 3) = 2, the last map.
            var currentMapIndex = (int)Mathf.Repeat(_gameData.maps.IndexOf(_currentMapDescription) - 1, _gameData.maps.Count);
            LoadWorld(_gameData.maps[currentMapIndex].id);
        }

        /// <summary>
        /// Counts non-empty blocks (Id other than 0) in the Width-by-Depth slice of the current
        /// tile's block grid at this height.
        /// </summary>
        public int GetAllBlocksForHeightLevel(int heightLevel)
        {
            int allCube = 0;

            for (int j = 0; j < _currentLevelData.Width; j++)
            {
                for (int k = 0; k < _currentLevelData.Depth; k++)
                {
                    allCube = _currentLevelData._blocks[j, heightLevel, k].Id == 0 ? allCube : allCube + 1;
                }
            }
            return allCube;
        }

        public bool IsHalfOfRowAlreadyCompleted()
        {
            // True once at least half of the layer's blocks are filled, reading CurrentTiles as
            // the blocks still left.
            return GetAllBlocksForHeightLevel(CurrentYHeight) - CurrentTiles >= GetAllBlocksForHeightLevel(CurrentYHeight) / 2;
        }

        public int GetAllAlreadyColoredBlocksForHeightLevel(int heightLevel)
        {
            int coloredBlocks = 0;
            // Needs SetCurrentLevelState first, since it scans the drawn blocks of the current
            // state.
            foreach (var block in _currentLevelState.BlocksAlreadyDrawn)
            {
                if(block.y == heightLevel)
                {
                    coloredBlocks++;
                }
            }
            return coloredBlocks;
        }

        public int GetAllRemainingBlocksForHeightLevel(int heightLevel)
        {
            int allBlocks = GetAllBlocksForHeightLevel(heightLevel);
            int coloredBlocks = GetAllAlreadyColoredBlocksForHeightLevel(heightLevel);
            return allBlocks - coloredBlocks;
        }

        /// <summary>
        /// Rebinds the current state to this placement on the current map, creating it if absent,
        /// and returns it.
        /// </summary>
        public TileState GetCurrentLevelState(Vector2Int levelPlacement)
        {
            SetCurrentLevelState(levelPlacement);
            return _currentLevelState;
        }

        public void SetCurrentLevelState(Vector2Int levelPlacement)
        {
            // _currentMapDescription is set only by LoadWorld, so a world must be loaded first.
            _currentLevelState = GetTileState(_currentMapDescription.id, levelPlacement);
        }

        /// <summary>
        /// Reward is the sum of the first stars entries of HarvestingRewards. Stars must not exceed
        /// the array length.
        /// </summary>
        public void UpdateEarnedStarsAndHarvesting(int stars)
        {
            int earnedStarsConvertedToStarsAmount = 0;
            CurrentLevelState.EarnedStars = stars;
            for (int i = 0; i < CurrentLevelState.EarnedStars; i++)
            {
                // Example: stars 2 with HarvestingRewards {5, 10, 20} stores 15.
                earnedStarsConvertedToStarsAmount += CurrentLevelData.HarvestingRewards[i];
            }

            CurrentLevelState.StarsHarvestingAmount = earnedStarsConvertedToStarsAmount;
        }

        /// <summary>
        /// Full coloring gives 0.9999, since each third is 0.3333. Example: ground 10 of 20, layer
        /// one 4 of 4 and decoration 3 of 6 give (0.5 + 1) × 0.3333 / 2 + 0.5 × 0.6666 ≈ 0.583.
        /// </summary>
        public float CalculateStarProgression()
        {
            //1/3 to first star; 1/3 to second star; 1/3 third star
            float oneStarProgression = 0.3333f;

            int coloredGroundBlocks = GetAllAlreadyColoredBlocksForHeightLevel(0);
            int groundBlocks = GetAllBlocksForHeightLevel(0);
            int coloredLayerOneBlocks = GetAllAlreadyColoredBlocksForHeightLevel(1);
            int layerOneBlocks = GetAllBlocksForHeightLevel(1);

            // Layers 0 and 1 share the first third equally; a layer without blocks adds nothing.
            float baseProgression =
                ((float)coloredGroundBlocks / Mathf.Max(1, groundBlocks) + (float)coloredLayerOneBlocks / Mathf.Max(1, layerOneBlocks)) * oneStarProgression / 2;

            float decorationBlocks = 0;
            float coloredDecorationBlocks = 0;

            // Decoration starts at layer 2; levels with Height 2 or less skip this loop.
            for(int i=2;i<_currentLevelData.Height;i++)
            {
                decorationBlocks += GetAllBlocksForHeightLevel(i);
                coloredDecorationBlocks += GetAllAlreadyColoredBlocksForHeightLevel(i);
            }
            // With no blocks above layer 1 this part adds nothing.
            float decorationProgression = (coloredDecorationBlocks / Mathf.Max(1, decorationBlocks)) * oneStarProgression * 2;

            return baseProgression + decorationProgression;                
        }
    }
}
