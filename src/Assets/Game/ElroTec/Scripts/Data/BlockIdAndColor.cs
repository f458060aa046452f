using System;

namespace Assets.Game.ElroTec.Scripts.Data
{
    /// <summary>
    /// One cell of a tile; Id 0 is an empty cell.
    /// </summary>
    [Serializable]
    public class BlockIdAndColor
    {
        public int Id;
    }
}
