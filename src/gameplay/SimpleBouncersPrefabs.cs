/*
 * Picks the prefab for a simple bouncer type and returns a new, unparented instance of it, which
 * SimpleBouncersEngine then parents and places.
 */
using System;
using UnityEngine;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class SimpleBouncersPrefabs : MonoBehaviour
	{
		public SimpleBouncerBehaviour rectBouncerPrefab;
		public SimpleBouncerBehaviour roundBouncerPrefab;
		public SimpleBouncerBehaviour squareBouncerPrefab;
		public SimpleBouncerBehaviour triangleBouncerPrefab;

		public SimpleBouncerBehaviour InstantiateBouncer(SimpleBouncerConfig.Type type)
		{
			SimpleBouncerBehaviour prefab = null;
			switch (type)
			{
				case SimpleBouncerConfig.Type.Rect:
				{
					prefab = rectBouncerPrefab;
					break;
				}
				case SimpleBouncerConfig.Type.Round:
				{
					prefab = roundBouncerPrefab;
					break;
				}
				case SimpleBouncerConfig.Type.Square:
				{
					prefab = squareBouncerPrefab;
					break;
				}
				case SimpleBouncerConfig.Type.Triangle:
				{
					prefab = triangleBouncerPrefab;
					break;
				}
			}

			// A type with no case, or a case whose prefab field is unassigned, leaves prefab null
			// and raises a UnityException naming the type.
			if (prefab == null)
			{
				throw new UnityException("Unsupported bouncer type " + type);
			}

			return Instantiate(prefab);
		}
	}
}
