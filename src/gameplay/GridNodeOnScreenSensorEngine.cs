/*
 * Turns 2D trigger enter and exit events from a collider reporter into signals that a grid node
 * entered or left the screen.
 */
using UnityEngine;
using fenlevio.foundation;
using Alsanor.Signals;

namespace fenlevio.gameplay {

	public class GridNodeOnScreenSensorEngine : BaseEngine, IGridNodeOnScreenSensorEngine {

		public Signal<GridNodeData> GridNodeEnteredScreenSignal { get; private set; }
		public Signal<GridNodeData> GridNodeLeftScreenSignal { get; private set; }

		public ColliderEventsReporter colliderEventsReporter;

		public GridNodeOnScreenSensorEngine() {
			GridNodeEnteredScreenSignal = new Signal<GridNodeData>();
			GridNodeLeftScreenSignal = new Signal<GridNodeData>();
		}

		/// <summary>
		/// Subscribing here and unsubscribing in OnDisable keeps one listener pair per handler,
		/// even across repeated enable cycles.
		/// </summary>
		private void OnEnable() {
			colliderEventsReporter.triggerEnterSignal.AddListener(HandleTriggerEnter);
			colliderEventsReporter.triggerExitSignal.AddListener(HandleTriggerExit);
		}

		private void OnDisable() {
			colliderEventsReporter.triggerEnterSignal.RemoveListener(HandleTriggerEnter);
			colliderEventsReporter.triggerExitSignal.RemoveListener(HandleTriggerExit);
		}

		private void HandleTriggerEnter(Collider2D otherCollider) {
			// Colliders with a grid-connectable tag are expected to carry a GridNodeBehaviour; all
			// other colliders are ignored.
			if (TagsHelper.IsConnectableToGrid(otherCollider.tag)) {
				GridNodeEnteredScreenSignal.Dispatch(otherCollider.GetComponent<GridNodeBehaviour>().data);
			}
		}

		private void HandleTriggerExit(Collider2D otherCollider) {
			if (TagsHelper.IsConnectableToGrid(otherCollider.tag)) {
				GridNodeLeftScreenSignal.Dispatch(otherCollider.GetComponent<GridNodeBehaviour>().data);
			}
		}
	}
}
