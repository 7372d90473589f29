/*
 * Runs ScheduleAllLocalNotificationsCommand each time the notification engine signals that
 * notifications should be scheduled. The listener added in OnPostConstruct is removed in
 * OnDeconstruct, so the engine stops calling into a torn-down controller.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
	public class LocalNotificationsController
		: BaseCommandController
	{
		[Inject] protected ILocalNotificationServiceEngine _localNotificationServiceEngine;

		public LocalNotificationsController() {}

		protected override void OnPostConstruct()
		{
			_localNotificationServiceEngine.OnShouldScheduleLocalNotifications.AddListener( HandleShouldScheduleLocalNotifications );
		}

		protected override void OnDeconstruct()
		{
			_localNotificationServiceEngine.OnShouldScheduleLocalNotifications.RemoveListener( HandleShouldScheduleLocalNotifications );
		}

		private void HandleShouldScheduleLocalNotifications()
		{
			_commandFactory.Get<ScheduleAllLocalNotificationsCommand>()
				.Execute();
		}
	}
}
