/*
 * Tuning asset for Panner's glide after a drag: duration in seconds, offset multiplier and lerp
 * speed.
 */
using UnityEngine;

namespace Game.Scripts.Data
{
    [CreateAssetMenu(fileName = "End Drag Event Config")]
    public class EndDragEventConfig : ScriptableObject
    {
        public float Duration = 2f;
        public int OffsetMultiplier = 20;
        public int Speed = 5;
    }
}
