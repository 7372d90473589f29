/*
 * Asset that maps each bubble colour to a texture assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.Assertions;

namespace fenlevio.gameplay {
	[CreateAssetMenu]
	public class BubbleColorTextureMap : ScriptableObject {
		public Texture2D blackTexture;
		public Texture2D blueTexture;
		public Texture2D geenTexture;
		public Texture2D orangeTexture;
		public Texture2D pinkTexture;
		public Texture2D purpleTexture;
		public Texture2D redTexture;
		public Texture2D yellowTexture;
		
		public Texture2D GetTextureForColor(BubbleColor color) {
			switch (color) {
				case BubbleColor.Blue: {
					return blueTexture;
				}
				case BubbleColor.Green: {
					return geenTexture;
				}
				case BubbleColor.Orange: {
					return orangeTexture;
				}
				case BubbleColor.Pink: {
					return pinkTexture;
				}
				case BubbleColor.Purple: {
					return purpleTexture;
				}
				case BubbleColor.Red: {
					return redTexture;
				}
				case BubbleColor.Yellow: {
					return yellowTexture;
				}
				case BubbleColor.Black: {
					return blackTexture;
				}
				// A colour with no matching case, including a value outside the enum, logs an
				// error and returns the blue texture rather than null.
				default: {
					SBDebug.LogError("Unknown bubble color" + color);
					return blueTexture;
				}
			}
		}
	}
}
