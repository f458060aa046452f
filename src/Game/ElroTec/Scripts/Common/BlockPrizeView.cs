/*
 * Binds a block reward to a tile image and a count label. Setting Count stores the value and
 * rewrites the label at once, so the field and the text stay in step. The two colour properties
 * pass straight through to the image and the label.
 */
using Assets.Scripts.UI;
using Game.Scripts.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Game.ElroTec.Scripts.Common
{
    /// <summary>
    /// Shows one block reward tile with its count rendered as "X" followed by the number.
    /// </summary>
    public class BlockPrizeView : MonoBehaviour
    {
        [SerializeField]
        private Image _tileImage;

        [SerializeField]
        private TextAdapter _countText;

        private int _count;
        /// <summary>
        /// A count of 3 renders as "X3".
        /// </summary>
        private const string CountFormat = "X{0}";

        public int Count
        {
            get { return _count; }
            set
            {
                // The label is reformatted on every assignment, even when the value is unchanged.
                _count = value;
                _countText.text = string.Format(CountFormat, _count);
            }
        }

        public Color ImageColor
        {
            get { return _tileImage.color; }
            set { _tileImage.color = value; }
        }

        public Color CountColor
        {
            get { return _countText.color; }
            set { _countText.color = value; }
        }

        public void BindBlock(BlockModel blockModel)
        {
            // The label is switched on before the count is written, so a label that was inactive
            // becomes visible once a block is bound.
            _countText.gameObject.SetActive(true);
            Count = blockModel.Count;
        }
    }
}
