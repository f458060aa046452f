/*
 * A draggable block of the open tile that keeps its grid coordinate and block type and shows
 * whether it is coloured by tinting its image white when coloured and grey when not.
 */
using Game.ElroTec.Scripts.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    /// <summary>
    /// One block of the open tile.
    /// </summary>
    public class TileBlockView : DraggableObject
    {
        [SerializeField] private Image _image;

        public Vector3Int Coord { get; private set; }
        public int BlockId { get; private set; }
        public bool IsColored { get; private set; }

        public void Bind(Vector3Int coord, int blockId, bool colored)
        {
            Coord = coord;
            BlockId = blockId;
            // Names the object after its coordinate; for example, coord (2,0,5) gives "Block
            // 2,0,5".
            name = $"Block {coord.x},{coord.y},{coord.z}";
            SetColored(colored);
        }

        public void SetColored(bool colored)
        {
            IsColored = colored;
            _image.color = colored ? Color.white : Color.gray;
        }
    }
}
