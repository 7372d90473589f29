/*
 * Turns drag and tap input into cannon aiming and fireball shots. CannonInputHelper converts raw
 * input into a CannonInputResult, and HandleInputResult acts on it. Aim results rotate cannonBody,
 * draw the trajectory, set the characters' ducking and record angles in a FlickRejector. Shoot
 * results rotate the cannon, tween it back and dispatch RequestShootFireball. While aiming,
 * HandleUpdate replays the last drag position each frame. Show, Shoot and Hide slide
 * cannonContainer in or out, killing its running tween first. Awake creates the input helper and
 * trajectory builder, so it has to run before any input is handled.
 */
namespace fenlevio.gameplay
{
	using UnityEngine;

	using Alsanor.Signals;

	using fenlevio.foundation;

	using DG.Tweening;

	using static GameplayInputEngine;

	public class FireballCannonEngine : BaseEngine, IFireballCannonEngine
	{
		public Transform inputAnchor;
		public Transform aimingLineAnchor;
		public Camera gameCamera;

		public Transform cannonBody;

		public Transform cannonContainer;

		public CannonCharacter cannonCharacter;
		public CompanionCharacter companionCharacter;

		public AimingLineBehaviour aimingLine;

		public BubbleBehaviour bubblePrefabForGettingRadius;

		public ParticleSystem fireParticleSystem;
		public ParticleSystem shotParticleSystem;


		/// <summary>
		/// Raised only from the private Shoot, carrying the cannon body's world position and the
		/// shot angle.
		/// </summary>
		public Signal<ShootFireballVO> RequestShootFireball { get; private set; }

		private CannonInputHelper _cannonInputHelper;
		private FireballAimingLineBuilder _aimingLineBuilder;
		/// <summary>
		/// Saved by HandleDragInput so HandleUpdate can feed it back in while aiming continues.
		/// </summary>
		private Vector2 _lastDragPosition;
		private bool _isAiming;
		private FlickRejector _flickRejector;

		private const float LOADING_TIME = 0.3f;

		private readonly Color AIMING_LINE_COLOR = new Color(1.0f, 0.5f, 0.0f);

		public struct ShootFireballVO
		{
			public Vector3 startPosition;
			public float angle;
		}

		public FireballCannonEngine()
		{
			RequestShootFireball = new Signal<ShootFireballVO>();
			_flickRejector = new FlickRejector();
		}

		public void Show()
		{
			fireParticleSystem.Play(true);

			cannonContainer.DOKill();
			TweenFactory.GameplaySequence().Append(cannonContainer.DOLocalMoveY(0, LOADING_TIME));
		}

		public void Shoot()
		{
			shotParticleSystem.Play(true);
			fireParticleSystem.Stop(true);

			cannonContainer.DOKill();
			TweenFactory.GameplaySequence().Append(cannonContainer.DOLocalMoveY(-10, 2.0f));
		}

		public void Hide()
		{
			fireParticleSystem.Stop(true);

			cannonContainer.DOKill();
			TweenFactory.GameplaySequence().Append(cannonContainer.DOLocalMoveY(-10, LOADING_TIME));
		}

		public void HandleDragInput(Vector2 position, DragInputState state)
		{
			CannonInputResult result = _cannonInputHelper.HandleDrag(position, state);
			HandleInputResult(result);
			// Stored after the result is handled, so a replay from HandleUpdate stores the same
			// position again.
			_lastDragPosition = position;
		}

		public void HandleTapInput(Vector2 position)
		{
			CannonInputResult result = _cannonInputHelper.HandleTap(position);
			HandleInputResult(result);
		}

		public void HandleUpdate(float dt)
		{
			if (_isAiming)
			{
				// Re-runs the helper as InProgress every frame, so the aim result is recomputed
				// even when the finger is still.
				HandleDragInput(_lastDragPosition, DragInputState.InProgress);
			}
		}

