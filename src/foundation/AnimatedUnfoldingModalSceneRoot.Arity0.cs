namespace fenlevio.foundation
{
	/// <summary>
	///   Basic modal dialog with animated open/close transitions,
	///   where the opening animation starts with a "folded state" before unfolding.
	///   Similarly, the closing animation involves "folding" the dialog to its folded state before fading it out.
	///   This modal dialog's user action is set to `DefaultModalUserAction`.
	///   The dialog will always be closed with `DefaultModalUserAction.Ok`, unless dismissed through the Android back button (on an android device).
	/// </summary>
	public abstract class AnimatedUnfoldingModalSceneRoot : AnimatedUnfoldingModalSceneRoot<DefaultModalUserAction> {
		/// <summary>
		/// Both dismiss paths close with DefaultModalUserAction.Ok; the folding close animation
		/// comes from the generic base.
		/// </summary>
		public void Dismiss() {
			Dismiss(DefaultModalUserAction.Ok);
		}

		public void DismissOnResume() {
			DismissOnResume(DefaultModalUserAction.Ok);
		}

		/// <summary>
		/// Back press dismisses with Ok and returns true so the press goes no further than this
		/// dialog.
		/// </summary>
		protected override bool HandleBackButton() {
			Dismiss();
			return true;
		}
	}

}
