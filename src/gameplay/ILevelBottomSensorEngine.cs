using Alsanor.Signals;
using fenlevio.foundation;
using UnityEngine;

namespace fenlevio.gameplay
{
	public interface ILevelBottomSensorEngine : IBaseEngine
	{
		Signal<SpikesData> SpikesTriggerSignal { get; }
		Signal<SimpleBouncerData> SimpleBouncerTriggerSignal { get; }
		Signal<SlidingBouncerData> SlidingBouncerTriggerSignal { get; }
		Signal<StringBouncerData> StringBouncerTriggerSignal { get; }
		Signal<StringBouncerConnectionData> StringBouncerConnectionTriggerSignal { get; }
		Signal<GridNodeData> GridNodeTriggerSignal { get; }
		Signal<BubbleData> BubbleCollectionTriggerSignal { get; }
		Signal<ShardData> ShardCollectionTriggerSignal { get; }
		Signal<FireObjectiveFlammableData> FlammableTriggerSignal { get; }
		Signal<FireObjectiveDelimiterData> DelimiterTriggerSignal { get; }
		Signal<ObjectiveBalloonData> ObjectiveBalloonTriggerSignal { get; }
		Signal<IronMagnetData> IronMagnetTriggerSignal { get; }
		Signal<ReactiveBouncerData> ReactiveBouncerTriggerSignal { get; }
		Signal<BreakableBouncerData> BreakableBouncerTriggerSignal { get; }
		Signal<MiniCannonData> MiniCannonTriggerSignal { get; }
		Signal<GeyserData> GeyserTriggerSignal { get; }
		Signal<BouncerData> BouncerTriggerSignal { get; }
		Signal<SpikedBouncerData> SpikedBouncerTriggerSignal { get; }
		Signal<MineCartWaypointData> MineCartWaypointTriggerSignal { get; }

		Transform GetTransform();

#if UNITY_EDITOR
		void UpdateLevelEditorSensorColliderSize (Transform cameraTransform, ScreenResolution screenResolution);
#endif

		void SetBubbleCollectionSensorActive (bool active);
	}
}
