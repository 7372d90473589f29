/*
 * Contract for the mini-cannon engine: create one at a position and rotation, load it, prepare it
 * to shoot or explode, explode it and remove it. The prepare and explode calls return Coroutines
 * to yield on. Two signals report collisions, and one of them also names the grid node that was
 * hit.
 */
using fenlevio.foundation;
using Alsanor.Signals;
using UnityEngine;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public interface IMiniCannonEngine : IBaseEngine
	{
		void CreateMiniCannon (MiniCannonData miniCannonData, Vector3 position, Quaternion rotation);
		void LoadMiniCannon (MiniCannonData miniCannonData);
		void StartRemoveMiniCannonRoutine (MiniCannonData miniCannonData);

		Coroutine PrepareShootMiniCannon (MiniCannonData miniCannonData);
		Coroutine PrepareExplosionMiniCannon (MiniCannonData miniCannonData);
		Coroutine ExplodeMiniCannon (MiniCannonData miniCannonData);
		Signal<MiniCannonData, GridNodeData> MiniCannonGridNodeCollisionSignal { get; }
		Signal<MiniCannonData> MiniCannonCollisionSignal { get; }
		Transform GetMiniCannonTransform (MiniCannonData miniCannonData);
	}
}
