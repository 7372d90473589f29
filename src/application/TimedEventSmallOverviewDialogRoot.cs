/*
 * Dialog for a small timed event that fills in theme art, title and description and keeps a
 * remaining-time label updating. The show-me button closes it with Ok and the close button with
 * Cancel. Configure must be called to wire both buttons and start the timer. The open animation
 * slides and fades the show-me button in.
 */
using System;
using System.Collections;
using DG.Tweening;
using fenlevio.foundation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
public class TimedEventSmallOverviewDialogRoot : AnimatedModalSceneRoot
{
	[Inject] protected ITimedEventsService _timedEventsService;
	[Inject] protected TimedEventsContentModel _timedEventsContentModel;
	[Inject] protected IDateTimeService _dateTimeService;

	public Button showMeButton;
	public TextMeshProUGUI titleLabel;
	public TextMeshProUGUI remainingTime;
	public TextMeshProUGUI descriptionLabel;
	public CanvasGroup showMeButtonGroup;
	public Button closeButton;

	[Header("Event Theme")]
	public Image roundIcon;
	public Image previewImage;

	public void Configure(SmallTimedEvent timedEvent) {
		showMeButton.onClick.AddListener(HandleShowMeButton);
		closeButton.onClick.AddListener(HandleCloseButton);

		// Theme images are set only when content for this type and content id is loaded; otherwise
		// the prefab's sprites stay and a warning is logged.
		if (_timedEventsContentModel.IsContentAvailable(timedEvent.Type, timedEvent.config.contentId)) {
			TimedEventBasicThemeDescriptionConfig theme = _timedEventsContentModel.GetBasicThemeDescriptionConfig(timedEvent.Type, timedEvent.config.contentId);
			roundIcon.sprite = theme.roundIcon;
			previewImage.sprite = theme.previewImage;
		} else {
			SBDebug.LogWarning("Showing timed event preview dialog without loaded content");
		}

		titleLabel.text = LocalizationHelpers.GetTimedEventSmallOverviewTitle(timedEvent);
		descriptionLabel.text = LocalizationHelpers.GetTimedEventSmallOverviewDescription(timedEvent);

		StartCoroutine(UpdateRemainingTimeRoutine(timedEvent));
	}

	/// <summary>
	/// Both tweens start 0.3 seconds into the base sequence and last 0.2 seconds, moving the button
	/// up from 200 units below and fading it in from zero.
	/// </summary>
	protected override Sequence CreateOpenSequence() {
		return base.CreateOpenSequence()
			.Insert(0.3f, showMeButtonGroup.transform.DOLocalMoveY(-200f, 0.2f).From(true))
			.Insert(0.3f, showMeButtonGroup.DOFade(0f, 0.2f).From())
			;
	}

	IEnumerator UpdateRemainingTimeRoutine(TimedEvent timedEvent) {
		var waitTime = new WaitForSeconds(0.5F);
		// Refreshes from server time every half second until Unity stops the coroutine with the
		// dialog's object.
		while (true) {
			var timeSpan = timedEvent.TimeLeft(_dateTimeService.Now(DateTimeType.Server));
			remainingTime.text = timeSpan.ToLabelText(TimeSpanExtensions.ForceLevel.Hours);
			yield return waitTime;
		}
	}

	void HandleShowMeButton() {
		Dismiss(DefaultModalUserAction.Ok);
	}

	void HandleCloseButton() {
		Dismiss(DefaultModalUserAction.Cancel);
	}
}
}
