using Assets._3rd_Party.MideRel.UI;
using Assets.Scripts.Utils.ObjectPool;
using UnityEngine;

/// <summary>
/// Responsible for creating and managing floating text that appears to the player, for damage indicators and such
/// </summary>
public class TextParticleSystem : MonoBehaviour
{
    [SerializeField] private TextParticle _textPrefab;
    private ObjectPool<TextParticle> _textPool; 

    private void Start()
    {
        // Built in Start, so Emit called before Start has run finds no pool.
        _textPool = ObjectPool<TextParticle>.GetOrCreatePool(_textPrefab, 0, 0, true);
    }

    public void Emit(Vector3 position, string text, Vector3 velocity,
        float lifetime, bool billboard = true) {
        var textParticle = _textPool.Get();
        // The coroutine runs on this component, so deactivating its GameObject stops the tween
        // before Recycle is reached.
        StartCoroutine(textParticle.Emit(text, position, velocity, lifetime, billboard));
    }
}
