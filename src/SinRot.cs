/*
 * Rocks the object about its local X axis between -maxAngle and +maxAngle degrees.
 */
using UnityEngine;

public class SinRot : MonoBehaviour
{
    public float Speed = 10f;
    public float maxAngle = 30f;

    private void Update()
    {
        // Overwrites all local angles, resetting Y and Z each frame. With a Speed of 10, one swing
        // cycle takes about 0.63 seconds.
        transform.localEulerAngles = Vector3.right * Mathf.Sin(Time.time * Speed) * maxAngle;
    }
}
