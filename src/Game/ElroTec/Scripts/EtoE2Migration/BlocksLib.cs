/*
 * Builds a Unity asset's list of block definitions from a JSON text asset through editor
 * context-menu commands. Deserializing reads a string-keyed map of blocks, loads each block's
 * sprites from Resources under "Tiles/" using its listed file names, and fills a fresh list. A
 * second command then logs the Id of each block whose first sprite did not load.
 */
using System.Collections.Generic;
using UnityEngine;
using MideRel.Utils;
using System;

namespace Game.ElroTec.Scripts.EtoE2Migration
{
    [CreateAssetMenu]
    public class BlocksLib : ScriptableObject
    {

        [SerializeField]
        public List<BlockData> BlockList;
        public TextAsset FromJson;


        public BlocksLib()
        {

        }

        [ContextMenu("Find Nulls")]
        public void FindNull()
        {
            foreach (var block in BlockList)
            {
                // Only the first sprite is checked, so an unresolved later name goes unreported.
                if (block.BlockSprites == null || block.BlockSprites.Count == 0 || block.BlockSprites[0] == null)
                {
                    Debug.LogError(block.Id);
                }

            }
        }
        [ContextMenu("Deserialize")]
        public void DeserializeFromJson()
        {

            // Earlier entries are discarded; if parsing then throws, the list stays empty.
            BlockList = new List<BlockData>();

            var result = JsonUtil.Deserialize<FromJsonTransition>(FromJson.text);

            // The dictionary keys are dropped and only the values are kept.
            foreach (var entry in result._blocks)
            {

                //get block data
                BlockData block = entry.Value;

                //split file names
                block.BlockSprites = new List<Sprite>();

                // A name without a slash throws, and only the second path segment is kept.
                foreach (var fileName in block.ImageFileNamesJSON)
                {
                    //remove extension
                    string fileNameNoExtension = fileName.Split('.')[0];
                    //remove directories
                    string fileNameNoDir = fileNameNoExtension.Split('/')[1];
                    //trims start
                    string fileNameTrimmed = fileNameNoDir.TrimStart();

                    //tiles is the folder 
                    //"Assets/6.Programming/ArtAssets/Tiles/TilePineReg.png"
                    string spriteSheetDir = "Tiles/" + fileNameTrimmed;
                    // Example: "Tiles/ TilePineReg.png" loses its extension, keeps " TilePineReg",
                    // trims to "TilePineReg" and loads "Tiles/TilePineReg".
                    block.BlockSprites.Add(Resources.Load<Sprite>(spriteSheetDir));



                }


                BlockList.Add(block);

            }

           

        }


        /// <summary>
        /// JSON root shape: an object whose "_blocks" field maps string keys to block data.
        /// </summary>
        public class FromJsonTransition
        {
            public Dictionary<string, BlockData> _blocks;
        }
    }

    public class BlocksMetaJSON
    {        
            public Dictionary<int, BlockData> _blocks;              
    }
}
