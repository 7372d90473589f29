/*
 * Fires a reactive bouncer's pulse. It starts the animation and pushes every grid node within
 * twice the bouncer's radius away from the bouncer. On balloon levels it also pushes the objective
 * balloon.
 */
using System.Collections.Generic;
using fenlevio.gameplay.config;
using UnityEngine;

namespace fenlevio.gameplay {

	public class PulseWaveFromReactiveBouncerCommand : BaseNoAllocCommand {

		private const float PULSE_POWER = 85.0f;

		[Inject]
		public IGridNodeEngine _gridNodeEngine { private get; set; }

		[Inject]
		public ObjectivesModel _objectivesModel { private get; set; }

		[Inject]
		public IObjectiveBalloonEngine _objectiveBalloonEngine { private get; set; }

		[Inject]
		public IBouncersEngine _bouncersEngine { private get; set; }

		public void Execute(BouncerData reactiveBouncerData) {
			_bouncersEngine.StartReactiveBouncerPulseAnimation(reactiveBouncerData);

			var pulseCenter = _bouncersEngine.GetBouncerPosition(reactiveBouncerData);
			var pulseArea = new CircularAreaVO {
				center = pulseCenter,
				radius = _bouncersEngine.GetRadiusOfReactiveBouncer(reactiveBouncerData) * 2.0f
			};

			List<GridNodeData> nodesWithinPulseArea = _gridNodeEngine.FindGridNodesInArea(pulseArea, false);
			for (int i = 0; i < nodesWithinPulseArea.Count; i++) {
				GridNodeData gridNode = nodesWithinPulseArea[i];
				Vector3 gridNodePosition = _gridNodeEngine.GetGridNodePosition(gridNode);
				// Normalizing gives every node the same force of 85, whatever its distance. A node
				// exactly at the center gets a zero vector and no push.
				Vector2 forceDirection = (gridNodePosition - pulseCenter).normalized;
				_gridNodeEngine.ApplyForceToGridNode(nodesWithinPulseArea[i], forceDirection * PULSE_POWER);
			}

			if (_objectivesModel.objectiveType == ObjectiveType.Balloon) {
				Vector2 forceDirection = (_objectiveBalloonEngine.GetBalloonPosition() - pulseCenter).normalized;
				// The pulse area is passed along, so the balloon engine decides whether the
				// balloon is in range.
				_objectiveBalloonEngine.ApplyForceToObjectiveBalloonInArea(pulseArea, forceDirection * PULSE_POWER);
			}
		}
	}
}
