/*
 * Hosts a modal that shows either the ad wheel or the coin wheel and animates switching between
 * them. OnPostConstruct injects and wires both panels, and enables the coin wheel and the switch
 * button only when the coin wheel is unlocked and its feature flag is on. Configure picks the
 * first wheel. A switch plays one of two clips with input locked, and only after the clip ends
 * updates _currentWheelType. That field decides which panel stays active and whose open animation
 * joins the dialog's open sequence. Closing either panel dismisses the whole dialog.
 */
using System.Collections;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.city {
public class WheelDialogRoot : AnimatedModalSceneRoot
{
    /// <summary>
    /// None gets the ad wheel layout, but it is logged as an error whenever it is set.
    /// </summary>
    public enum WheelType
    {
        None = 0,
        AdWheel = 1,
        CoinWheel = 2
    }

    // --- Dependency Injections ---
    [Inject]
    protected Injector _injector;
    [Inject]
    protected FeatureFlags _featureFlags;
    [Inject]
    protected UserDataModel _userDataModel;
    [Inject]
    protected ConfigService _configService;
    [Inject]
    protected IVideoAdsService _videoAdsService;
    [Inject]
    protected IReachabilityService _reachabilityService;
    [Inject]
    protected IDateTimeService _dateTimeService;

    // --- Panels ---
    public AdWheelPanel adWheelPanel;
    public CoinWheelPanel coinWheelPanel;

    // --- UI Elements ---
    public SwitchWheelButton switchButton;

    // --- Animation ---
    [Header("Animation")]
    public Image darkBackground;
    public Image darkRays;
    public CanvasGroup traderCanvas;
    public Animation panelSwitchAnimation;
    public AnimationClip adToCoinWheelSwitchClip;
    public AnimationClip coinToAdWheelSwitchClip;

    /// <summary>
    /// This is read by the switch toggle and the open sequence, and is changed only through
    /// SetCurrentWheelType.
    /// </summary>
    private WheelType _currentWheelType;

    #region MonoBehaviour Methods

    /// <summary>
    /// The open sequence reads the type set here, so the chosen panel's animation is only included
    /// if this runs before that sequence is built. The map origin is recorded only when the dialog
    /// opens straight onto the coin wheel.
    /// </summary>
    public void Configure(WheelType firstWheelType) {
        if (firstWheelType == WheelType.CoinWheel) {
            coinWheelPanel.SetPanelTrackingOrigin(CoinWheelPanel.OpenPanelOrigin.Map);
        }

        SetCurrentWheelType(firstWheelType);
    }

    public override void OnPostConstruct()
    {
        // Both panels are injected before their own OnPostConstruct calls, so their dependencies
        // are in place when they initialise.
        _injector.Inject(adWheelPanel);
        _injector.Inject(coinWheelPanel);

        base.OnPostConstruct();

        adWheelPanel.OnPostConstruct();
        adWheelPanel.OnCloseButtonSignal.AddListener(HandleOnCloseButtonPressed);
        adWheelPanel.OnSwitchWheelRequest.AddListener(HandleAdWheelSwitchRequest);

        // When the coin wheel is inactive, its panel is hidden and its signals get no listeners.
        // Only the ad panel's close and switch requests then reach this dialog.
        var isUnlocked = CoinWheelQueries.IsUnlocked(_userDataModel);
        var isActive = isUnlocked && _featureFlags.coinWheel;

        switchButton.gameObject.SetActive(isActive);
        coinWheelPanel.gameObject.SetActive(isActive);

        if (isActive) {
            switchButton.buttonPressedSignal.AddListener(HandleWheelSwitchButton);

            switchButton.Setup(_userDataModel,
                               _configService,
                               _videoAdsService,
                               _reachabilityService,
                               _dateTimeService);

            coinWheelPanel.OnPostConstruct();
            coinWheelPanel.OnCloseButtonSignal.AddListener(HandleOnCloseButtonPressed);
            coinWheelPanel.transform.position = adWheelPanel.transform.position;
        }
    }

    [UsedImplicitly]
    public void DeactivateSwitchButtonBadge() {
        switchButton.DeactivateBadgeIcon();
    }

    /// <summary>
    /// The tracking origin is recorded before every switch request, including switches back to the
    /// ad wheel.
    /// </summary>
    private void HandleAdWheelSwitchRequest() {
        coinWheelPanel.SetPanelTrackingOrigin(CoinWheelPanel.OpenPanelOrigin.AutomaticAdwheelSwitch);
        HandleWheelSwitch();
    }

    private void HandleWheelSwitchButton() {
        coinWheelPanel.SetPanelTrackingOrigin(CoinWheelPanel.OpenPanelOrigin.ButtonSwitch);
        HandleWheelSwitch();
    }

    /// <summary>
    /// Unlock and flag state are checked again at switch time, and the request is dropped when the
    /// coin wheel is inactive. Any current type other than AdWheel, including None, switches to the
    /// ad wheel. AdWheel switches to the coin wheel.
    /// </summary>
    private void HandleWheelSwitch() {
        var isUnlocked = CoinWheelQueries.IsUnlocked(_userDataModel);
        var isActive = isUnlocked && _featureFlags.coinWheel;

        if (isActive) {
            var wheelTypeToSwitchTo = _currentWheelType != WheelType.AdWheel ? WheelType.AdWheel : WheelType.CoinWheel;
            SwitchToWheel(wheelTypeToSwitchTo);
        }
    }

    #endregion

    #region Methods

    private Coroutine SwitchToWheel(WheelType wheelToSwitchTo) {
        return StartCoroutine(SwitchToWheelRoutine(wheelToSwitchTo));
    }

    /// <summary>
    /// Both panels are enabled so the clip can animate them together. SetCurrentWheelType at the
    /// end hides the one not chosen.
    /// </summary>
    private IEnumerator SwitchToWheelRoutine(WheelType wheelToSwitchTo) {
        adWheelPanel.gameObject.SetActive(true);
        coinWheelPanel.gameObject.SetActive(true);

        // Any target other than AdWheel uses the ad-to-coin clip.
        AnimationClip switchAnimationClip = wheelToSwitchTo != WheelType.AdWheel ? adToCoinWheelSwitchClip : coinToAdWheelSwitchClip;

        // Input stays locked until WaitForAnimation completes, so the switch button cannot start a
        // second switch while the clip is playing.
        var token = _blockInputEngine.LockInput("Switching wheel");

        panelSwitchAnimation.Play(switchAnimationClip.name);
        yield return new WaitForAnimation(panelSwitchAnimation);

        _blockInputEngine.UnlockInput(token);

        SetCurrentWheelType(wheelToSwitchTo);
    }

    /// <summary>
    /// The panel going out of view is told it moved to the background before it is deactivated.
    /// None falls through to the ad wheel case and is then reported by the check below.
    /// </summary>
    private void SetCurrentWheelType(WheelType wheelType) {
        _currentWheelType = wheelType;
        switchButton.SetWheelType(_currentWheelType);

        switch (_currentWheelType) {
            case WheelType.None:
            case WheelType.AdWheel:
                adWheelPanel.gameObject.SetActive(true);
                coinWheelPanel.OnHandleSwitchToBackground();
                coinWheelPanel.gameObject.SetActive(false);
                break;
            case WheelType.CoinWheel:
                coinWheelPanel.gameObject.SetActive(true);
                adWheelPanel.OnHandleSwitchToBackground();
                adWheelPanel.gameObject.SetActive(false);
                break;
            default:
                SBDebug.LogError("Unknown wheel type: " + _currentWheelType);
                break;
        }

        if (_currentWheelType == WheelType.None) {
            SBDebug.LogError("Wheel dialog should not be called with no wheel type");
        }
    }

    #endregion

    #region Event Handling

    private void HandleOnCloseButtonPressed() {
        Dismiss();
    }

    #endregion

    #region Animations

    /// <summary>
    /// The trader canvas fades in and rises from 200 units below, from 0.2 s to 0.5 s, and the open
    /// sound plays at 0. Only the current wheel's panel sequence is joined, so with None no panel
    /// animation plays.
    /// </summary>
    protected override Sequence CreateOpenSequence() {
        var openSequence = TweenFactory.UISequence().SetRecyclable(true).SetAutoKill(true)
            .Insert(0.2f, traderCanvas.DOFade(0, 0.3f).From())
             .Insert(0.2f, traderCanvas.transform.DOLocalMoveY(-200, 0.3f).From(true))
            .InsertCallback(0, () =>
            {
                AudioEngine.Instance.PlaySFX(Sounds.AdWheel.DIALOG_OPEN);
            })
            ;
        if (_currentWheelType == WheelType.AdWheel) {
            Sequence panelSequence = adWheelPanel.CreateOpenSequence();

            openSequence.Join(panelSequence);
        } else if (_currentWheelType == WheelType.CoinWheel) {
            Sequence panelSequence = coinWheelPanel.CreateOpenSequence();

            openSequence.Join(panelSequence);
        }

        return openSequence;
    }

    /// <summary>
    /// Suspending dims the background, fades in faint rays and shrinks the dialog to 95%.
    /// Interaction is disabled at once, so nothing can be pressed during the fade.
    /// </summary>
    protected override Sequence CreateSuspendSequence() {
        return TweenFactory.UISequence().SetRecyclable(true).SetAutoKill(true)
            .Insert(0.0f, darkBackground.DOFade(0.7f, 0.3f))
            .Insert(0.0f, darkRays.DOFade(0.04f, 0.3f))
            .Insert(0.0f, canvasGroup.transform.DOScale(0.95f, 0.2f))
            .InsertCallback(0.0f, () =>
            {
                canvasGroup.interactable = false;
                canvasGroup.blocksRaycasts = false;
            });
    }

    /// <summary>
    /// Resuming reverses the suspend tweens. Interaction is only restored by the callback at 0.3 s,
    /// once the fades have finished.
    /// </summary>
    protected override Sequence CreateResumeSequence() {
        return TweenFactory.UISequence().SetRecyclable(true).SetAutoKill(true)
            .Insert(0.0f, darkBackground.DOFade(0, 0.3f))
            .Insert(0.0f, darkRays.DOFade(0, 0.3f))
            .Insert(0.0f, canvasGroup.transform.DOScale(1, 0.2f))
            .InsertCallback(0.3f, () =>
            {
                canvasGroup.interactable = true;
                canvasGroup.blocksRaycasts = true;
            });
    }

    #endregion
}

}
