/*
 * Animates four sets of arrow sprites that slide and fade in a repeating loop. The arrows start
 * hidden. StartAnimation shows them and runs a per-frame coroutine. StopAnimation clears the flag,
 * and the coroutine then hides the arrows on its next frame. Every list uses the same time-based
 * pattern, with its arrows spaced evenly across one 1.5 s loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.gameplay
{
	public class BombRushButtonArrowsBehaviour: MonoBehaviour
	{
		public List<SpriteRenderer> rightArrows;
		public List<SpriteRenderer> leftArrows;
		public List<SpriteRenderer> topArrows;
		public List<SpriteRenderer> bottomArrows;

		public void StartAnimation()
		{
			_isAnimationRunning = true;
			StartCoroutine(AnimationRoutine());
		}

		public void StopAnimation()
		{
			_isAnimationRunning = false;
		}

		private void Awake() {
			DisableArrows();
		}

		private IEnumerator AnimationRoutine()
		{
			EnableArrows();
			while (_isAnimationRunning)
			{
				// The coroutine yields first, so arrows appear one frame before their first
				// position update.
				yield return null;
				UpdateArrows();
			}
			DisableArrows();
		}

		private void UpdateArrows()
		{
			UpdateArrowList(rightArrows);
			UpdateArrowList(leftArrows);
			UpdateArrowList(topArrows);
			UpdateArrowList(bottomArrows);
		}

		private static void UpdateArrowList(List<SpriteRenderer> arrows)
		{
			float time = Time.time;
			Color color = new Color(1, 1, 1, 1);
			for (int i = 0; i < arrows.Count; i++)
			{
				SpriteRenderer arrow = arrows[i];
				// Each arrow's phase is shifted by i/Count of the loop. For example, with 4
				// arrows, arrow 1 at time 0 gives (0 + 1.5*0.25) % 1.5 / 1.5 = 0.25.
				float offset = (float) i / arrows.Count;
				float cycle = (time + LOOP_LENGTH * offset) % LOOP_LENGTH / LOOP_LENGTH;
				if (cycle < 0.9f)
				{
					// The arrow fades in over the first 90% of the loop; at cycle 0.25 the alpha
					// is about 0.28.
					color.a = cycle / 0.9f;
				}
				else if (cycle > 0.05f)
				{
					color.a = (1 - cycle) / 0.05f;
				}
				else
				{
					color.a = 1f;
				}

				// The arrow slides along local x from 2.8 at cycle 0 toward 1.0 at cycle 1; cycle
				// 0.25 gives 2.35.
				Vector3 position = new Vector3(ARROW_END - cycle * ARROW_WIDTH, 0);
				arrow.transform.localPosition = position;
				arrow.color = color;
			}
		}

		private void EnableArrows()
		{
			EnableArrowsList(rightArrows);
			EnableArrowsList(leftArrows);
			EnableArrowsList(topArrows);
			EnableArrowsList(bottomArrows);
		}

		private void DisableArrows()
		{
			DisableArrowsList(rightArrows);
			DisableArrowsList(leftArrows);
			DisableArrowsList(topArrows);
			DisableArrowsList(bottomArrows);
		}

		private static void EnableArrowsList(List<SpriteRenderer> arrows)
		{
			foreach (SpriteRenderer arrow in arrows)
			{
				arrow.gameObject.SetActive(true);
			}
		}

		private static void DisableArrowsList(List<SpriteRenderer> arrows)
		{
			foreach (SpriteRenderer arrow in arrows)
			{
				arrow.gameObject.SetActive(false);
			}
		}
		
		private bool _isAnimationRunning;
		private const float ARROW_END = 2.8f;
		private const float ARROW_WIDTH = 1.8f;
		private const float LOOP_LENGTH = 1.5f;
	}
}
