/*
 * Per-sprite sway settings read by SwayingSpritesRenderer; it has no behaviour itself.
 */
using UnityEngine;


public class SwayingSprite : MonoBehaviour {
    public float phase;
    public Sprite sprite;
    public float amplitude = 15.0f;
    public float frequency = 1.0f;
}
