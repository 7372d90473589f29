/*
 * Contract for pixies: create one on a bubble, detach or destroy it, fly it between two points as
 * a Coroutine, and spawn glows over a set of grid nodes.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public interface IPixiesEngine : IBaseEngine
	{
		void CreatePixie (PixieData pixieData, BubbleData bubble);
		void DestroyPixie (PixieData pixieData);
		void DetachPixieFromBubble (PixieData pixieData);
		Coroutine FlyThroughTarget (PixieData pixieData, Vector2 startPos, Vector2 endPos);
		void SpawnPixieGlowsForBubbleGroup (HashSet<GridNodeData> gridNodes);
	}
}
