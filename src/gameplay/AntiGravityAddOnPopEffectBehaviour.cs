/*
 * Pops a bubble-coloured sprite: after the given delay it grows from scale 1 to 1.5 in 0.1 s, then
 * shrinks to 0 in another 0.1 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class AntiGravityAddOnPopEffectBehaviour : MonoBehaviour
	{
		public BubbleColorSpriteCollectionMap appearanceConfig;
		
		public SpriteRenderer appearance;
		
		public Coroutine StartPopAnimation(BubbleColor color, float delay)
		{
			// The sprite is set right away, before the delay starts.
			appearance.sprite = appearanceConfig.GetCollection(color).sprites[0];

			return StartCoroutine(ExplosionAnimation(delay));
		}
		
		private IEnumerator ExplosionAnimation(float delay)
		{
			yield return new WaitForSeconds(delay);
			
			{
				const float duration = 0.1f;
				float t = 0f;
				while (t < duration)
				{
					t += Time.deltaTime;
					// Lerp clamps t/duration at 1, so the last frame lands exactly on 1.5 even
					// when t overshoots the duration.
					var scaledSize = Mathf.Lerp(1.0f, 1.5f, t/duration);
					appearance.transform.localScale = new Vector3(scaledSize, scaledSize, scaledSize);
					yield return null;
				}
			}

			{
				const float duration = 0.1f;
				float t = 0f;
				while (t < duration)
				{
					t += Time.deltaTime;
					var scaledSize = Mathf.Lerp(1.5f, 0f, t/duration);
					appearance.transform.localScale = new Vector3(scaledSize, scaledSize, scaledSize);
					yield return null;
				}
			}
			appearance.transform.localScale = Vector3.zero;
		}
	}
}
