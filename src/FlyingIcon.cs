/*
 * Unity component whose only content is a public SpriteRenderer field, assignable in the
 * Inspector.
 */
using UnityEngine;

public class FlyingIcon : MonoBehaviour
{
    public SpriteRenderer image;
}
