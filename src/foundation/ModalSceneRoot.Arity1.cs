/*
 * Base root for a modal scene that records the user's chosen action and drives the modal's
 * lifecycle. Open, Suspend, Resume and Close each start a coroutine that locks input while an
 * overridable routine runs. Open also keeps the canvas scaler in step with screen size changes,
 * and Close stops that. WaitForInput registers the modal as back-button handler and yields each
 * frame until Dismiss or ResumeAndDismiss sets the dismissed flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using fenlevio.application;

namespace fenlevio.foundation
{
	public abstract class ModalSceneRoot<TUserAction> : SceneRoot, IModalSceneRoot, IBackButtonHandler, IAnimationStatusReporter
	{
		public Canvas canvas;

		protected const int CANVAS_Z_INDEX_OFFSET = 100;

		private CanvasScaler _canvasScaler;
		private bool _isDismissed;

		[HideInInspector]
		public TUserAction userAction;

		[Inject] protected IBlockInputEngine _blockInputEngine;
		[Inject] protected IScreenService _screenService;

		public virtual ModalSceneType ModalSceneType { get { return ModalSceneType.Simple; } }
		public virtual bool CanSuspendFromAsyncPopup { get { return false; } }

		public bool ShouldDismissOnResume { get; private set; }
		public bool DidAppear { get; private set; }

		/// <summary>
		/// Stores the action before marking the modal dismissed, so the action is already set when
		/// WaitForInput's loop ends on its next frame and when OnDismiss runs.
		/// </summary>
		public void Dismiss(TUserAction action)
		{
			SBDebug.AddBreadcrumb("Dismiss Modal: " + GetType().Name + " - " + action);
			userAction = action;
			DismissInternal();
		}

		public void CI_Dismiss()
		{
		}

		public Canvas GetCanvas()
		{
			return canvas;
		}

		/// <summary>
		/// Only records the action and the flag; the modal stays open until ResumeAndDismiss is
		/// called, and that call relies on the userAction stored here.
		/// </summary>
		public void DismissOnResume(TUserAction action)
		{
			userAction = action;
			ShouldDismissOnResume = true;
		}

		public void ResumeAndDismiss()
		{
			DismissInternal();
		}

		private void DismissInternal()
		{
			_isDismissed = true;
			// DidAppear is set here as well, so it reads true after a dismissal even if
			// WaitForInput never ran.
			DidAppear = true;
			OnDismiss();
		}

		public Coroutine WaitForInput()
		{
			return StartCoroutine(WaitForInputRoutine());
		}

		private IEnumerator WaitForInputRoutine()
		{
			BackButtonHandler.PushBackButtonHandler(this);

			DidAppear = true;

			// Checks the flag once per frame; the loop ends only after DismissInternal has run.
			while (_isDismissed == false)
			{
				yield return null;
			}

			BackButtonHandler.PopBackButtonHandler(this);
		}

		public bool IsDismissed()
		{
			return _isDismissed;
		}

		public void OnBackButton()
		{
			// The handler is popped only when the subclass reports the back press as handled;
			// otherwise it stays registered.
			if (HandleBackButton())
			{
				BackButtonHandler.PopBackButtonHandler(this);
			}
		}

		protected abstract bool HandleBackButton();

		protected virtual void OnDestroy()
		{
			// Pops again on destroy, which covers a modal destroyed while WaitForInput is still
			// looping.
			BackButtonHandler.PopBackButtonHandler(this);
		}

		public virtual void SetZIndex(int index)
		{
			// Index 2 gives 102, which is used as both the canvas sorting order and its camera's
			// depth.
			int zIndex = index + CANVAS_Z_INDEX_OFFSET;

			canvas.sortingOrder = zIndex;
			canvas.worldCamera.depth = zIndex;
		}

		public Coroutine Open()
		{
			RegisterForScreenSizeChanges();

			return StartCoroutine(OpenRoutineInternal());
		}

		public Coroutine Suspend()
		{
			return StartCoroutine(SuspendRoutineInternal());
		}

		public Coroutine Resume()
		{
			return StartCoroutine(ResumeRoutineInternal());
		}

		public Coroutine Close()
		{
			UnregisterForScreenSizeChanges();

			return StartCoroutine(CloseRoutineInternal());
		}

		protected virtual IEnumerator OpenRoutine()
		{
			yield break;
		}

		protected virtual IEnumerator SuspendRoutine()
		{
			canvas.gameObject.SetActive(false);

			yield break;
		}

		protected virtual IEnumerator ResumeRoutine()
		{
			canvas.gameObject.SetActive(true);

			yield break;
		}

		protected virtual IEnumerator CloseRoutine()
		{
			yield break;
		}

		protected virtual void OnDismiss()
		{
		}

		private IEnumerator OpenRoutineInternal()
		{
			// The token from LockInput is what UnlockInput takes back, and the unlock runs only
			// after the subclass routine finishes.
			BlockInputToken inputBlock = _blockInputEngine.LockInput(GetType().ToString() + " OpenRoutine");
			yield return StartCoroutine(OpenRoutine());
			_blockInputEngine.UnlockInput(inputBlock);
		}

		private IEnumerator SuspendRoutineInternal()
		{
			BlockInputToken inputBlock = _blockInputEngine.LockInput(GetType().ToString() + " SuspendRoutineInternal");
			yield return StartCoroutine(SuspendRoutine());
			_blockInputEngine.UnlockInput(inputBlock);
		}

		private IEnumerator ResumeRoutineInternal()
		{
			BlockInputToken inputBlock = _blockInputEngine.LockInput(GetType().ToString() + " ResumeRoutineInternal");
			yield return StartCoroutine(ResumeRoutine());
			_blockInputEngine.UnlockInput(inputBlock);
		}

		private IEnumerator CloseRoutineInternal()
		{
			BlockInputToken inputBlock = _blockInputEngine.LockInput(GetType().ToString() + " CloseRoutineInternal");
			yield return StartCoroutine(CloseRoutine());
			_blockInputEngine.UnlockInput(inputBlock);
		}

		private void RegisterForScreenSizeChanges()
		{
			// The scaler is looked up once per Open; if the canvas has none, UpdateCanvasScaler
			// does nothing.
			_canvasScaler = canvas.gameObject.GetComponent<CanvasScaler>();

			_screenService.ScreenSizeChangedSignal.AddListener(UpdateCanvasScaler);

			// Called once right away so the scaler matches the current screen before any change
			// signal arrives.
			UpdateCanvasScaler();
		}

		private void UnregisterForScreenSizeChanges()
		{
			_screenService.ScreenSizeChangedSignal.RemoveListener(UpdateCanvasScaler);
		}

		private void UpdateCanvasScaler()
		{
			if (_canvasScaler != null)
			{
				ScreenService.AdjustCanvasScaler(_canvasScaler);
			}
		}
	}
}
