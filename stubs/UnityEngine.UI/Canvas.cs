// Stand-in for Unity's UnityEngine.Canvas and CanvasGroup (UI module, namespace UnityEngine): values only.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [field: SerializeField] public float scaleFactor { get; set; } = 1f;
        [field: SerializeField] public int sortingOrder { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float _alpha = 1f;

        public float alpha
        {
            get => _alpha;
            set => _alpha = Mathf.Clamp01(value);
        }

        [field: SerializeField] public bool interactable { get; set; } = true;
        [field: SerializeField] public bool blocksRaycasts { get; set; } = true;
    }
}
