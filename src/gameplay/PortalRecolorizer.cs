/*
 * Drives a portal's look from bubble colors. SetSize scales the twirl and berry emitter shapes,
 * Recolor tints the twirl, sparks and ring, and SetBerryTexture picks the berry texture. TurnOff
 * stops all three emitters and fades the ring over fadeDuration along the fade curve, returning
 * the coroutine so callers can wait on it. The fade writes to the material cached in Start.
 */
using UnityEngine;
using System.Collections;

namespace fenlevio.gameplay
{
	public class PortalRecolorizer : MonoBehaviour
	{
		public Texture2D[] bubbles;
		public Color[] colors;
		public ParticleSystem twirl;
		public ParticleSystem berry;
		public MeshRenderer ring;
		Material ringMaterial;
		public ParticleSystem sparks;
		public AnimationCurve fade = AnimationCurve.Linear(0f, 1f, 1f, 0f);
		public float fadeDuration = 1f;
		float fadeStart;

		void Start()
		{
			ringMaterial = ring.GetComponent<MeshRenderer>().sharedMaterial;
		}

		public void SetSize(float size)
		{
			ParticleSystem.MainModule twirlMainModule = twirl.main;
			// Twirl particles start at three times the size (0.5 gives 1.5), and both emitter
			// shapes use the size as their radius.
			twirlMainModule.startSize = size*3f;

			ParticleSystem.ShapeModule twirlShapeModule = twirl.shape;
			twirlShapeModule.radius = size;

			ParticleSystem.ShapeModule berryShapeModule = berry.shape;
			berryShapeModule.radius = size;
		}

		public void Recolor(BubbleColor bbColor)
		{
			// Maps the color to a slot in colors, and any unlisted color falls back to slot 0.
			// Black needs the array to hold at least eight entries.
			int colorIndex = 0;
			switch (bbColor)
			{
				case BubbleColor.Red:
					colorIndex = 0;
					break;
				case BubbleColor.Blue:
					colorIndex = 1;
					break;
				case BubbleColor.Pink:
					colorIndex = 2;
					break;
				case BubbleColor.Purple:
					colorIndex = 3;
					break;
				case BubbleColor.Yellow:
					colorIndex = 4;
					break;
				case BubbleColor.Green:
					colorIndex = 5;
					break;
				case BubbleColor.Orange:
					colorIndex = 6;
					break;
				case BubbleColor.Black:
					colorIndex = 7;
					break;
				default:
					colorIndex = 0;
					break;
			}

			// Twirl and sparks take the bubble color itself, while the ring takes the inspector
			// color for that slot.
			twirl.GetComponent<ParticleSystemRenderer>().material.SetColor("_TintColor", bbColor.ToColor());
			ring.material.SetColor("_Color", colors[colorIndex]);


			ParticleSystem.MainModule sparksMainModule = sparks.main;
			sparksMainModule.startColor = bbColor.ToColor();
		}

		public void SetBerryTexture(BubbleColor bbColor)
		{
			// Same mapping as Recolor, indexing the bubbles texture array instead.
			int bubbleIndex = 0;
			switch (bbColor)
			{
				case BubbleColor.Red:
					bubbleIndex = 0;
					break;
				case BubbleColor.Blue:
					bubbleIndex = 1;
					break;
				case BubbleColor.Pink:
					bubbleIndex = 2;
					break;
				case BubbleColor.Purple:
					bubbleIndex = 3;
					break;
				case BubbleColor.Yellow:
					bubbleIndex = 4;
					break;
				case BubbleColor.Green:
					bubbleIndex = 5;
					break;
				case BubbleColor.Orange:
					bubbleIndex = 6;
					break;
				case BubbleColor.Black:
					bubbleIndex = 7;
					break;
				default:
					bubbleIndex = 0;
					break;
			}

			berry.GetComponent<ParticleSystemRenderer>().material.SetTexture("_MainTex", bubbles[bubbleIndex]);
		}

		public Coroutine TurnOff()
		{
			ParticleSystem.EmissionModule twirlEmissionModule = twirl.emission;
			// Only emission stops, so particles already alive finish their lifetime.
			twirlEmissionModule.enabled = false;

			ParticleSystem.EmissionModule berryEmissionModule = berry.emission;
			berryEmissionModule.enabled = false;

			ParticleSystem.EmissionModule sparksEmissionModule = sparks.emission;
			sparksEmissionModule.enabled = false;

			return StartCoroutine(FadeOut());
		}

		IEnumerator FadeOut()
		{
			fadeStart = Time.time;

			while (true)
			{
				// Example: with fadeDuration 1 and the default curve, progress is 0.25 after 0.25
				// s and opacity 0.75. A zero duration makes progress NaN or infinite, neither of
				// which is below 1, so the loop ends at once.
				float progress = (Time.time - fadeStart) / fadeDuration;
				if (progress < 1f)
				{
					ringMaterial.SetFloat("_Opacity", fade.Evaluate(progress));
					yield return null;
				}
				else
				{
					break;
				}
			}
		}
	}
}
