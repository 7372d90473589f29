using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
	/// <summary>
	/// Player support: FAQ, feedback and inbox screens of the support SDK, and the player's
	/// spending that support and the VIP offers look at. No support SDK screens exist in this
	/// build, so the Show calls only log, and the inbox has no messages.
	/// </summary>
	public class HelpshiftService : MonoBehaviour, IHelpshiftService
	{
		[Inject]
		protected UserDataModel _userDataModel;

		private bool _isInitialized;

		public void Init()
		{
			_isInitialized = true;
		}

		public void ShowFAQ()
		{
			LogUnavailable("FAQ");
		}

		public void ShowSingleFAQ(string publishId)
		{
			LogUnavailable("FAQ " + publishId);
		}

		public void ShowRatingFeedback()
		{
			LogUnavailable("rating feedback");
		}

		public void ShowInbox()
		{
			LogUnavailable("inbox");
		}

		public int GetNotificationCount()
		{
			return 0;
		}

		public int GetUnreadCampaignsCount()
		{
			return 0;
		}

		public void HandleApplicationQuitCommand()
		{
			_isInitialized = false;
		}

		/// <summary>
		/// What the player spent on all their devices, in US dollars.
		/// </summary>
		public float GetAmountOfDollarsSpent()
		{
			if (_userDataModel == null || _userDataModel.GetProgress() == null)
			{
				return 0f;
			}
			return _userDataModel.GetProgress().GetSharedInventory().GetDeviceBasedPlayerSpending().GetCrossDeviceValue();
		}

		private void LogUnavailable(string screen)
		{
			SBDebug.LogWarning("Support screen not available", screen + (_isInitialized ? string.Empty : " (support not initialized)"));
		}
	}
}
