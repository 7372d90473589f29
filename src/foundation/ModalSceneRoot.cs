using UnityEngine;

namespace fenlevio.foundation
{
	/// <summary>
	/// Base class for modal scene roots with default dismiss actions
	/// </summary>
	/// 
	/// <seealso cref="ModalSceneRoot{TUserAction}"/>
	public abstract class ModalSceneRoot : ModalSceneRoot<DefaultModalUserAction>
	{
		/// <summary>
		/// Closes with Ok, the default action for modals without their own action type.
		/// </summary>
		public void Dismiss()
		{
			Dismiss(DefaultModalUserAction.Ok);
		}

		public void DismissOnResume()
		{
			DismissOnResume(DefaultModalUserAction.Ok);
		}

		/// <summary>
		/// Returning true tells the caller that the back button was handled here by closing the
		/// modal.
		/// </summary>
		protected override bool HandleBackButton()
		{
			Dismiss();
			return true;
		}
	}
}
