/*
 * Inbox badge provider that sums two sources: life requests the player can act on now, and unread
 * Helpshift campaigns when the helpshift inbox flag is on. Either part falls back to 0 when its
 * service or inbox data is null.
 */
using JetBrains.Annotations;
using fenlevio.application;

namespace fenlevio.city
{
	[UsedImplicitly]
	public class InboxNotificationCountProvider : BaseNotificationCountProvider
	{
        [Inject]
        protected ILifeRequestsService _lifeRequestsService;

		[Inject]
		protected IHelpshiftService _helpshiftService;

        [Inject]
        protected FeatureFlags _featureFlags;
		
		[Inject]
		protected UserDataModel _userDataModel;
		
		[Inject]
		protected ConfigService _configService;

		protected override int UpdateNotificationCount()
		{
			int gameNotificationsCount = 0;
			int helpshiftNotificationsCount = 0;

			if (_lifeRequestsService != null && _lifeRequestsService.InboxData != null)
			{
				gameNotificationsCount = GetResolvableRequestCount();
			}

			if (_helpshiftService != null && _featureFlags.helpshiftInbox)
			{
				helpshiftNotificationsCount = _helpshiftService.GetUnreadCampaignsCount();
			}

			return gameNotificationsCount + helpshiftNotificationsCount;
		}

		private int GetResolvableRequestCount()
		{
			int count = 0;
			if (_lifeRequestsService != null && _lifeRequestsService.InboxData != null)
			{
				foreach (var request in _lifeRequestsService.InboxData.LifeRequestList)
				{
					// Requests for a life always count, and sent lives count only while the player
					// is below the lives cap; for example, two asks and three sends at full lives
					// give 2.
					if (request.type == LifeRequestType.AskForLife ||
					    (request.type == LifeRequestType.SendLife && !HasMaxLives()))
					{
						count++;
					}
				}
			}

			return count;
		}
		
		private bool HasMaxLives()
		{
			var livesModel = _userDataModel.GetInventory().GetLivesModel();
			int lives = livesModel.GetLives();
			int max = _configService.GetConfig<LivesConfig>().GetLivesMax(livesModel);
			// Lives at or above the configured maximum for this lives model count as full.
			return lives >= max;
		}
	}
}
