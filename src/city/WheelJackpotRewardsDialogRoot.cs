/*
 * Shows a jackpot gift box that shakes, swells and pops open, then throws the won reward items
 * into a row of slots, with an optional double-reward banner. Configure must run before the open
 * sequence is built, because that sequence reads the stored reward list. Configure hides every
 * slot and re-enables only as many as both the rewards and the slots allow. CreateOpenSequence
 * extends the base open animation on one timeline, and the claim button plays a sound and
 * dismisses the dialog.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Assertions;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {

/// <summary>
/// Presenter for the AdWheel Jackpot.
/// </summary>
public class WheelJackpotRewardsDialogRoot : AnimatedModalSceneRoot
{
    #region unity references
    
    public Button claimButton;
    public List<AdWheelJackpotRewardContainerBehaviour> rewardItemContainerList;
    public TextMeshProUGUI headerLabel;
    public Transform doubleRewardBanner;

    [Header("Animation")]
    public Image giftTop; 
    public Image giftBottom; 
    public Image giftRays1; 
    public Image giftRays2; 
    public ParticleSystem starsParticleSystem; 
    public CanvasGroup claimButtonGroup;
    #endregion unity references

    ///dependency injections
    [Inject]
    protected IAudioEngine _audioEngine;

    private bool _isDoubleRewardActive;
    private List<RewardItemConfig> _adWheelRewardsData;

    /// <summary>
    /// This holds the gift top's world position, captured in OnPostConstruct. Each reward item
    /// starts from here, so it appears to come out of the box.
    /// </summary>
    private Vector3 _globalGiftPosition = new Vector3();

    #region MonoBehaviour methods

    public override void OnPostConstruct()
    {
        base.OnPostConstruct();

        claimButton.AddClickListener(HandleClaimButtonClicked);
        _globalGiftPosition = giftTop.transform.position;
    }

    #endregion method overrides

    #region class methods

    private void HandleClaimButtonClicked()
    {
        _audioEngine.PlaySFX(Sounds.AdWheel.BUTTON_CLAIM);
        Dismiss();
    }
    /// <summary>
    /// When rewardBoxDescriptionConfig is null, the gift keeps its current sprites.
    /// </summary>
    public void Configure(List<RewardItemConfig> wheelRewardsData, bool isDoubleRewardActive, RewardBoxDescriptionConfig rewardBoxDescriptionConfig = null)
    {
        _adWheelRewardsData = wheelRewardsData;
        _isDoubleRewardActive = isDoubleRewardActive;
        
        // The double-reward banner and the plain header are mutually exclusive.
        doubleRewardBanner.gameObject.SetActive(_isDoubleRewardActive);
        headerLabel.gameObject.SetActive(!_isDoubleRewardActive);
        
        foreach (var container in rewardItemContainerList)
        {
            container.gameObject.SetActive(false);
            // The reward item inside each slot stays hidden until the 1.5 s callback in the open
            // sequence reveals it.
            container.rewardItem.gameObject.SetActive(false);
        }
        
        // Rewards beyond the slot count are not shown. For example, 5 rewards and 3 slots show 3.
        for (int idx = 0; idx < Mathf.Min(_adWheelRewardsData.Count, rewardItemContainerList.Count); idx++) {
            rewardItemContainerList[idx].gameObject.SetActive(true);
        }

        if (rewardBoxDescriptionConfig != null) {
            giftTop.sprite = rewardBoxDescriptionConfig.boxTopSprite;
            giftBottom.sprite = rewardBoxDescriptionConfig.boxBottomSprite;
        }
    }

    #endregion

    #region Animation
    
    protected override Sequence CreateOpenSequence() {
        var sequence = base.CreateOpenSequence();


        // Without double rewards, the banner is already hidden by Configure and gets no tween.
        if (_isDoubleRewardActive) {
            sequence.Insert(0.1f, doubleRewardBanner.DOScale(0, 0.3f).From().SetEase(Ease.OutBack));
        }
        
        // The timeline runs as follows. The sound and shake start at 0.2 s and last 1.5 s, and the
        // box swells to 105% from 1.0 s. From 1.3 s the lid jumps 200 units right while spinning
        // three turns, and the stars burst. The box and rays fade out between 1.5 s and 1.9 s.
        sequence.InsertCallback(0.2f, () => {
                _audioEngine.PlaySFX(Sounds.AdWheel.JACKPOT_OPENING);
            })
            
            .Insert(0.2f, giftTop.transform.DOShakeRotation(1.5f, new Vector3(0f, 0f, 30f)))
            .Insert(0.2f, giftBottom.transform.DOShakeRotation(1.5f, new Vector3(0f, 0f, 30f)))
            
            .Insert(1.0f, giftTop.transform.DOScale(1.05f, 0.75f))
            .Insert(1.0f, giftBottom.transform.DOScale(1.05f, 0.75f))

            .Insert(1.3f, giftTop.transform.DOLocalJump(new Vector3(200, 0, 0), 150, 1, 0.7f).SetRelative())
            .Insert(1.3f, giftTop.transform.DORotate(new Vector3(0, 0, 1080), 1f, RotateMode.FastBeyond360))
            .Insert(1.5f, giftTop.DOFade(0, 0.4f))
            .Insert(1.5f, giftBottom.DOFade(0, 0.4f))
            .Insert(1.5f, giftRays1.DOFade(0, 0.4f))
            .Insert(1.5f, giftRays2.DOFade(0, 0.4f))
            .InsertCallback(1.3f, PlayStarParticleSystem);

        int shownRewardCount = Mathf.Min(_adWheelRewardsData.Count, rewardItemContainerList.Count);
        for (var i = 0; i < shownRewardCount; i++) {
            var spinningWheelRewardItem = rewardItemContainerList[i].rewardItem;
            var rewardData = _adWheelRewardsData[i];
            
            // Locals declared inside the loop give each callback its own item and reward. The
            // reward is always shown as super rare, with the double flag passed through.
            sequence.InsertCallback(1.5f, () => {
                spinningWheelRewardItem.gameObject.SetActive(true);
                spinningWheelRewardItem.SetReward(rewardData, WheelRewardRarity.SuperRare, _isDoubleRewardActive);
            });
            // Positioning happens now, while the sequence is built, not when it plays. The item is
            // placed at the gift's world position and then its local y is zeroed, so it starts
            // level with its slot.
            spinningWheelRewardItem.transform.position = _globalGiftPosition;
            
            var localPosition = spinningWheelRewardItem.transform.localPosition;
            localPosition.y = 0;
            spinningWheelRewardItem.transform.localPosition = localPosition;
            
            // From 1.5 s each item slides to local x 0 over 0.5 s. Meanwhile it hops to y 200 in
            // 0.15 s and bounces back down by 2.0 s, growing from half size as its icon fades in.
            sequence.Insert(1.5f, spinningWheelRewardItem.transform
                .DOLocalMoveX(0, 0.5f).SetEase(Ease.OutSine));
            
            sequence.Insert(1.5f, spinningWheelRewardItem.transform
                .DOLocalMoveY(200, 0.15f)
                .SetEase(Ease.OutSine));
            
            sequence.Insert(1.65f, spinningWheelRewardItem.transform
                .DOLocalMoveY(0, 0.35f)
                .SetEase(Ease.OutBounce));

            sequence.Insert(1.5f, spinningWheelRewardItem.transform
                .DOScale(.5f, .5f).From());
            
            sequence.Insert(1.5f, spinningWheelRewardItem.icon
                .DOFade(0, .2f).From());

            // Sparkles stagger by 0.3 s per item: item 0 starts at 2.0 s and item 2 at 2.6 s. Each
            // sparkle pops in over 0.3 s, spins once in 0.6 s and shrinks away from 0.3 s after
            // its start.
            const float sparkleStart = 2f;
            float sparkleDelayPerRewardItem = .3f * i;
            float sparkleAnimationTime = sparkleDelayPerRewardItem + sparkleStart;
            
            sequence.Insert(sparkleAnimationTime, spinningWheelRewardItem.sparkle.transform.DOScale(0, .3f).From()
                .SetEase(Ease.OutSine));
            
            sequence.Insert(sparkleAnimationTime,  spinningWheelRewardItem.sparkle.transform
                .DORotate(new Vector3(0, 0, 360), 0.6f, RotateMode.FastBeyond360).SetEase(Ease.Linear));
            
            sequence.Insert(sparkleAnimationTime + .3f, spinningWheelRewardItem.sparkle.transform.DOScale(0, .3f).SetEase(Ease.InSine));
        }
        
        
        // The claim button fades in and rises from 200 units below at 2.9 s, after the first two
        // items' sparkles have finished.
        sequence.Insert(2.9f, claimButtonGroup.DOFade(0, 0.3f).From());
        sequence.Insert(2.9f, 
            claimButtonGroup.transform.DOLocalMoveY(-200, 0.3f)
                .From(true));
        
        return sequence;
    }

    private void PlayStarParticleSystem()
    {
        // Passing true also plays any child particle systems.
        starsParticleSystem.Play(true);
    }
    
    #endregion method overrides
}

}
