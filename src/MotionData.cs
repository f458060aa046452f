/*
 * Holds inspector-tunable motion settings (delay, rotation, curves, duration, radius and scale)
 * and derives fresh randomized values from them on each call using UnityEngine.Random. The
 * ScriptableObject below wraps one instance so a preset can be saved and reused as an asset.
 */
using UnityEngine;

[System.Serializable]
public class MotionData
{
    [Range(0.0f, 1.0f)]
    public float RandomizeDuration;
    [Range(0.0f, 1.0f)]
    public float StartDelay;
    [Range(0.0f, 360.0f), Header("ROTATION")]
    public float StartAngleOffset;
    [Range(0.0f, 1440.0f)]
    public float RotationTargetAngle;
    [Range(0.0f, 1.0f)]
    public float RandomizeRotationTarget;

    [Header("CURVES")]
    public AnimationCurve CurveXOffset = AnimationCurve.Linear(0, 0, 1, 0);
    public AnimationCurve CurveProgressRemap = AnimationCurve.Linear(0, 0, 1, 1);
    public AnimationCurve CurveFallowDirection = AnimationCurve.Linear(0, 1, 1, 1);
    public AnimationCurve CurveRotationRemap = AnimationCurve.Linear(0, 0, 1, 1);

    [Header("DURATION"), Range(0.0f, 20f)]
    public float Duration = 3f;

    [Header("MOVE")]
    [Range(0.0f, 10.0f)]
    public float MaxMotionRadius = 1;
    [Range(0.0f, 1.0f)]
    public float RandomizeMotionRadius = 1f;

    [Header("SCALE")]
    [Range(0.0f, 10.0f)]
    public float ScaleStart = 3;
    [Range(0.0f, 3.0f)]
    public float ScaleEnd = 1;
    [Range(0.0f, 360.0f)]
    public float StartRandomAngle = 360;
    /// <summary>
    /// Result lies between MaxMotionRadius*(1-RandomizeMotionRadius) and MaxMotionRadius.
    /// </summary>
    public float RandomizedRightOffset() => MaxMotionRadius - Random.Range(0.0f, MaxMotionRadius * RandomizeMotionRadius);

    /// <summary>
    /// Randomisation only shortens the duration.
    /// </summary>
    public float RandomizedDuration() => Duration - Random.Range(0.0f, Duration * RandomizeDuration);

    /// <summary>
    /// Can exceed 360.
    /// </summary>
    public float RandomizedStartAngle() => Random.Range(0.0f, StartRandomAngle) + StartAngleOffset;

    /// <summary>
    /// Like the duration, randomisation only lowers the target. With 720 and 0.25, the result lies
    /// between 540 and 720.
    /// </summary>
    public float RandomizedDestinationAngle() => RotationTargetAngle - Random.Range(0.0f, RotationTargetAngle * RandomizeRotationTarget);


}

/// <summary>
/// Adds an "A to B" entry to the Create menu that makes a new asset named MotionPreset.
/// </summary>
[CreateAssetMenu(fileName = "MotionPreset", menuName = "A to B/Create Motion Preset", order = 1)]
public class MotionPresetScriptable : ScriptableObject
{
    public MotionData Data;
}
