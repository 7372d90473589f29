using UnityEngine;

namespace fenlevio.foundation
{
	/// <summary>
	///   Basic modal dialog with animated open/close transitions. This dialog's user action is set to `DefaultModalUserAction`.
	///   The dialog will always be closed with `DefaultModalUserAction.Ok`, unless dismissed through the Android back button (on an android device).
	/// </summary>
	public abstract class AnimatedModalSceneRoot : AnimatedModalSceneRoot<DefaultModalUserAction> {
		/// <summary>
		/// Fixed to Ok because this variant's dialogs carry no other outcome.
		/// </summary>
		public void Dismiss() {
			Dismiss(DefaultModalUserAction.Ok);
		}

		public void DismissOnResume() {
			DismissOnResume(DefaultModalUserAction.Ok);
		}

		/// <summary>
		/// Returning true marks the back press as handled; it closes with the same Ok action as
		/// Dismiss, so callers see no separate back-button result.
		/// </summary>
		protected override bool HandleBackButton() {
			Dismiss();
			return true;
		}
	}

}
