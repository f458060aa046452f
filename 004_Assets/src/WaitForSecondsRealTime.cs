using UnityEngine;

/// <summary>
/// Waits the given seconds of unscaled time, so pausing or slowing Time.timeScale does not stretch it.
/// </summary>
public class WaitForSecondsRealTime : CustomYieldInstruction
{
    private readonly float _endTime;

    public WaitForSecondsRealTime(float seconds)
    {
        _endTime = Time.unscaledTime + seconds;
    }

    public override bool keepWaiting => Time.unscaledTime < _endTime;
}
