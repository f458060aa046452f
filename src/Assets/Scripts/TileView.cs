using ColorGarden;
using Game.ElroTec.Scripts.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    /// <summary>
    /// One tile on the world map, showing its thumbnail; a click opens it through TileManager.
    /// </summary>
    public class TileView : DraggableObject
    {
        [SerializeField] private Image _thumbnail;

        private string _mapId;

        public Vector2Int Placement { get; private set; }

        public void Bind(string mapId, Vector2Int placement)
        {
            _mapId = mapId;
            Placement = placement;
            name = $"Tile {placement.x},{placement.y}";
            Refresh();
        }

        public void Refresh()
        {
            _thumbnail.sprite = TileImageProvider.instance.GetTileImage(_mapId, Placement);
        }
    }
}
