using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Places the normal hinges on their bubbles or bouncers and removes them again; it also plays
	/// the hinge thrown from a pigeon house and the hinge falling off.
	/// </summary>
	public class HingesEngine : BaseEngine, IHingesEngine
	{
		public HingeBehaviour hingePrefab;
		public HingeBehaviour goldenHingePrefab;

		public OverlayEffectsPool throwHingePool;
		public OverlayEffectsPool droppingHingePool;

		public void Create(HingeData hinge)
		{
			HingeBehaviour hingeBehaviour = Instantiate(!hinge.isGolden ? hingePrefab : goldenHingePrefab, transform);
			SlidingHingeEngine.ConnectHinge(hinge, hingeBehaviour);
		}

		/// <summary>
		/// The hinge lets go of its body and falls off the screen.
		/// </summary>
		public void Destroy(HingeData hinge)
		{
			BaseHingeBehaviour behaviour = GetBehaviourFromData<BaseHingeBehaviour>(hinge);
			behaviour.Disconnect();
			Vector2 position = behaviour.transform.position;
			DetachDataBehaviour<HingeData, BaseHingeBehaviour>(hinge).DeactivateGameObject();
			PlayDropHinge(position);
		}

		public Vector2 GetHingePosition(HingeData hingeData)
		{
			BaseHingeBehaviour behaviour = GetBehaviourFromData<BaseHingeBehaviour>(hingeData);
			return behaviour.transform.position;
		}

		/// <summary>
		/// A hinge flies from origin to the target bubble; the caller builds the real hinge once
		/// the flight is over.
		/// </summary>
		public Coroutine StartThrowHinge(Vector2 origin, BubbleData target)
		{
			var throwHinge = (ThrowHingeEffectBehaviour) throwHingePool.Spawn(transform);
			throwHinge.transform.position = origin;
			BubbleBehaviour targetBehaviour = GetBehaviourFromData<BubbleBehaviour>(target);
			return StartCoroutine(throwHinge.ShowEffect(targetBehaviour));
		}

		public Coroutine StartDropHinge(HingeData hingeData)
		{
			return PlayDropHinge(GetHingePosition(hingeData));
		}

		private Coroutine PlayDropHinge(Vector2 position)
		{
			var hingeEffect = (DroppingHingeEffectBehaviour) droppingHingePool.Spawn(transform);
			hingeEffect.transform.position = position;
			return StartCoroutine(hingeEffect.ShowEffect());
		}
	}
}
