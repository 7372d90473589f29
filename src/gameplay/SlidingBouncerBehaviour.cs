/*
 * Scene component for a sliding bouncer, holding its sprite and 2D rigidbody and switching the
 * body between three physics modes.
 */
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class SlidingBouncerBehaviour : DataBehaviour<SlidingBouncerData>, ICullableBehaviour
	{
		public SpriteRenderer spriteRenderer;
		public Rigidbody2D rigidbody2DHere;


		/// <summary>
		/// Takes the body out of physics entirely: no collisions, static and asleep.
		/// </summary>
		public void SetNotSimulated()
		{
			rigidbody2DHere.simulated = false;
			rigidbody2DHere.bodyType = RigidbodyType2D.Static;
			rigidbody2DHere.Sleep();
		}

		/// <summary>
		/// Keeps collisions but holds the body in place as static.
		/// </summary>
		public void SetStaticSimulated()
		{
			rigidbody2DHere.simulated = true;
			rigidbody2DHere.bodyType = RigidbodyType2D.Static;
			rigidbody2DHere.Sleep();
		}

		public void SetFullSimulated()
		{
			rigidbody2DHere.simulated = true;
			rigidbody2DHere.bodyType = RigidbodyType2D.Dynamic;
			rigidbody2DHere.WakeUp();
		}
	}
}
