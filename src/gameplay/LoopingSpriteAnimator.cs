using System.Collections;
using UnityEngine;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Loops through sprites while enabled, cross-fading each frame into the next: the first
	/// renderer shows the current frame, the second the next one fading in.
	/// </summary>
	public class LoopingSpriteAnimator : MonoBehaviour
	{
		public SpriteRenderer spriteRenderer1;
		public SpriteRenderer spriteRenderer2;
		public Sprite[] sprites = new Sprite[0];
		public float frameDuration = 0.05f;

		private void OnEnable()
		{
			StartCoroutine(LoopRoutine());
		}

		private IEnumerator LoopRoutine()
		{
			float time = 0f;
			while (sprites.Length > 0 && frameDuration > 0f)
			{
				float frames = time / frameDuration;
				int index = (int) frames % sprites.Length;
				float blend = frames - Mathf.Floor(frames);

				spriteRenderer1.sprite = sprites[index];
				spriteRenderer1.color = Color.white;
				spriteRenderer2.sprite = sprites[(index + 1) % sprites.Length];
				spriteRenderer2.color = new Color(1f, 1f, 1f, blend);

				yield return null;
				time += Time.deltaTime;
			}
		}
	}
}
