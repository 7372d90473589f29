/*
 * On construction the dialog wires the close button, hands each section its services, and fills
 * both sections from the inbox data it already holds. It subscribes to the refresh-complete signal
 * before starting the refresh, so even a refresh that completes at once is heard. Both passes of
 * AddRequests share _shownRequestIds, so each request id reaches a section only once.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;
using UnityEngine.UI;

namespace fenlevio.city
{
	/// <summary>
	/// The life-request inbox: lives friends sent (to accept) and requests for lives (to answer).
	/// Opens with the requests known so far, refreshes the inbox, and adds what the refresh brings.
	/// </summary>
	public class LifeRequestsInboxDialogRoot : AnimatedModalSceneRoot
	{
		public Button closeButton;
		public SendLifeRequestsInboxSectionBehaviour sendLifeSection;
		public AskForLifeRequestsInboxSectionBehaviour askForLifeSection;

		[Inject] protected ILifeRequestsService _lifeRequestsService;
		[Inject] protected IImageCacheService _imageCacheService;
		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected ConfigService _configService;

		/// <summary>
		/// Holds the id of every request seen. An id is recorded before its type is checked, so a
		/// request of neither type is also skipped on later passes.
		/// </summary>
		private readonly HashSet<string> _shownRequestIds = new HashSet<string>();

		public override void OnPostConstruct()
		{
			closeButton.AddClickListener(Dismiss);

			sendLifeSection.Configure(_imageCacheService, _userDataModel.GetInventory().GetLivesModel(), _configService.GetConfig<LivesConfig>(), _lifeRequestsService);
			askForLifeSection.Configure(_imageCacheService, _lifeRequestsService);
			AddRequests();

			_lifeRequestsService.RefreshInboxCompleteSignal.AddListener(HandleRefreshInboxComplete);
			_lifeRequestsService.RefreshInbox();
		}

		protected override void HandleDestroy()
		{
			// Removing the listener stops a refresh that finishes after destruction from calling
			// AddRequests on destroyed sections.
			_lifeRequestsService.RefreshInboxCompleteSignal.RemoveListener(HandleRefreshInboxComplete);
			base.HandleDestroy();
		}

		private void HandleRefreshInboxComplete()
		{
			AddRequests();
		}

		private void AddRequests()
		{
			ILifeRequestsInboxDataReadonly inbox = _lifeRequestsService.InboxData;
			// With no inbox data, nothing is added and the sections' UI state is not updated.
			if (inbox == null)
			{
				return;
			}
			foreach (LifeRequest lifeRequest in inbox.LifeRequestList)
			{
				// A refresh lists the requests shown before again.
				if (!_shownRequestIds.Add(lifeRequest.appRequestId))
				{
					continue;
				}
				if (lifeRequest.type == LifeRequestType.SendLife)
				{
					sendLifeSection.AddRequest(lifeRequest);
				}
				else if (lifeRequest.type == LifeRequestType.AskForLife)
				{
					askForLifeSection.AddRequest(lifeRequest);
				}
			}
			// Runs after every pass, even one that added nothing new.
			sendLifeSection.UpdateUIState();
			askForLifeSection.UpdateUIState();
		}
	}
}
