/*
 * Each frame replaces localPosition with direction times a sine, swinging between -direction and
 * +direction about the parent's origin.
 */
using Spine;
using UnityEngine;

public class SwayingTranslationBehaviour : MonoBehaviour {
    public float phase;
    public float frequency = 1;
    public Vector3 direction = Vector3.up;

    protected void Update() {
        var value = direction * MathUtils.Sin(Time.time / frequency + phase);
        transform.localPosition = value;
    }
}
