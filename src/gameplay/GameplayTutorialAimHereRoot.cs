/*
 * Shows an overlay tutorial in which a hand traces a path to demonstrate aiming. It runs in a full
 * mode, with darkened top and bottom bands and a text panel, or in a light mode that skips them.
 * Configure has to run before the open sequence is built, because CreateOpenSequence reads
 * _isLight to choose the animation. A looping hand sequence tweens _currentHandPositionTime from 0
 * to 1 and back, and Update places the hand on a Hermite path built from handPathPoints while
 * _isUpdatingHandPosition is set. Shots, a cancelled drag or a completed objective dismiss the
 * overlay, and each of these paths removes all three listeners first.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class GameplayTutorialAimHereRoot : AnimatedModalSceneRoot
	{
		public Image handImage;
		public Image topDarkImage;
		public Image bottomDarkenImage;
		public Image arrowImage;
		public Image textBackgroundImage;
		public Image touchCircleImage;
		public GameObject handContainer;
		public TextMeshProUGUI textMesh;
		/// <summary>
		/// Path markers are read in list order by their local positions, and the first marker is
		/// where the hand presses down.
		/// </summary>
		public List<GameObject> handPathPoints;
		public GameObject blockedAreasGroup;

		[Inject] protected GameplayTutorialsModel _gameplaytutorialModel;
		[Inject] protected GameplaySignals        _gameplaySignals;
		[Inject] protected IGameplayInputEngine   _gameplayInputEngine;
		[Inject] protected GameplayStateModel     _gameplayStateModel;
		[Inject] protected ObjectivesModel        _objectivesModel;

		/// <summary>
		/// Maps a 0..1 path parameter to a hand position; the hand tweens write
		/// _currentHandPositionTime and Update reads it.
		/// </summary>
		HermiteInterpolator _handPositionInterpolator;
		float               _currentHandPositionTime;
		bool                _isUpdatingHandPosition;

		Sequence _handSequence;

		bool _isLight;

		/// <summary>
		/// Matches the 3s point in the hand loop where the drag ends and the hand releases.
		/// </summary>
		const float END_HAND_TOUCH_CYCLE = 3f;

		public override void OnPostConstruct()
		{
			base.OnPostConstruct();

			// These subscriptions are undone in RemoveListeners, which both OnDestroy and every
			// dismissal path call.
			_gameplaySignals.gameplayStateChangedSignal.AddListener(HandleGameplayStateChanged);
			_gameplaySignals.objectiveStateChangedSignal.AddListener(HandleObjectiveStateChangedSignal);
			_gameplayInputEngine.DragSignal.AddListener(HandleGameplayDragInput);

			// make dark images transparent in case they are not already
			topDarkImage.color    = new Color(topDarkImage.color.r,    topDarkImage.color.g,    topDarkImage.color.b,    0f);
			bottomDarkenImage.color = new Color(bottomDarkenImage.color.r, bottomDarkenImage.color.g, bottomDarkenImage.color.b, 0f);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			// Only a light instance set this model flag in LigtSetup, so only a light instance
			// clears it.
			if (_isLight)
			{
				_gameplaytutorialModel.isLightTutorialRunning = false;
			}

			RemoveListeners();
		}

		/// <summary>
		/// In light mode this also marks the model flag and hides the text background and the
		/// blocked areas.
		/// </summary>
		public void Configure(bool isLight)
		{
			_isLight = isLight;

			if (isLight)
				LigtSetup();
		}

		void LigtSetup()
		{
			_gameplaytutorialModel.isLightTutorialRunning = true;

			textBackgroundImage.gameObject.SetActive(false);
			blockedAreasGroup.SetActive(false);
		}

		public override ModalSceneType ModalSceneType { get { return ModalSceneType.Overlay; } }

		protected override bool HandleBackButton() { return false; }

		protected override Sequence CreateOpenSequence()
		{
			// The looping hand sequence is built in both modes before the mode-specific open
			// animation is chosen.
			CreateHandSequence();

			if (_isLight)
			{
				return CreateLightOpenSequence();
			}
			else
			{
				return CreateNormalOpenSequence();
			}
		}

		Sequence CreateLightOpenSequence()
		{
			// From() tweens run from the given value to the current one, so the arrow grows from
			// zero width and the arrow and hand fade in together over 0.25s.
			var sequence = TweenFactory.UISequence()
				.SetRecyclable()
				.SetAutoKill()
				.InsertCallback(0, () => AudioEngine.Instance.PlaySFX(Sounds.UI.MENU_OPEN))
				.Insert(0, arrowImage.DOFade(0f, 0.25f).From())
				.Insert(0f, arrowImage.transform.DOScale(new Vector3(0f, 1f, 1f), 0.25f).From())
				.Insert(0f, handImage.DOFade(0, 0.25f).From());

			return sequence;
		}

		Sequence CreateNormalOpenSequence()
		{
			var sequence = TweenFactory.UISequence()
				.SetRecyclable()
				.SetAutoKill()
				.InsertCallback(0, () => AudioEngine.Instance.PlaySFX(Sounds.UI.MENU_OPEN))
				.Insert(0, topDarkImage.transform.DOMoveY(10f, 0.3f).From(true))
				.Insert(0, topDarkImage.DOFade(1f, 0.3f))
				.Insert(0, bottomDarkenImage.transform.DOMoveY(-10f, 0.3f).From(true))
				.Insert(0, bottomDarkenImage.DOFade(1f, 0.3f))
				.Insert(0.3f, textBackgroundImage.transform.DOScale(new Vector3(0f, 1f, 1f), 0.3f).From().SetEase(Ease.OutBack))
				.Insert(0.5f, textMesh.DOFade(0f, 0.1f).From())
				.Insert(0.5f, arrowImage.DOFade(0f, 0.3f).From())
				.Insert(0.5f, arrowImage.transform.DOScale(new Vector3(0f, 1f, 1f), 0.3f).From())
				.Insert(0.8f, handImage.DOFade(0f, 0.3f).From());

			return sequence;
		}

		protected override Sequence CreateSuspendSequence()
		{
			// Input is disabled at the start of the 0.2s fade-out, so the overlay stops taking
			// raycasts at once.
			var s = TweenFactory.UISequence()
				.SetRecyclable()
				.SetAutoKill()
				.Insert(0f, canvasGroup.DOFade(0f, 0.2f))
				.InsertCallback(0f, () =>
				{
					canvasGroup.interactable    = false;
					canvasGroup.blocksRaycasts  = false;
				});

			return s;
		}

		protected override Sequence CreateResumeSequence()
		{
			// Interaction comes back at 0.3s, just as the delayed 0.1s fade-in finishes.
			var s = TweenFactory.UISequence()
				.SetRecyclable()
				.SetAutoKill()
				.Insert(0.2f, canvasGroup.DOFade(1f, 0.1f))
				.InsertCallback(0.3f, () =>
				{
					canvasGroup.interactable    = true;
					canvasGroup.blocksRaycasts  = true;
				});

			return s;
		}

		Sequence FadeOutHandSequence(float delay)
		{
			// All three images fade over 0.4s after the delay, so callers subtract 0.4 from a
			// target time to make the fade end at that moment.
			var sequence = TweenFactory.UISequence().SetAutoKill()
				.Insert(delay, touchCircleImage.DOFade(0f, 0.4f))
				.Insert(delay, handImage.DOFade(0f, 0.4f))
				.Insert(delay, arrowImage.DOFade(0f, 0.4f));
			return sequence;
		}

		void HandleGameplayStateChanged()
		{
			if (_gameplayStateModel.activeShotBubble != null)
			{
				// In normal mode any active shot bubble dismisses the overlay. In light mode it
				// does so only while consecutiveUnAimedShotAmount is zero.
				if (!_isLight || _gameplaytutorialModel.consecutiveUnAimedShotAmount == 0)
				{
					DismissRootWithDelay();
				}
			}
		}
		void HandleGameplayDragInput(Vector2 position, GameplayInputEngine.DragInputState state)
		{
			if (state == GameplayInputEngine.DragInputState.CANCEL)
			{
				DismissRootWithDelay();
			}
		}

		void HandleObjectiveStateChangedSignal()
		{
			// Objective completion dismisses at once and skips the delayed fade-out routines.
			if (_objectivesModel.IsComplete)
			{
				RemoveListeners();
				Dismiss();
			}
		}

		void DismissRootWithDelay()
		{
			RemoveListeners();
			DismissWithDelay();
		}

		void RemoveListeners()
		{
			_gameplaySignals.gameplayStateChangedSignal.RemoveListener(HandleGameplayStateChanged);
			_gameplayInputEngine.DragSignal.RemoveListener(HandleGameplayDragInput);
			_gameplaySignals.objectiveStateChangedSignal.RemoveListener(HandleObjectiveStateChangedSignal);
		}

		public void DismissWithDelay()
		{
			if (_isLight)
				StartCoroutine(DismissLightRoutine());
			else
				StartCoroutine(DelayedDismissRoutine());
		}

		IEnumerator DelayedDismissRoutine()
		{
			yield return TweenFactory.UISequence()
				.SetRecyclable()
				.SetAutoKill()
				.Insert(0f, textBackgroundImage.transform.DOScale(new Vector3(0f, 1, 1), 0.5f).SetEase(Ease.InBack))
				.Insert(0.2f, topDarkImage.transform.DOMoveY(10f, 0.3f).SetRelative())
				.Insert(0.2f, topDarkImage.DOFade(0f, 0.3f))
				.Insert(0.2f, bottomDarkenImage.transform.DOMoveY(-10f, 0.3f).SetRelative())
				.Insert(0.2f, bottomDarkenImage.DOFade(0f, 0.3f))
				.WaitForCompletion();

			// Holds the time left in the current loop: one loop's duration minus the time elapsed
			// within it.
			var timeElapsedCurrentLoop = _handSequence.Duration(false) - _handSequence.Elapsed(false);

			// Example: the loop lasts 3.5s and 1.2s has elapsed, so 2.3s remain. The fade starts
			// at 3+2.3−0.4 = 4.9s and ends at 5.3s, which is when the next loop reaches its 3s
			// release.
			FadeOutHandSequence(END_HAND_TOUCH_CYCLE + timeElapsedCurrentLoop - 0.4f);

			yield return new WaitForSeconds(END_HAND_TOUCH_CYCLE + timeElapsedCurrentLoop);

			CleanUpAndDismiss();
		}

		IEnumerator DismissLightRoutine()
		{
			yield return FadeOutHandSequence(0.6f).WaitForCompletion();
			CleanUpAndDismiss();
		}

		void CleanUpAndDismiss()
		{
			// The hand sequence loops forever, so it has to be killed before the root goes away.
			_handSequence.Kill();
			Dismiss();
		}

		void CreateHandSequence()
		{
			PrepareInterpolator();

			// The hand hovers 10 units below the path start and moves onto it at 0.9s to press.
			var startingPoint = _handPositionInterpolator.PointAt(0f) + Vector2.down * 10f;

			_handSequence = TweenFactory.GameplaySequence()
				.SetLoops(-1)
				.Insert(0, touchCircleImage.transform.DOScale(0, 0))
				.Insert(0, handContainer.transform.DOLocalMove(startingPoint, 0.3f))
				.Insert(0.9f, handContainer.transform.DOLocalMove(_handPositionInterpolator.PointAt(0f), 0.1f))
				.Insert(0.9f, handContainer.transform.DOScale(0.9f, 0.1f))
				.Insert(0.9f, touchCircleImage.DOFade(1, 0.1f))
				.Insert(0.9f, touchCircleImage.transform.DOScale(1.5f, 0.1f).SetEase(Ease.OutSine))
				.Insert(1f, touchCircleImage.transform.DOScale(1f, 0.1f).SetEase(Ease.InSine))
				.InsertCallback(1f, () =>
				{
					// From 1s to 3s Update drives the hand position. It moves forward along the
					// path during 1–2s and back during 2–3s.
					_isUpdatingHandPosition = true;
				})
				.Insert(1f, DOTween.To(() => _currentHandPositionTime, x => _currentHandPositionTime = x, 1f, 1).SetEase(Ease.InOutSine))
				.Insert(2f, DOTween.To(() => _currentHandPositionTime, x => _currentHandPositionTime = x, 0f, 1).SetEase(Ease.InOutSine))
				.InsertCallback(3f, () =>
				{
					// The release stops path following so that the DOLocalMove back to
					// startingPoint takes over.
					_isUpdatingHandPosition = false;
				})
				.Insert(3f, touchCircleImage.DOFade(0f, 0.1f))
				.Insert(3f, touchCircleImage.transform.DOScale(0f, 0.1f))
				.Insert(3f, handContainer.transform.DOLocalMove(startingPoint, 0.3f))
				.Insert(3f, handContainer.transform.DOScale(1f, 0.1f))
				.InsertCallback(3.5f, () =>
				{
				});
		}

		void PrepareInterpolator()
		{
			// Gives each point a parameter equal to the fraction of path length covered so far.
			// Example: points (0,0), (3,0) and (3,4) have a total length of 7, so loc is 0, 3/7
			// and 1. A single point gets loc = [0] because lerp is only computed after the first
			// point.
			var pathLength = handPathPoints.Count;
			var points = new Vector2[pathLength];
			var loc = new float[pathLength];
			var totalDist = 0f;
			var aux = (GameObject) null;

			for (var i = 0; i < pathLength; i++)
			{
				var point = handPathPoints[i];

				if (aux != null)
					totalDist += (point.transform.localPosition - aux.transform.localPosition).magnitude;

				points[i] = point.transform.localPosition;
				aux = point;
			}

			var currentDist = 0f;
			aux = null;

			for (var i = 0; i < pathLength; i++)
			{
				var point = handPathPoints[i];
				var lerp  = 0f;

				if (aux != null)
				{
					currentDist += (point.transform.localPosition - aux.transform.localPosition).magnitude;
					lerp = (currentDist / totalDist);
				}
				loc[i] = lerp;

				aux = point;
			}

			_handPositionInterpolator = new HermiteInterpolator(points, loc, 0.02f);

			// The touch circle stays invisible until the hand presses.
			touchCircleImage.color = new Color(1f, 1f, 1f, 0f);

			// Rough workaround to set the fingers position
			handContainer.transform.localPosition = _handPositionInterpolator.PointAt(0f) + Vector2.down * 10;
		}

		void Update()
		{
			// Skips the update outside the drag phase and before CreateHandSequence has built the
			// interpolator.
			if (!_isUpdatingHandPosition || _handPositionInterpolator == null) return;

			var currentPoint  = _handPositionInterpolator.PointAt(_currentHandPositionTime);
			handContainer.transform.localPosition = currentPoint;
		}

		[System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
		void OnDrawGizmos()
		{
			var aux = (GameObject) null;

			foreach (var p in handPathPoints)
			{
				Gizmos.color = Color.red;

				if (aux != null)
					Gizmos.DrawLine(aux.transform.position, p.transform.position);

				Gizmos.DrawSphere(p.transform.position, 1f);
				aux = p;
			}
		}
	}
}
