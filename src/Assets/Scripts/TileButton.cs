using System;
using Game.ElroTec.Scripts.Common;
using Game.Scripts.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    /// <summary>
    /// One block type of the toolbar with the count of its blocks left; hidden once none are left.
    /// </summary>
    public class TileButton : MonoBehaviour
    {
        [SerializeField] private Button _button;
        [SerializeField] private BlockPrizeView _prizeView;

        public event Action<TileButton> Clicked;

        public int BlockId { get; private set; }
        public int Count { get; private set; }
        public bool IsSelected { get; private set; }
        public bool IsCompleted => Count <= 0;

        private void Awake()
        {
            _button.onClick.AddListener(Press);
        }

        public void Bind(int blockId, int count)
        {
            BlockId = blockId;
            name = "Block button " + blockId;
            SetCount(count);
        }

        public void SetCount(int count)
        {
            Count = count;
            _prizeView.BindBlock(new BlockModel { Type = BlockId, Count = count });
            gameObject.SetActive(count > 0);
        }

        public void SetSelected(bool selected)
        {
            IsSelected = selected;
            _prizeView.ImageColor = selected ? Color.white : Color.gray;
        }

        /// <summary>
        /// Selects this block type, as a click on the button does.
        /// </summary>
        public void Press()
        {
            GameTileSelector.instance.Select(this);
            Clicked?.Invoke(this);
        }
    }
}
