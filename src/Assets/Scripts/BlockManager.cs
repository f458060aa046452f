using System;
using System.Collections.Generic;
using ColorGarden;
using Game.ElroTec.Scripts.Common;
using Game.ElroTec.Scripts.Data;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// The open tile: one TileBlockView per block, named "Block x,y,z", y being the layer. Taps and
    /// drags over a block are passed on as BlockPointerDown.
    /// </summary>
    public class BlockManager : MonoSingleton<BlockManager>
    {
        // Height of one layer in the isometric view.
        private const float LayerHeight = 148f;

        [SerializeField] private TileBlockView _blockViewPrefab;
        [SerializeField] private Transform _blocksParent;

        public event Action<DraggableObject> BlockPointerDown;

        private readonly List<TileBlockView> _blocks = new List<TileBlockView>();

        public void BuildTile(TileMapData data, TileState state)
        {
            Clear();
            for (int y = 0; y < data.Height; y++)
            {
                for (int x = 0; x < data.Width; x++)
                {
                    for (int z = 0; z < data.Depth; z++)
                    {
                        int id = data._blocks[x, y, z].Id;
                        if (id == 0)
                        {
                            continue;
                        }
                        var coord = new Vector3Int(x, y, z);
                        TileBlockView view = Instantiate(_blockViewPrefab, _blocksParent);
                        view.transform.localPosition = FloatingBlockScreen.instance.GetBlockPosition(x, z) + Vector3.up * (y * LayerHeight);
                        view.Bind(coord, id, state.ContainsBlock(coord));
                        view.Clicked += OnBlockPressed;
                        view.PointerDown += OnBlockPressed;
                        _blocks.Add(view);
                    }
                }
            }
        }

        public void Clear()
        {
            foreach (TileBlockView block in _blocks)
            {
                // Hidden at once: Destroy waits for the end of the frame and the names are reused.
                block.gameObject.SetActive(false);
                Destroy(block.gameObject);
            }
            _blocks.Clear();
        }

        private void OnBlockPressed(DraggableObject block)
        {
            BlockPointerDown?.Invoke(block);
        }

        protected override void InternalInit()
        {
        }

        protected override void InternalOnDestroy()
        {
        }
    }
}
