/*
 * Schedules local notifications with unique increasing ids and clears every pending and shown
 * notification 5 realtime seconds after start or resume. On pause the pending clear is stopped. If
 * the clear already ran during that foreground session, OnShouldScheduleLocalNotifications is
 * dispatched so listeners can schedule again through ScheduleNotification. _didCancelNotifications
 * links the two steps: resume resets it and the finished clear sets it.
 */
using System;
using System.Collections;
using JetBrains.Annotations;
using Alsanor.Notifications;
using Alsanor.Signals;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
public class LocalNotificationServiceEngine : MonoBehaviour, ILocalNotificationServiceEngine, IBaseEngine, IInjectable
{
    [Inject] protected IDateTimeService _dateTimeService;
    
    private readonly Signal _onShouldScheduleLocalNotifications = new Signal();
	/// <summary>
	/// Next id to hand out; it increases by one per scheduled notification and is never reset, so
	/// ids stay distinct for this instance's lifetime.
	/// </summary>
	private int _notificationId = 1;
	private const string GAME_NAME = "Bubble Island 2";
	private Coroutine _resumeRoutine;
	/// <summary>
	/// True only after ResumeRoutine finished clearing since the last resume; pausing before the 5
	/// s elapse leaves it false, so nothing is re-scheduled.
	/// </summary>
	private bool _didCancelNotifications;

	public Signal OnShouldScheduleLocalNotifications
	{
		get { return _onShouldScheduleLocalNotifications; }
	}

	[UsedImplicitly]
	protected void Start()
	{
		SetupLogging();
		StartResumeRoutine();
	}

	[UsedImplicitly]
	protected void OnApplicationPause(bool isPaused)
	{
		if (!isPaused)
		{
			// Reset first so a clear from an earlier session does not count for this one.
			_didCancelNotifications = false;
			StartResumeRoutine();
		}
		else
		{
			// Stopping here keeps the clear from running after the app is paused.
			StopResumeRoutine();
			if (_didCancelNotifications)
			{
				SBDebug.AddBreadcrumb("Should schedule local notifications");
				_onShouldScheduleLocalNotifications.Dispatch();
			}
		}
	}

	private void SetupLogging()
	{
		NotificationLogger.LogLevel = LogLevel.Debug;
		// Debug messages are dropped and warnings and errors are forwarded; += adds a handler per
		// call, and Start calls this once.
		NotificationLogger.LogHandler += (level, s) =>
		{
			switch (level)
			{
				case LogLevel.Debug:
					break;
				case LogLevel.Warning:
					SBDebug.LogWarning(s);
					break;
				case LogLevel.Error:
					SBDebug.LogError(s);
					break;
			}
		};
	}

	private void StartResumeRoutine()
	{
		// Stopping first keeps a single timer running, so a resume restarts the 5 s wait.
		StopResumeRoutine();
		_resumeRoutine = StartCoroutine(ResumeRoutine());
	}

	private void StopResumeRoutine()
	{
		if (_resumeRoutine != null)
		{
			StopCoroutine(_resumeRoutine);
			_resumeRoutine = null;
		}
	}

	private IEnumerator ResumeRoutine()
	{
		// A realtime wait ignores Time.timeScale; pausing at 3 s stops the routine before anything
		// is cleared.
		yield return new WaitForSecondsRealtime(5f);
		ClearAllNotifications();
		_didCancelNotifications = true;
	}

	private static void ClearAllNotifications()
	{
		NotificationService.CancelAll();
		NotificationService.ClearAll();
	}

    public void ScheduleNotification(string body, TimeSpan delay)
	{
		// A negative delay is skipped without using up an id.
		if (delay.TotalSeconds < 0d)
		{
			return;
		}
		int id = _notificationId;
		_notificationId++;
		// The fire date is local now plus delay, so 10:00 plus a 2 h delay fires at 12:00.
		var settings = new NotificationSettings
		{
			Id = id,
			FireDate = _dateTimeService.Now(DateTimeType.Local).Add(delay),
			Body = body
		};
		{
			var title = GAME_NAME;
			settings.AndroidSettings.Title = title;
			settings.AndroidSettings.TickerText = title + ". " + body;
			settings.IOSSettings.BadgeCount = 1;
			NotificationService.Schedule(settings);
		}
	}

    public void RequestPermissions()
    {
    }
}
}
