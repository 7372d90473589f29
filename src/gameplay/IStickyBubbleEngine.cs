/*
 * Contract for sticky bubbles: create one at grid coordinates, destroy, drop or make it fall
 * through, or spawn and shoot one at an angle from a start position. Signals report a snap between
 * two grid nodes and a sticky bubble falling.
 */
using Alsanor.Signals;
using UnityEngine;
using fenlevio.gameplay;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public interface IStickyBubbleEngine : IBaseEngine
	{
		void CreateStickyBubble (StickyBubbleData data, int gridX, int gridY);
		void DestroyStickyBubble (StickyBubbleData data);
		void DropStickyBubble (StickyBubbleData data);
		void MakeStickyBubbleFallThrough (StickyBubbleData data);
		void SpawnAndShootStickyBubble (StickyBubbleData data, float angle, Vector3 startPosition);
		Signal<GridNodeData, GridNodeData> OnSnapStickyBubbleSignal { get; }
		Signal<StickyBubbleData> OnStickyBubbleFallingSignal { get; }
	}
}
