/*
 * Controls one aiming-line dot: a colored sprite and a glow sprite whose alpha is set on its own
 * and whose object is toggled for fire; setters skip unchanged values.
 */
using UnityEngine;

namespace fenlevio.gameplay {
	public class AimingLineDotBehaviour : MonoBehaviour {
		public SpriteRenderer dot = null;
		public SpriteRenderer glow = null;

		public void SetColor(Color color) {
			if (dot.color != color) {
				dot.color = color;
			}
		}

		public void SetGlowAlpha(float glowAlpha) {
			Color glowColor = glow.color;
			glowColor.a = glowAlpha;
			if (glow.color != glowColor) {
				glow.color = glowColor;
			}
		}

		public void SetOnFire(bool isOnFire) {
			glow.gameObject.SetActive(isOnFire);
		}
	}
}
