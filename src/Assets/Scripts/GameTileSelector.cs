using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// The toolbar: one TileButton per block type left on the current layer, named
    /// "Block button id". The pressed one is the type that painting colours.
    /// </summary>
    public class GameTileSelector : MonoSingleton<GameTileSelector>
    {
        [SerializeField] private TileButton _buttonPrefab;
        [SerializeField] private Transform _buttonsParent;

        private readonly List<TileButton> _buttons = new List<TileButton>();

        /// <summary>
        /// The selected block type; 0 when none is.
        /// </summary>
        public int SelectedId { get; private set; }

        /// <summary>
        /// Shows the given block types with their remaining counts; the selection is kept if its
        /// type is still there.
        /// </summary>
        public void Bind(IDictionary<int, int> remainingById)
        {
            int selected = SelectedId;
            Clear();
            foreach (KeyValuePair<int, int> entry in remainingById)
            {
                TileButton button = Instantiate(_buttonPrefab, _buttonsParent);
                button.Bind(entry.Key, entry.Value);
                button.SetSelected(entry.Key == selected);
                _buttons.Add(button);
            }
            SelectedId = remainingById.ContainsKey(selected) ? selected : 0;
        }

        public void Clear()
        {
            foreach (TileButton button in _buttons)
            {
                // Hidden at once: Destroy waits for the end of the frame and the names are reused.
                button.gameObject.SetActive(false);
                Destroy(button.gameObject);
            }
            _buttons.Clear();
            SelectedId = 0;
        }

        public List<TileButton> GetTileButtons()
        {
            return _buttons;
        }

        public void PressBlockWithId(int id)
        {
            TileButton button = _buttons.Find(b => b.BlockId == id);
            if (button != null)
            {
                button.Press();
            }
        }

        public void Select(TileButton selected)
        {
            SelectedId = selected.BlockId;
            foreach (TileButton button in _buttons)
            {
                button.SetSelected(button == selected);
            }
        }

        public void BlockColored(int id)
        {
            TileButton button = _buttons.Find(b => b.BlockId == id);
            if (button != null)
            {
                button.SetCount(button.Count - 1);
            }
        }

        protected override void InternalInit()
        {
        }

        protected override void InternalOnDestroy()
        {
        }
    }
}
