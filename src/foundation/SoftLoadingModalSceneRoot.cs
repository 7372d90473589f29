using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.city;

namespace fenlevio.foundation
{
	/// <summary>
	///   Base for fullscreen modal dialogs requiring soft loading (softly loading textures for example).
	///   This base class uses the <c>ISoftLoadingScreenEngine</c> (using the city's screenshot as the background) for custom loading in the modal's <c>StartLoadingRoutine()</c>.
	///   <para>Please note that you should not mix multiple instances of this class with multiple instances of <c>ModalSceneRoot</c> (custom loading) within a single sequence, as that can lead to undefined behaviour.</para>
	/// </summary>
	public abstract class SoftLoadingModalSceneRoot<TUserAction> : ModalSceneRoot<TUserAction> {
		public CanvasGroup canvasGroup;
		[Inject] protected ISoftLoadingScreenEngine _softLoadingScreenEngine;

		public override ModalSceneType ModalSceneType  => ModalSceneType.FullScreen;

		/// <summary>
		/// Sealed so every subclass keeps the order: hide the view, cover with the loading screen,
		/// load, then reveal.
		/// </summary>
		protected sealed override IEnumerator OpenRoutine() {
			// we intentionally hide our modal view so we can safely fade out the loading screen without showing empty ui

			canvasGroup.alpha = 0;
			// Waits one frame before the loading screen fades in.
			yield return null;
			yield return _softLoadingScreenEngine.FadeIn().WaitForCompletion();

			// Safe to show now because the loading screen fully covers the view.
			canvasGroup.alpha = 1;
			// A null coroutine from the default StartLoadingRoutine makes this yield wait one
			// frame only.
			yield return StartLoadingRoutine();

			// optional: let the framework continue initializations (e.g: particle feedback loops which do not work otherwise)
			yield return null;

			// The view is uncovered only after loading and the extra frame, so it never appears
			// half-built.
			yield return _softLoadingScreenEngine.FadeOut().WaitForCompletion();
		}

		/// <summary>
		/// The frame wait before the subclass animation matches the opening order.
		/// </summary>
		protected sealed override IEnumerator SuspendRoutine() {
			yield return null;
			yield return StartSuspendAnimationRoutine();
		}

		protected sealed override IEnumerator ResumeRoutine() {
			yield return StartResumeAnimationRoutine();
		}

		/// <summary>
		/// Mirrors opening: cover first, hide the view behind the cover, then fade the cover out.
		/// </summary>
		protected sealed override IEnumerator CloseRoutine() {
			yield return null;
			yield return  _softLoadingScreenEngine.FadeIn().WaitForCompletion();

			canvasGroup.alpha = 0;

			// Runs while the view is hidden and the screen still covered, so effects started here
			// are not seen mid-change.
			BeforeFadeOutLoadingScreenOnClose();

			yield return _softLoadingScreenEngine.FadeOut().WaitForCompletion();
		}

		/// <summary>
		///   Called between the loading screen's fade in and fade out before opening the modal.
		///   <para/>
		///   You can call <c>TriggerAction</c> within this custom loading routine to make sure that a modal with a result (e.g: a picker) opens with the correct result set.
		/// </summary>
		/// <returns>A custom loading coroutine</returns>
		protected virtual Coroutine StartLoadingRoutine() {
			return null;
		}

		/// <summary>
		///   Called before putting the modal into the background.
		/// </summary>
		/// <returns>A custom suspending coroutine</returns>
		protected virtual Coroutine StartSuspendAnimationRoutine() {
			return null;
		}

		/// <summary>
		///   Called before putting the modal back into the foreground.
		/// </summary>
		/// <returns>A custom resuming coroutine</returns>
		protected virtual Coroutine StartResumeAnimationRoutine() {
			return null;
		}

		/// <summary>
		///   This method is called before fading out the loading screen on close.
		///   This way you can trigger spawn feedback *behind* the loading screen,
		///   so that it's not visible when the loading screen fades out.
		/// </summary>
		protected virtual void BeforeFadeOutLoadingScreenOnClose() {}
	}

	/// <summary>
	///   Basic soft loading modal dialog. This modal dialog's user action is set to `DefaultModalUserAction`.
	///   The dialog will always be closed with `DefaultModalUserAction.Ok`, unless dismissed through the Android back button (on an android device).
	///
	///   Note: This modal does not provide a background root. You must handle it yourself.
	/// </summary>
	public abstract class SoftLoadingModalSceneRoot : SoftLoadingModalSceneRoot<DefaultModalUserAction> {
		public void Dismiss() {
			Dismiss(DefaultModalUserAction.Ok);
		}

		public void DismissOnResume() {
			DismissOnResume(DefaultModalUserAction.Ok);
		}

		/// <summary>
		/// Back press closes with Ok and returns true to mark it handled.
		/// </summary>
		protected override bool HandleBackButton() {
			Dismiss();
			return true;
		}
	}

}
