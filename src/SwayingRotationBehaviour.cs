/*
 * Rocks the object about its local Z axis by up to amplitude degrees, with a period of 2π ×
 * frequency seconds, shifted by phase.
 */
using Spine;
using UnityEngine;

public class SwayingRotationBehaviour : MonoBehaviour {
    public float phase;
    public float amplitude = 15;
    public float frequency = 1;

    protected void Update() {
        var value = amplitude * MathUtils.Sin(Time.time / frequency + phase);
        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, value));
    }
}
