using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.ElroTec.Scripts.EtoE2Migration
{
    /// <summary>
    /// A block type of the library; ImageFileNamesJSON are "Folder/Name.png" paths of its sprites.
    /// </summary>
    [Serializable]
    public class BlockData
    {
        public int Id;
        public string Name;
        public List<Sprite> BlockSprites;
        public List<string> ImageFileNamesJSON;
    }
}
