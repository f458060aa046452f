/*
 * Counts, per layer, how many blocks of each named kind a map uses, both for the whole map and for
 * each tile, and logs the result as JSON. Do reads the map from the assigned text asset. It builds
 * one three-entry BlocksInMap array for the map total and one such array per grid tile. It then
 * walks every tile's three-dimensional block grid, looks each block id up in the blocks library
 * and adds one to that name's count in both the map-wide and the per-tile dictionary for that
 * layer. It runs from the component's context menu.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.ElroTec.Scripts.Data;
using Game.ElroTec.Scripts.EtoE2Migration;
using MideRel.Utils;


namespace ColorGarden.JsonBuilder
{
    public class  JsonBlocksBuilder : MonoBehaviour
    {

        /// <summary>
        /// JSON text that is deserialized into MapData; it must be assigned before Do runs.
        /// </summary>
        public TextAsset    _mapToBuild;
        /// <summary>
        /// Turns block ids into names; blocks whose id has no match in this library are not
        /// counted.
        /// </summary>
        public BlocksLib _blocksLib;

        [ContextMenu("Build Json")]
        public void Do()
        {
            MapData mapData =JsonUtil.Deserialize<MapData>( _mapToBuild.text );
            
            var jsonOutput = new JsonOutput();

            // Map-wide totals: array index 0, 1 and 2 holds layers 1, 2 and 3, and the block
            // grid's second index picks the entry, so that dimension must not exceed three.
            jsonOutput.AllBlocksForMap1 = new BlocksInMap[]
            {
                new BlocksInMap() { Layer = 1 },
                new BlocksInMap() { Layer = 2 },
                new BlocksInMap() { Layer = 3 }
            };

            jsonOutput.AllLevelsBlocks = new List<BlocksInMap[]>();
            // One slot per tile, e.g. a 4 by 5 tile grid gives 20 per-tile arrays.
            int count = mapData._tiles.GetLength(0) * mapData._tiles.GetLength(1);

            for (int i = 0; i < count; i++)
            {
                jsonOutput.AllLevelsBlocks.Add( new BlocksInMap[]
                {
                    new BlocksInMap() { Layer = 1 },
                    new BlocksInMap() { Layer = 2 },
                    new BlocksInMap() { Layer = 3 }
                });
            }

            Debug.Log(jsonOutput.AllLevelsBlocks.Count);
            for (int x = 0; x < mapData._tiles.GetLength(0); x++)
            {
                for( int y = 0; y < mapData._tiles.GetLength(1 ); y++)
                {
                    // Flattened row-major index; it matches the slots only if Depth equals the
                    // grid's second dimension.
                    int index = x * mapData.Depth + y;
                    Debug.Log(index);
                    // Each visited slot gets fresh, empty dictionaries before its tile is counted.
                    jsonOutput.AllLevelsBlocks[index] = new BlocksInMap[]
                    {
                        new BlocksInMap() { Layer = 1 },
                        new BlocksInMap() { Layer = 2 },
                        new BlocksInMap() { Layer = 3 }
                    };
                        
                    BlocksInMap[] blocksInMap = jsonOutput.AllLevelsBlocks[index];
                    
                    Game.ElroTec.Scripts.Data.TileMapData tileData = mapData._tiles[x, y];
                        
                    for (int l = 0; l < tileData._blocks.GetLength(0); l++)
                    {
                        for (int layer = 0; layer < tileData._blocks.GetLength(1); layer++)
                        {
                            for (int z = 0; z < tileData._blocks.GetLength(2); z++)
                            {
                                BlockIdAndColor blockData = tileData._blocks[l, layer, z];
                                
                                int blockId = blockData.Id;

                                // Linear search of the whole library for every block in every
                                // tile.
                                BlockData block = _blocksLib.BlockList.FirstOrDefault( b => b.Id == blockId );

                                if( block != null )
                                {
                                    var mapDic = jsonOutput.AllBlocksForMap1[layer].Blocks;
                                    var blockDic = blocksInMap[layer].Blocks;
                                    
                                    // Example: two blocks with the same library name at layer
                                    // index 0 of one tile leave that name at 2 in both this tile's
                                    // slot 0 and map total 0; one more in another tile raises only
                                    // the map total, to 3.
                                    if( !mapDic.ContainsKey(block.Name) )
                                    {
                                        mapDic.Add( block.Name, 0 );        
                                    }

                                    mapDic[block.Name]++;
                                    
                                    if( !blockDic.ContainsKey(block.Name) )
                                    {
                                        blockDic.Add( block.Name, 0 );        
                                    }
                                    blockDic[block.Name]++;
                                }
                            }
                        }
                    }
                }
            }
            
            // Serializes both the map totals and the per-tile list; the text is only logged.
            string finalJson = JsonUtil.Serialize( jsonOutput );
            
            Debug.Log(finalJson);

        }
    }

    public class JsonOutput
    {
        public BlocksInMap[] AllBlocksForMap1;
        public List<BlocksInMap[]> AllLevelsBlocks;
    }
    
    public class BlocksInMap
    {
        public int Layer = 0;
        public Dictionary<string, int> Blocks = new Dictionary<string, int>();
    }
}
