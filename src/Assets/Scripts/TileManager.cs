using System;
using System.Collections.Generic;
using Assets.Game.ElroTec.Scripts.Data;
using ColorGarden;
using Game.ElroTec.Scripts.Common;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// The world map: one TileView per tile of the loaded map, named "Tile x,z".
    /// </summary>
    public class TileManager : MonoSingleton<TileManager>
    {
        [SerializeField] private TileView _tileViewPrefab;
        [SerializeField] private Transform _tilesParent;

        public event Action LevelLoaded;
        public event Action<DraggableObject> TileClicked;

        private readonly List<TileView> _tiles = new List<TileView>();

        public void BuildWorld(MapData map)
        {
            ClearTiles();
            for (int x = 0; x < map._tiles.GetLength(0); x++)
            {
                for (int z = 0; z < map._tiles.GetLength(1); z++)
                {
                    TileView view = Instantiate(_tileViewPrefab, _tilesParent);
                    view.transform.localPosition = FloatingBlockScreen.instance.GetBlockPosition(x, z);
                    view.Bind(map.Name, new Vector2Int(x, z));
                    view.Clicked += OnTileClicked;
                    _tiles.Add(view);
                }
            }
        }

        /// <summary>
        /// Reloads every thumbnail; the image provider only redraws tiles whose state changed.
        /// </summary>
        public void RefreshTiles()
        {
            foreach (TileView tile in _tiles)
            {
                tile.Refresh();
            }
        }

        public void ShowWorld(bool show)
        {
            _tilesParent.gameObject.SetActive(show);
        }

        public void NotifyLevelLoaded()
        {
            LevelLoaded?.Invoke();
        }

        private void OnTileClicked(DraggableObject tile)
        {
            TileClicked?.Invoke(tile);
        }

        private void ClearTiles()
        {
            foreach (TileView tile in _tiles)
            {
                // Hidden at once: Destroy waits for the end of the frame and the names are reused.
                tile.gameObject.SetActive(false);
                Destroy(tile.gameObject);
            }
            _tiles.Clear();
        }

        protected override void InternalInit()
        {
        }

        protected override void InternalOnDestroy()
        {
        }
    }
}
