using Alsanor.Signals;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace fenlevio.foundation
{
	/// <summary>
	/// Plays a Spine character by animation sets: switching to a set plays the old set's exit,
	/// then the new set's enter once, then loops its idle. A one-shot animation can interrupt the
	/// set; the set's idle resumes after it. Animation events of the skeleton are passed on as
	/// characterAnimationEventSignal.
	/// </summary>
	public class SpineCharacterWrapper : MonoBehaviour
	{
		private const int TRACK = 0;

		public SkeletonAnimation skeletonAnimation;

		public readonly Signal<Spine.Event> characterAnimationEventSignal = new Signal<Spine.Event>();

		private Spine.AnimationState _listenedState;
		private TrackEntry _interruptEntry;

		public SpineCharacterAnimationSet CurrentAnimationSet { get; private set; }

		private void Start()
		{
			GetAnimationState();
		}

		public void SwitchToAnimationSet(SpineCharacterAnimationSet animationSet, bool skipExitAnimation = false)
		{
			Spine.AnimationState state = GetAnimationState();
			SpineCharacterAnimationSet previousSet = CurrentAnimationSet;
			CurrentAnimationSet = animationSet;
			_interruptEntry = null;
			if (state == null)
			{
				return;
			}

			bool isTrackSet = false;
			if (!skipExitAnimation && previousSet != null && !string.IsNullOrEmpty(previousSet.ExitAnimation))
			{
				state.SetAnimation(TRACK, previousSet.ExitAnimation, false);
				isTrackSet = true;
			}
			if (animationSet == null)
			{
				return;
			}
			if (!string.IsNullOrEmpty(animationSet.EnterAnimation))
			{
				PlayOrQueue(state, animationSet.EnterAnimation, false, ref isTrackSet);
			}
			if (!string.IsNullOrEmpty(animationSet.IdleAnimation))
			{
				PlayOrQueue(state, animationSet.IdleAnimation, true, ref isTrackSet);
			}
		}

		/// <summary>
		/// Plays the animation once now, then goes back to the current set's idle.
		/// </summary>
		public void InterruptWithOneShotAnimation(string animationName)
		{
			Spine.AnimationState state = GetAnimationState();
			if (state == null)
			{
				return;
			}
			_interruptEntry = state.SetAnimation(TRACK, animationName, false);
			if (CurrentAnimationSet != null && !string.IsNullOrEmpty(CurrentAnimationSet.IdleAnimation))
			{
				state.AddAnimation(TRACK, CurrentAnimationSet.IdleAnimation, true, 0f);
			}
		}

		/// <summary>
		/// True while a one-shot animation plays in place of the current set.
		/// </summary>
		public bool IsAnimationSetInterrupted()
		{
			Spine.AnimationState state = GetAnimationState();
			if (state == null || _interruptEntry == null)
			{
				return false;
			}
			return state.GetCurrent(TRACK) == _interruptEntry && !_interruptEntry.IsComplete;
		}

		/// <summary>
		/// True while the named animation plays: a looping one as long as it is current, a
		/// one-shot one until it has played through.
		/// </summary>
		public bool IsAnimationActive(string animationName)
		{
			Spine.AnimationState state = GetAnimationState();
			TrackEntry current = state != null ? state.GetCurrent(TRACK) : null;
			if (current == null || current.Animation == null || current.Animation.Name != animationName)
			{
				return false;
			}
			return current.Loop || !current.IsComplete;
		}

		public void SetOrderInLayer(int orderInLayer)
		{
			Renderer characterRenderer = skeletonAnimation != null ? skeletonAnimation.GetComponent<Renderer>() : null;
			if (characterRenderer != null)
			{
				characterRenderer.sortingOrder = orderInLayer;
			}
		}

		private static void PlayOrQueue(Spine.AnimationState state, string animationName, bool loop, ref bool isTrackSet)
		{
			if (isTrackSet)
			{
				state.AddAnimation(TRACK, animationName, loop, 0f);
			}
			else
			{
				state.SetAnimation(TRACK, animationName, loop);
				isTrackSet = true;
			}
		}

		/// <summary>
		/// The skeleton's animation state, listened to for animation events.
		/// </summary>
		private Spine.AnimationState GetAnimationState()
		{
			if (skeletonAnimation == null)
			{
				return null;
			}
			Spine.AnimationState state = skeletonAnimation.AnimationState;
			if (state != _listenedState)
			{
				if (_listenedState != null)
				{
					_listenedState.Event -= HandleAnimationEvent;
				}
				_listenedState = state;
				if (state != null)
				{
					state.Event += HandleAnimationEvent;
				}
			}
			return state;
		}

		private void HandleAnimationEvent(TrackEntry trackEntry, Spine.Event animationEvent)
		{
			characterAnimationEventSignal.Dispatch(animationEvent);
		}
	}
}
