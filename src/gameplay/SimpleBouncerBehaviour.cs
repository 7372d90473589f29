/*
 * Scene component for a simple bouncer, exposing the sprite its removal animation fades.
 */
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class SimpleBouncerBehaviour : DataBehaviour<SimpleBouncerData>
	{
		public SpriteRenderer spriteRenderer;
	}
}
