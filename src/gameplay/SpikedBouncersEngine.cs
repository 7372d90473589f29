/*
 * Spawns, removes and queries spiked bouncer objects. Each new behaviour is attached to its data,
 * and its three collision signals are relayed through the engine's own signals, so listeners
 * subscribe once rather than to every bouncer. State changes go through the behaviour found from
 * the data. Removal detaches the data, plays the remove animation and then deactivates the object.
 */
using System.Collections;
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay {
	public class SpikedBouncersEngine : BaseHexGridEngine, ISpikedBouncersEngine {
		public SpikedBouncerBehaviour prefab;
		public Signal<SpikedBouncerData> SpikedBouncerBouncedCollisionSignal { get; private set; }
		public Signal<GridNodeData, SpikedBouncerData> SpikedBouncerSpikedCollisionSignal { get; private set; }
        public Signal<LiftingBalloonData> SpikedBouncerBalloonCollisionSignal { get; private set; }

		public SpikedBouncersEngine() {
			SpikedBouncerBouncedCollisionSignal = new Signal<SpikedBouncerData>();
			SpikedBouncerSpikedCollisionSignal = new Signal<GridNodeData, SpikedBouncerData>();
            SpikedBouncerBalloonCollisionSignal = new Signal<LiftingBalloonData>();
		}

		public void CreateSpikedBouncer(SpikedBouncerData data, Vector2 position) {
			SpikedBouncerBehaviour behaviour = GameObjectHelper.Instantiate(prefab, transform, true);
			AttachBehaviourToData(data, behaviour);
			behaviour.transform.localPosition = position;
            behaviour.SetupSize(data.size);
			behaviour.SetupState(data.state);
			behaviour.spikedBouncerBouncedCollisionSignal.AddListener(HandleSpikedBouncerBouncedCollision);
			behaviour.spikedBouncerSpikedCollisionSignal.AddListener(HandleSpikedBouncerSpikedCollision);
            behaviour.spikedBouncerBalloonCollisionSignal.AddListener(HandleSpikedBouncerBalloonCollision);
		}

		public void RemoveSpikedBouncer(SpikedBouncerData data) {
			StartCoroutine(RemoveSpikedBouncerRoutine(data));
		}

        /// <summary>
        /// On screen means the object's lowest point, its y minus its current collider radius, is
        /// at or below the screen top. Example: y 10, radius 0.5 and screen top 9.6 give 9.5 ≤ 9.6,
        /// so it counts as on screen.
        /// </summary>
        public bool IsObjectOnScreen(SpikedBouncerData data, float screenTopY) {
            SpikedBouncerBehaviour behaviour = GetBehaviourFromData<SpikedBouncerBehaviour>(data);
            float radius = behaviour.GetRadiusInState();
            float top = behaviour.transform.position.y - radius;
            return top <= screenTopY;
        }

		IEnumerator RemoveSpikedBouncerRoutine(SpikedBouncerData data) {
			// The data is detached before the animation starts; the returned behaviour is
			// deactivated only after the remove coroutine has finished.
			SpikedBouncerBehaviour behaviour = DetachDataBehaviour<SpikedBouncerData, SpikedBouncerBehaviour>(data);
			yield return behaviour.StartRemoveAnimation();
			behaviour.DeactivateGameObject();
		}

		/// <summary>
		/// Nothing here checks the current state; the controller calls this only after a bounce
		/// signal, which the behaviour raises only in bouncer state.
		/// </summary>
		public void BouncerCollision(SpikedBouncerData data) {
			SpikedBouncerBehaviour behaviour = GetBehaviourFromData<SpikedBouncerBehaviour>(data);
			behaviour.StartChangeToSpikeAnimation();
		}

		/// <summary>
		/// Each call counts as one attempt against the behaviour's cooldown counter.
		/// </summary>
		public void TryReturnToBouncer(SpikedBouncerData data) {
            SpikedBouncerBehaviour behaviour = GetBehaviourFromData<SpikedBouncerBehaviour>(data);
            behaviour.TryReturningToBouncerState();
		}

        #region Signal Handlers
        private void HandleSpikedBouncerBouncedCollision(SpikedBouncerData data) {
			SpikedBouncerBouncedCollisionSignal.Dispatch(data);
		}

		private void HandleSpikedBouncerSpikedCollision(GridNodeData gridNodeData, SpikedBouncerData spikedBouncerData) {
			SpikedBouncerSpikedCollisionSignal.Dispatch(gridNodeData, spikedBouncerData);
        }

        private void HandleSpikedBouncerBalloonCollision(LiftingBalloonData data) {
            SpikedBouncerBalloonCollisionSignal.Dispatch(data);
        }
        #endregion
    }
}
