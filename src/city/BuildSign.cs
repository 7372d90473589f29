/*
 * Exposes one sprite renderer for other code to assign to; no logic.
 */
using UnityEngine;

namespace fenlevio.city {
public class BuildSign : MonoBehaviour
{
	public SpriteRenderer spriteRenderer;
}
}
