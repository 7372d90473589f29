/*
 * Picks the prefab for a sliding bouncer type and returns a new, unparented instance, which
 * SlidingBouncersEngine then parents and configures.
 */
using System;
using UnityEngine;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class SlidingBouncersPrefabs : MonoBehaviour
	{
		public SlidingBouncerBehaviour slidingRectBouncerPrefab;
		public SlidingBouncerBehaviour slidingRoundBouncerPrefab;
		public SlidingBouncerBehaviour slidingSquareBouncerPrefab;
		public SlidingBouncerBehaviour slidingTriangleBouncerPrefab;

		public SlidingBouncerBehaviour InstantiateBouncer(SlidingBouncerConfig.Type type)
		{
			SlidingBouncerBehaviour prefab = null;
			switch (type)
			{
				case SlidingBouncerConfig.Type.Rect:
				{
					prefab = slidingRectBouncerPrefab;
					break;
				}
				case SlidingBouncerConfig.Type.Round:
				{
					prefab = slidingRoundBouncerPrefab;
					break;
				}
				case SlidingBouncerConfig.Type.Square:
				{
					prefab = slidingSquareBouncerPrefab;
					break;
				}
				case SlidingBouncerConfig.Type.Triangle:
				{
					prefab = slidingTriangleBouncerPrefab;
					break;
				}
			}

			// An unhandled type or an unassigned prefab field leaves prefab null, which raises a
			// UnityException naming the type rather than instantiating nothing.
			if (prefab == null)
			{
				throw new UnityException("Unsupported bouncer type " + type);
			}

			return Instantiate(prefab);
		}
	}
}
