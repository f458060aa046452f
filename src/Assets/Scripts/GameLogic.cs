/*
 * Drives the tile-painting game over GameModel, and handlers on GameModel.OnMapDataIsLoaded show a
 * loaded world once FloatingBlockScreen calls ShowLoadedWorld back. LoadTile builds one tile's
 * block views, starts on the lowest layer that still has blocks left and fills the toolbar with
 * that layer's block types. Each press that BlockManager relays is checked against the current
 * layer and the selected type, then counted down from CurrentTiles and saved. When a layer
 * empties, play jumps to the next unfinished layer and may raise BaseLevelCompleted or
 * DecorationsCompleted. Stars follow progression thresholds, with three given only once every
 * layer is done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ColorGarden;
using Game.ElroTec.Scripts;
using Game.ElroTec.Scripts.Common;
using Game.ElroTec.Scripts.Data;
using Game.Scripts.Model;
using Game.Scripts.UI.GameTopPanel;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Runs the game: loads worlds and tiles into the views, and applies the painting rule, layer
    /// by layer from the ground, with its stars and completion events.
    /// </summary>
    public class GameLogic : MonoSingleton<GameLogic>
    {
        /// <summary>
        /// A world's map asset, looked up by the world list's id.
        /// </summary>
        [Serializable]
        public class WorldAccess
        {
            public string Id;
            public TextAsset JsonAsset;
        }

        // Layers 0 and 1 are the base level; every layer above is decoration.
        private const int BaseLayers = 2;
        /// <summary>
        /// A third of full progression, from which the one-star and two-star thresholds in
        /// UpdateStars are derived.
        /// </summary>
        private const float OneStarProgression = 0.3333f;
        private const float StarEpsilon = 0.001f;

        [SerializeField] private TextAsset _worldsList;
        public List<WorldAccess> WorldsAccess = new List<WorldAccess>();

        /// <summary>
        /// Raised with the stars just gained and the block that gained them, before the tile's
        /// EarnedStars is raised, so EarnedStars is still the first empty star slot.
        /// </summary>
        public static event Action<int, TileBlockView> StarsPrizeReached;
        public event Action BaseLevelCompleted;
        public event Action DecorationsCompleted;

        public GameModel GameModel { get; private set; }

        /// <summary>
        /// Set by LoadWorld and NavigateWorld, then read when the map arrives in OnMapDataLoaded
        /// and ShowLoadedWorld; a later load overwrites it.
        /// </summary>
        private bool _immediateWorldLoad;

        private void Start()
        {
            BlockManager.instance.BlockPointerDown += OnBlockPointerDown;
        }

        public void LoadWorld(string worldId, bool immediate)
        {
            _immediateWorldLoad = immediate;
            GameModel.LoadWorld(worldId);
        }

        public void NavigateWorld(NavigationButtonSign sign)
        {
            // Navigation never counts as an immediate load, so ShowLoadedWorld keeps the current
            // screen.
            _immediateWorldLoad = false;
            // Any sign other than Right loads the previous world.
            if (sign == NavigationButtonSign.Right)
            {
                GameModel.LoadNextWorld();
            }
            else
            {
                GameModel.LoadPrevWorld();
            }
        }

        public void BackToCurrentWorld()
        {
            // Drops the tile's block views and toolbar before the world map is shown and refreshed
            // again.
            BlockManager.instance.Clear();
            GameTileSelector.instance.Clear();
            TileManager.instance.ShowWorld(true);
            TileManager.instance.RefreshTiles();
            GameUIManager.instance.SetState(ScreenStates.World);
        }

        public void LoadTile(Vector2Int coords)
        {
            TileMapData data = GameModel.GetCurrentTileData(coords);
            TileState state = GameModel.GetCurrentLevelState(coords);
            // Skips layers with nothing left: if layers 0 and 1 are fully coloured and layer 2 is
            // not, play starts on 2; a finished tile gives Height.
            GameModel.CurrentYHeight = FirstUnfinishedLayer(0);
            // A layer at or above Height counts as 0 blocks.
            GameModel.CurrentTiles = RemainingOnLayer(GameModel.CurrentYHeight);

            TileManager.instance.ShowWorld(false);
            BlockManager.instance.BuildTile(data, state);
            RebindGameTileSelector();

            // A start layer of 2 or more means the base level is done, so the purchase screen
            // opens instead of the game screen.
            GameUIManager.instance.SetState(GameModel.CurrentYHeight < BaseLayers ? ScreenStates.Game : ScreenStates.Purchase);
            Panner.instance.OnEnteredGameMode();
            GameUIManager.instance.UpdateTopPanelStars(state.EarnedStars, GameModel.CalculateStarProgression());

            // Raised a frame later: a LevelLoaded listener may itself load a tile.
            StartCoroutine(RaiseLevelLoaded());
        }

        /// <summary>
        /// Fills the toolbar with the block types left on the current layer.
        /// </summary>
        public void RebindGameTileSelector()
        {
            // Keyed by block id, so the toolbar gets ids in ascending order, each with its
            // uncoloured count.
            var remaining = new SortedDictionary<int, int>();
            TileMapData data = GameModel.CurrentLevelData;
            int y = GameModel.CurrentYHeight;
            // Past the top layer, the toolbar is bound to an empty map.
            if (y < data.Height)
            {
                TileState state = GameModel.CurrentLevelState;
                for (int x = 0; x < data.Width; x++)
                {
                    for (int z = 0; z < data.Depth; z++)
                    {
                        int id = data._blocks[x, y, z].Id;
                        if (id != 0 && !state.ContainsBlock(new Vector3Int(x, y, z)))
                        {
                            // A missing id leaves count at 0, so three uncoloured blocks of id 5
                            // end as {5: 3}.
                            remaining.TryGetValue(id, out int count);
                            remaining[id] = count + 1;
                        }
                    }
                }
            }
            GameTileSelector.instance.Bind(remaining);
        }

        public void StarsCompleted(int stars)
        {
            GameUIManager.instance.UpdateTopPanelStars(stars, GameModel.CalculateStarProgression(), true);
        }

        private void OnMapDataLoaded(MapDescription map)
        {
            // The flag goes to FloatingBlockScreen, which calls ShowLoadedWorld back.
            FloatingBlockScreen.instance.Show(ShowLoadedWorld, _immediateWorldLoad);
        }

        private void ShowLoadedWorld()
        {
            BlockManager.instance.Clear();
            GameTileSelector.instance.Clear();
            TileManager.instance.BuildWorld(GameModel.CurrentMapData);
            TileManager.instance.ShowWorld(true);
            GameUIManager.instance.WorldNavBarTitle = GameModel.CurrentMapData.Name;
            GameResourcesController.instance.HandleLockedMap();
            // Only the scene's first load opens the world screen; switching worlds keeps the gallery.
            if (_immediateWorldLoad)
            {
                GameUIManager.instance.SetState(ScreenStates.World);
            }
            FloatingBlockScreen.instance.Hide();
            // Unlike in LoadTile, the notification is raised at once here.
            TileManager.instance.NotifyLevelLoaded();
        }

        private IEnumerator RaiseLevelLoaded()
        {
            // Waits one frame before notifying.
            yield return null;
            TileManager.instance.NotifyLevelLoaded();
        }

        /// <summary>
        /// Colours a block of the selected type on the current layer, then moves up a layer when
        /// this one is done and pays the stars it earned.
        /// </summary>
        private void OnBlockPointerDown(DraggableObject pressed)
        {
            TileBlockView block = pressed as TileBlockView;
            // Ignores presses that are not block views, are already coloured, lie off the current
            // layer or differ from the selected toolbar type.
            if (block == null || block.IsColored || block.Coord.y != GameModel.CurrentYHeight ||
                block.BlockId != GameTileSelector.instance.SelectedId)
            {
                return;
            }

            TileState state = GameModel.CurrentLevelState;
            int row = GameModel.CurrentYHeight;
            // CurrentTiles counts the uncoloured blocks on the current layer, so reaching 0 ends
            // the layer.
            GameModel.CurrentTiles--;
            bool layerDone = GameModel.CurrentTiles <= 0;
            // A finished layer jumps over any layer above that is already empty: finishing row 1
            // with layer 2 empty and layer 3 not gives 3.
            int completedRows = layerDone ? FirstUnfinishedLayer(row + 1) : row;

            // Saved with the target row before the view is coloured and before CurrentYHeight
            // moves.
            GameManager.instance.SaveBlockState(state, block, completedRows);
            block.SetColored(true);
            GameTileSelector.instance.BlockColored(block.BlockId);

            if (layerDone)
            {
                GameModel.CurrentYHeight = completedRows;
                GameModel.CurrentTiles = RemainingOnLayer(completedRows);
                // SavePlayerProgress is called only when a layer ends; single blocks go through
                // SaveBlockState.
                PlayerProgression.SavePlayerProgress();
            }

            // Runs after CurrentYHeight has moved, so finishing the top layer sets it to Height
            // and UpdateStars grants three stars.
            UpdateStars(block);

            if (!layerDone)
            {
                return;
            }
            bool allDone = completedRows >= GameModel.CurrentLevelData.Height;
            // Crossing from a base layer to layer 2 or above; if that also finishes the tile, both
            // events fire.
            if (row < BaseLayers && completedRows >= BaseLayers)
            {
                // The decoration level's toolbar comes with RebindGameTileSelector after the
                // celebration.
                GameTileSelector.instance.Clear();
                BaseLevelCompleted?.Invoke();
            }
            else if (!allDone)
            {
                // Otherwise the next layer's types are loaded into the toolbar.
                RebindGameTileSelector();
            }
            if (allDone)
            {
                GameTileSelector.instance.Clear();
                DecorationsCompleted?.Invoke();
            }
        }

        private void UpdateStars(TileBlockView block)
        {
            float progression = GameModel.CalculateStarProgression();
            GameUIManager.instance.UpdateTopPanelStarProgression(progression);

            // Three stars need every layer done; otherwise two stars from 2 × 0.3333 − 0.001 =
            // 0.6656 progression and one from 0.3323, so 0.665 gives one star.
            int stars = GameModel.CurrentYHeight >= GameModel.CurrentLevelData.Height ? 3
                : progression >= 2 * OneStarProgression - StarEpsilon ? 2
                : progression >= OneStarProgression - StarEpsilon ? 1
                : 0;
            int earned = GameModel.CurrentLevelState.EarnedStars;
            // Stars are never lowered here, and an unchanged count raises nothing.
            if (stars <= earned)
            {
                return;
            }
            // Passes only the gain: going from 1 earned star to 3 sends 2.
            StarsPrizeReached?.Invoke(stars - earned, block);
            GameModel.UpdateEarnedStarsAndHarvesting(stars);
        }

        private int FirstUnfinishedLayer(int from)
        {
            int y = from;
            // Returns from unchanged if it is already at or past Height.
            while (y < GameModel.CurrentLevelData.Height && GameModel.GetAllRemainingBlocksForHeightLevel(y) == 0)
            {
                y++;
            }
            return y;
        }

        private int RemainingOnLayer(int y)
        {
            return y < GameModel.CurrentLevelData.Height ? GameModel.GetAllRemainingBlocksForHeightLevel(y) : 0;
        }

        protected override void InternalInit()
        {
            // Every other member reads GameModel, so they rely on this having run.
            GameModel = new GameModel(PlayerProgression.GetPlayerProgress(), _worldsList);
            GameModel.OnMapDataIsLoaded += OnMapDataLoaded;
        }

        protected override void InternalOnDestroy()
        {
            if (BlockManager.instance != null)
            {
                // Unsubscribed only while a BlockManager instance remains.
                BlockManager.instance.BlockPointerDown -= OnBlockPointerDown;
            }
        }
    }
}
