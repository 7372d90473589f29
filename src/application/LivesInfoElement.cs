/*
 * Drives a lives display. Once SetupAndStartUpdateRoutine supplies the lives model and services,
 * Update redraws every frame either the unlimited-lives countdown or the life count, refill timer
 * and heart icon. While enabled, an element shrinks every other unsuppressed LivesInfoElement and
 * restores them when it is disabled. AnimateLivesOverTime pauses the per-frame update to count
 * lives up, and FreezeDisplayLabel halts it entirely. Label text and icon state are cached, so
 * unchanged values are not reassigned.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application {
public class LivesInfoElement : MonoBehaviour
{
    public Image infiniteLivesIcon;
    public TextMeshProUGUI amountLabel;
    public TextMeshProUGUI timerLabel;
    public Image heartIcon;
    public Image fastRefillHeartIcon;

    /// <summary>
    /// _isUpdating is cleared during the count-up after its start delay, _isSetup guards Update
    /// until its dependencies arrive, and _isFrozen is toggled from outside.
    /// </summary>
    private bool _isUpdating;
    private bool _isSuppressed;
    private bool _isFrozen;
    /// <summary>
    /// Tracks which heart is shown, so the rate icons are swapped only when that state changes.
    /// </summary>
    private bool _acceleratedRefillHeartShown;
    private bool _isSetup;

    private ILivesModelReadonly _livesModel;
    private LivesConfig _livesConfig;
    private ITimedEventsService _timedEventsService;
    private IDateTimeService _dateTimeService;

    /// <summary>
    /// Last text written to each label; it is compared before writing, so identical text is not
    /// reassigned every frame.
    /// </summary>
    private string _amountTextDisplayed = string.Empty;
    private string _timerTextDisplayed = string.Empty;

    /// <summary>
    /// Elements this one hid on enable, to be shown again on disable.
    /// </summary>
    private readonly List<LivesInfoElement> _suppressedInfoElements = new List<LivesInfoElement>();

    void OnEnable()
    {
        var otherElements = FindObjectsOfType<LivesInfoElement>();
        foreach (var element in otherElements)
        {
            // Elements that are already suppressed are skipped, so they stay with whichever
            // element hid them.
            if (element != this && !element._isSuppressed)
            {
                element.PlayHideAnimation();
                _suppressedInfoElements.Add(element);
            }
        }
    }

    void Update()
    {
        if (_isUpdating && _isSetup && !_isFrozen)
        {
            // Unlimited lives are judged against monotonic time, while the refill timer below uses
            // UTC and the event check uses server time.
            if (_livesModel.GetUnlimitedLivesEndTime() > _dateTimeService.Now(DateTimeType.Monotonic))
            {
                UpdateVisualsForInfiniteLives();
            }
            else
            {
                UpdateVisualsForFiniteLives();
            }
        }
    }

    void OnDisable()
    {
        foreach (var element in _suppressedInfoElements)
        {
            // An element destroyed in the meantime compares equal to null under Unity's overloaded
            // equality and is skipped.
            if (element != null)
            {
                element.PlayShowAnimation();
            }
        }
        _suppressedInfoElements.Clear();
    }

    private void PlayHideAnimation()
    {
        _isSuppressed = true;
        // Kills running tweens on the transform without completing them, so a hide and a show in
        // quick succession don't compete over the scale.
        transform.DOKill(false);
        TweenFactory.UISequence()
            .Append(transform.DOScale(0f, 0.1f))
            .SetAutoKill();
    }

    private void PlayShowAnimation()
    {
        _isSuppressed = false;
        transform.DOKill(false);
        TweenFactory.UISequence()
            .Append(transform.DOScale(1f, 0.1f))
            .SetAutoKill();
    }

    #region Visual Updates

    private void UpdateVisualsForFiniteLives()
    {
        UpdateAmountLabel();
        UpdateRefillTimerLabel();
        UpdateHeartIcon();
    }

    private void UpdateVisualsForInfiniteLives()
    {
        UpdateInfiniteLivesTimerLabel();

        SetHeartIconForInfiniteLives();
    }

    private void UpdateAmountLabel()
    {
        infiniteLivesIcon.enabled = false;
        amountLabel.enabled = true;


        var lives = _livesModel.GetLives();
        UpdateAmountLabelText(lives);
    }

    private void UpdateRefillTimerLabel()
    {
        string timerText;
        // When lives are not full, the label counts down to the next increment with minutes
        // forced; otherwise it shows the localized full text.
        if (!_livesConfig.IsFull(_livesModel))
        {
            var timeTillNextRefill = _livesModel.GetNextIncrementTime().Subtract(_dateTimeService.Now(DateTimeType.Utc));
            timerText = timeTillNextRefill.ToLabelText(TimeSpanExtensions.ForceLevel.Minutes);
        }
        else
        {
            timerText = L.Format(LocaKeys.SHOP_shop_lives_full);
        }

        UpdateTimerLabelText(timerText);
    }

    private void UpdateHeartIcon()
    {
        var serverTime = _dateTimeService.Now(DateTimeType.Server);
        var timedEvent = _timedEventsService.GetActiveEvent(TimedEventConstants.ParallelTimedEventsTrack.Small,
            serverTime);
        // Only an active DoubleLifeRefill event on the small track switches to the fast-refill
        // heart.
        var eventIsActive = timedEvent != null && timedEvent.Type == TimedEventConstants.Type.DoubleLifeRefill;

        if (eventIsActive)
        {
            SetHeartIconForAcceleratedRate();
        }
        else
        {
            SetHeartIconForNormalRate();
        }
    }

    private void UpdateInfiniteLivesTimerLabel()
    {
        var infiniteTime = _livesModel.GetUnlimitedLivesEndTime().Subtract(_dateTimeService.Now(DateTimeType.Monotonic));
        var timeText = infiniteTime.ToLabelText(TimeSpanExtensions.ForceLevel.None);
        UpdateTimerLabelText(timeText);
    }

    private void SetHeartIconForNormalRate()
    {
        if (_acceleratedRefillHeartShown)
        {
            heartIcon.enabled = true;
            fastRefillHeartIcon.enabled = false;

            _acceleratedRefillHeartShown = false;
        }
    }

    private void SetHeartIconForAcceleratedRate()
    {
        if (!_acceleratedRefillHeartShown)
        {
            heartIcon.enabled = false;
            infiniteLivesIcon.enabled = false;
            fastRefillHeartIcon.enabled = true;

            _acceleratedRefillHeartShown = true;
        }
    }

    private void SetHeartIconForInfiniteLives()
    {
        infiniteLivesIcon.enabled = true;
        fastRefillHeartIcon.enabled = false;
        heartIcon.enabled = true;

        amountLabel.enabled = false;

        // Clearing the cache forces the amount to be written again when finite lives resume, since
        // the label was turned off in the meantime.
        _amountTextDisplayed = string.Empty;
    }

    private void UpdateAmountLabelText(int lives)
    {
        var amount = lives.ToString();
        if (amount != _amountTextDisplayed)
        {
            amountLabel.text = amount;
            _amountTextDisplayed = amount;
        }
    }

    private void UpdateTimerLabelText(string timerText)
    {
        if (timerText != _timerTextDisplayed)
        {
            timerLabel.text = timerText;
            _timerTextDisplayed = timerText;
        }
    }

    #endregion


    public void SetupAndStartUpdateRoutine(IUserInventoryReadonly inventory, LivesConfig livesConfig,
        ITimedEventsService timedEventsService, IDateTimeService dateTimeService)
    {
        _livesModel = inventory.GetLivesModel();
        _livesConfig = livesConfig;
        _timedEventsService = timedEventsService;
        _dateTimeService = dateTimeService;
        _isUpdating = true;
        _isSetup = true;
    }

    /// <summary>
    /// Starts a coroutine that animates the lives count to a target value over a specified duration. 
    /// </summary>
    public Coroutine AnimateLivesOverTime(int livesMax, float duration, float startTime = 0f)
    {
        // The routine takes startTime before duration, the reverse of this method's parameter
        // order.
        return StartCoroutine(AnimateLivesOverTimeRoutine(livesMax, startTime, duration));
    }

    IEnumerator AnimateLivesOverTimeRoutine(int livesMax, float startTime, float duration)
    {
        yield return new WaitForSecondsRealtime(startTime);

        _isUpdating = false;

        // Lives tick up one per interval: 5 lives over 1 second show 1 to 5, one every 0.2 seconds
        // of real time, with the full text on the last step. With livesMax 0 the loop never runs.
        var interval = duration / livesMax;
        for (var i = 0; i < livesMax; i++)
        {
            UpdateAmountLabelText(i + 1);

            if (i == livesMax - 1)
            {
                UpdateTimerLabelText(L.Format(LocaKeys.SHOP_shop_lives_full));
            }

            yield return new WaitForSecondsRealtime(interval);
        }

        // Per-frame updates resume and overwrite the counted value with the model's data.
        _isUpdating = true;
    }





    public void FreezeDisplayLabel()
    {
        // Stops Update entirely, including the timer and heart icon, until UnfreezeDisplayLabel is
        // called.
        _isFrozen = true;
    }

    public void UnfreezeDisplayLabel()
    {
        _isFrozen = false;
    }
}
}
