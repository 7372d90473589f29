/*
 * Contract for wind zones: create one at a position with a Y scale, take the level bottom
 * transform, react to a zone entering the screen, hook into gameplay camera updates and signal
 * when a zone is destroyed.
 */
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public interface IWindZoneEngine
	{
		void Create (WindZoneData windZoneData, Vector2 position, float yScale);
		void SetLevelBottomTransform (Transform levelBottomTransform);
		void OnWindZoneEnteredScreen (WindZoneData windZoneData);
		void RegisterToGameplayCameraUpdate (IGameplayCameraEngine gameplayCameraEngine);
		Signal<WindZoneData> OnWindZoneDestroyedSignal { get; }
	}
}
