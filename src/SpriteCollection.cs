/*
 * ScriptableObject asset, creatable from the asset menu, holding an ordered sprite list such as
 * animation frames.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio
{
	[CreateAssetMenu(fileName = "SpriteCollection", menuName = "Bubble Art/Sprite Collection")]
	[System.Serializable]
	public class SpriteCollection : ScriptableObject
	{
		public List<Sprite> sprites = new List<Sprite>();
	}
}
