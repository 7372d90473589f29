/*
 * Creates, switches and destroys geyser behaviours for their data objects and drives their
 * physics. Every FixedUpdate calls ApplyForce on each geyser added by TurnOn, until TurnOff or
 * Destroy takes it out of the active list.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using fenlevio.foundation;
using Object = UnityEngine.Object;

namespace fenlevio.gameplay
{
	public class GeyserEngine : BaseHexGridEngine, IGeyserEngine
	{
		public GeyserBehaviour geyserPrefab;

		private readonly List<GeyserBehaviour> _activeGeysers = new List<GeyserBehaviour>();

		public void Create(GeyserData geyserData, Vector2 position, Quaternion rotation, float width)
		{
			GeyserBehaviour behaviour = Object.Instantiate(geyserPrefab, transform);

			// Data is attached before Configure because Configure reads data.length.
			BaseEngine.AttachBehaviourToData(geyserData, behaviour);

			behaviour.transform.localPosition = position;
			behaviour.transform.localRotation = rotation;
			behaviour.Configure(width);

			geyserData.PhysicsCullingInfo.Configure(behaviour, behaviour.bouncerCollider.bounds.min.y);
		}

		public void TurnOn(GeyserData geyserData)
		{
			var behaviour = BaseEngine.GetBehaviourFromData<GeyserBehaviour>(geyserData);

			behaviour.TurnOn();

			_activeGeysers.Add(behaviour);
		}

		public void TurnOff(GeyserData geyserData)
		{
			var behaviour = BaseEngine.GetBehaviourFromData<GeyserBehaviour>(geyserData);

			behaviour.TurnOff();

			_activeGeysers.Remove(behaviour);
		}

		public void Destroy(GeyserData geyserData)
		{
			StartCoroutine(DestroyRoutine(geyserData));
		}

		private IEnumerator DestroyRoutine(GeyserData geyserData)
		{
			// Detaches the behaviour first, then turns it off and drops it from the active list so
			// no more force is applied. The bouncer collider is disabled so nothing collides with
			// it while the pieces fall.
			GeyserBehaviour behaviour = BaseEngine.DetachDataBehaviour<GeyserData, GeyserBehaviour>(geyserData);
			behaviour.TurnOff();
			_activeGeysers.Remove(behaviour);
			behaviour.bouncerCollider.enabled = false;

			yield return behaviour.PlayDestroyAnimation();

			// The object is deactivated only after the destroy animation has played to the end.
			behaviour.DeactivateGameObject();
		}

		[UsedImplicitly]
		protected void FixedUpdate()
		{
			for (int i = 0; i < _activeGeysers.Count; i++)
			{
				GeyserBehaviour geyserBehaviour = _activeGeysers[i];
				geyserBehaviour.ApplyForce();
			}
		}
	}
}