		private void Awake()
		{
			_cannonInputHelper = new CannonInputHelper(inputAnchor, gameCamera, bubblesSwapArea: null);
			_aimingLineBuilder = new FireballAimingLineBuilder();
			// A zero-length tween places the container at y = -10, so the cannon starts hidden
			// until Show.
			TweenFactory.GameplaySequence().Append(cannonContainer.DOLocalMoveY(-10, 0.0f));
		}

		private void HandleInputResult(CannonInputResult result)
		{
			switch (result.type)
			{
				case CannonInputResultType.Aim:

					// Finishing any running rotation tween, such as the one from RotateBack, stops
					// it from overwriting the rotation set directly here.
					cannonBody.transform.DOComplete();
					cannonBody.transform.rotation = Quaternion.Euler(0, 0, result.angle);
					ShowAimingLine(result.angle, false);

					// Thresholds have hysteresis. The cannon character starts ducking above 45 or
					// below -70 and stops only below 35 and above -60. For example, angle 40 keeps
					// an already ducking character ducked but does not start ducking.
					cannonCharacter.IsDucking = (result.angle > (cannonCharacter.IsDucking ? 35 : 45)) || (result.angle < (cannonCharacter.IsDucking ? -60 : -70));
					// The companion's thresholds are picked by the cannon character's ducking
					// state, which was just updated on the previous line.
					companionCharacter.IsDucking = (result.angle > (cannonCharacter.IsDucking ? 60 : 70)) || (result.angle < (cannonCharacter.IsDucking ? -35 : -45));

					_flickRejector.Record(result.angle, Time.time);
					break;

				case CannonInputResultType.PauseAiming:
					aimingLine.Hide();
					break;

				case CannonInputResultType.StopAiming:
					RotateBack();
					aimingLine.Hide();
					break;

				case CannonInputResultType.AimAndShoot:
					Shoot(result.angle, true, false);
					break;

				case CannonInputResultType.Shoot:
					// The final angle is recorded before asking the rejector for the angle to
					// actually fire, so the release sample is part of the history.
					_flickRejector.Record(result.angle, Time.time);
					var calculatedAngle = _flickRejector.GetNoFlickAngle();
					Shoot(calculatedAngle, true, false);
					break;
			}

			if (result.type != CannonInputResultType.Aim)
			{
				// Any non-Aim result clears the recorded angles, so the next aim gesture starts
				// with an empty history.
				_flickRejector.Reset();
			}

			// Only an Aim result keeps HandleUpdate replaying input.
			_isAiming = result.type == CannonInputResultType.Aim;
		}

		private void RotateBack()
		{
			cannonCharacter.IsDucking = false;
			companionCharacter.IsDucking = false;

			cannonBody.transform.DOKill();
			// Tweens the cannon back to 0 degrees over LOADING_TIME, killing any earlier rotation
			// tween first.
			TweenFactory.GameplaySequence().Append(cannonBody.transform.DORotate(new Vector3(0, 0, 0), LOADING_TIME));
		}

		private void ShowAimingLine(float angle, bool isHidingAfterShow)
		{
			var trajectory = _aimingLineBuilder.GetTrajectory(aimingLineAnchor.position, angle);
			if (isHidingAfterShow)
			{
				aimingLine.ShowAndHide(trajectory, new Color(1.0f, 0.5f, 0.0f));
			}
			else
			{
				aimingLine.Show(trajectory, AIMING_LINE_COLOR);
			}
		}

		/// <summary>
		/// Snaps the cannon to the shot angle and then starts the tween back to 0, so the cannon
		/// briefly points at the shot before returning. The fireball request is sent last.
		/// </summary>
		private void Shoot(float angle, bool isShowingAimingLine, bool isFireworkBubble)
		{
			cannonBody.transform.DOComplete();
			cannonBody.transform.rotation = Quaternion.Euler(0, 0, angle);

			RotateBack();

			if (isShowingAimingLine)
			{
				ShowAimingLine(angle, isHidingAfterShow: true);
			}
			else
			{
				aimingLine.Hide();
			}

			RequestShootFireball.Dispatch(new ShootFireballVO()
			{
				startPosition = cannonBody.transform.position,
				angle = angle,
			});
		}
	}
}
