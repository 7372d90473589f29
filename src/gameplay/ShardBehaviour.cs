/*
 * Scene object of a shard: a physics body plus a sprite that follows the shard's colour.
 */
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	/// <summary>
	/// The Unity behaviour for a shard
	/// </summary>
	public class ShardBehaviour : DataBehaviour<ShardData>
	{
		public Rigidbody2D rigidbodyHere;
		public SpriteRenderer spriteRenderer;
		public BubbleColorSpriteCollectionMap bubbleAppearanceConfig;

		/// <summary>
		/// Uses the first sprite in that colour's collection.
		/// </summary>
		public void SetColor(BubbleColor color) {
			spriteRenderer.sprite = bubbleAppearanceConfig.GetCollection(color).sprites[0];
		}
	}
}
