/*
 * Asks the notification engine for permissions on iOS once the player has gone far enough, and
 * records a funnel step just before asking. Progress is read from the highest tier path reached
 * and compared with a configured level count.
 */
using System.Diagnostics;

namespace fenlevio.application
{
	public class RequestNotificationPermissionsCommand : foundation.BaseCommand
	{
		[Inject] protected UserDataModel _userDataModel;

		[Inject] protected ConfigService _configService;
		[Inject] protected ILocalNotificationServiceEngine _localNotificationServiceEngine;

		public RequestNotificationPermissionsCommand()
		{
		}

		/// <summary>
		/// Calls to this method are removed at compile time unless UNITY_IOS is defined, so on
		/// other builds nothing happens.
		/// </summary>
		[Conditional( "UNITY_IOS" )]
		public void iOS_Execute()
		{
			// only ask iOS for permission after the first city or enough beaten levels
			city.TierPath path	           = _userDataModel.GetProgress().GetMaxTierPath();
			NotificationsConfig notificationConfig = _configService.GetConfig<NotificationsConfig>();
			bool showPermissionsPrompt     = path.City > 1 || path.Level >= notificationConfig.levelsBeatenForIOSPermissionsRequest;

			if ( showPermissionsPrompt )
			{
				_commandFactory.Get<TrackFunnelCommand>()
					.Execute( FunnelStep.notification_permission );
			    _localNotificationServiceEngine.RequestPermissions();
			}
		}

	}
}
