/*
 * Shows the reward dialog for a completed city badge, with a gift-opening animation that reveals
 * each reward in turn. Configure must run first: it switches on one pre-placed reward slot for
 * each non-zero reward and records them in _activeRewardItems. CreateOpenSequence reads that list
 * when it builds the timeline, so it animates only the configured slots. The gift's starting world
 * position is saved once in OnPostConstruct, and every revealed reward starts flying from that
 * point. The claim button only dismisses the dialog.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CityBadgeRewardsDialogRoot : AnimatedModalSceneRoot
    {
        #region Inject

        [Inject] protected IAudioEngine _audioEngine;

        [Inject] protected ContentService _contentService;

        [Inject] protected CityModel _cityModel;
        
        #endregion

        /// <summary>
        /// Supplies the badge icons and the completed colour for the header.
        /// </summary>
        public CityBadgeDescriptionConfig cityBadgeDescriptionConfig;

        public Button claimButton;
        
        public Image headerIcon;
        public TextMeshProUGUI missionText;

        /// <summary>
        /// Fixed pool of reward slots in the scene; its size caps how many rewards can be shown.
        /// </summary>
        public List<CityBadgeRewardItemBehaviour> rewardItemContainerList;

        [Header("Animation")] public Image giftTop;
        public Image giftBottom;
        public Image giftRays1;
        public Image giftRays2;
        public ParticleSystem starsParticleSystem;
        public Image darkRays;
        public CanvasGroup claimButtonGroup;

        /// <summary>
        /// Slots used by the current Configure call, in the order they were filled; the open
        /// sequence staggers effects by this index.
        /// </summary>
        private readonly List<CityBadgeRewardItemBehaviour> _activeRewardItems =
            new List<CityBadgeRewardItemBehaviour>();

        /// <summary>
        /// World position of the gift lid before any tween moves it; rewards start from here.
        /// </summary>
        private Vector3 _globalGiftPosition;

        public override void OnPostConstruct()
        {
            base.OnPostConstruct();

            claimButton.AddClickListener(HandleClaimButtonClicked);
            // Read here, before the open sequence jumps and fades the lid, so it stays the gift's
            // resting point.
            _globalGiftPosition = giftTop.transform.position;
        }

        private void HandleClaimButtonClicked()
        {
            Dismiss();
        }

        /// <summary>
        /// Hides every slot, then fills them in a fixed order. Example: bomb rush 0, fireball 2,
        /// screw magnet 0, unlimited lives 30 puts Fireball in slot 0 and UnlimitedLives in slot 1,
        /// and leaves the other slots hidden.
        /// </summary>
        public void Configure(CityBadge.Type badgeType, CityBadgeRewardConfig rewardConfig)
        {
            foreach (CityBadgeRewardItemBehaviour rewardItem in rewardItemContainerList)
            {
                rewardItem.gameObject.SetActive(false);
            }
            // Clearing resets the next-slot index to zero, so configuring again reuses slots from
            // the start.
            _activeRewardItems.Clear();

            AddPossibleReward(CityBadgeRewardItemBehaviour.RewardType.BombRush, rewardConfig.bombRushAmount);
            AddPossibleReward(CityBadgeRewardItemBehaviour.RewardType.Fireball, rewardConfig.fireballAmount);
            AddPossibleReward(CityBadgeRewardItemBehaviour.RewardType.ScrewMagnet, rewardConfig.screwMagnetAmount);
            AddPossibleReward(CityBadgeRewardItemBehaviour.RewardType.UnlimitedLives, rewardConfig.unlimitedLivesMinutes);

            headerIcon.color = cityBadgeDescriptionConfig.completedColor;
            headerIcon.sprite = cityBadgeDescriptionConfig.GetDescriptionForType(badgeType).icon;

            missionText.text = GetDescriptionText(badgeType);
        }

        /// <summary>
        /// Takes the next unused slot, found by index equal to the count so far. Zero or negative
        /// amounts are skipped. Once all slots are used, further rewards are dropped without
        /// notice.
        /// </summary>
        private void AddPossibleReward(CityBadgeRewardItemBehaviour.RewardType rewardType, int amount)
        {
            if (amount > 0 && _activeRewardItems.Count < rewardItemContainerList.Count)
            {
                CityBadgeRewardItemBehaviour rewardItem = rewardItemContainerList[_activeRewardItems.Count];
                rewardItem.gameObject.SetActive(true);
                // The reward visual stays hidden until the open sequence switches it on at 1.5 s,
                // when the gift fades out.
                rewardItem.reward.gameObject.SetActive(false);
                rewardItem.SetReward(rewardType, amount);
                _activeRewardItems.Add(rewardItem);
            }
        }

        protected override Sequence CreateOpenSequence()
        {
            Sequence seq = base.CreateOpenSequence();

            // Timeline: dark rays fade in at 0 s; sound and both gift halves shake from 0.2 s;
            // they grow 5% from 1.0 s; at 1.3 s the lid jumps 200 units right and 150 high while
            // spinning three full turns, and stars burst; from 1.5 s the gift and its rays fade
            // out over 0.4 s.
            seq.Insert(0, darkRays.DOFade(0.04f, 0.3f)).
                InsertCallback(0.2f, () => { _audioEngine.PlaySFX(Sounds.UI.JACKPOT_OPENING); }).
                Insert(0.2f, giftTop.transform.DOShakeRotation(1.5f, new Vector3(0, 0, 30), 20)).
                Insert(0.2f, giftBottom.transform.DOShakeRotation(1.5f, new Vector3(0, 0, 30), 20)).
                Insert(1.0f, giftTop.transform.DOScale(1.05f, 0.75f)).
                Insert(1.0f, giftBottom.transform.DOScale(1.05f, 0.75f)).
                Insert(1.3f, giftTop.transform.DOLocalJump(new Vector3(200, 0f, 0f), 150, 1, 0.7f).SetRelative()).
                Insert(1.3f, giftTop.transform.DORotate(new Vector3(0, 0, 1080), 1f, RotateMode.FastBeyond360)).
                
                Insert(1.5f, giftTop.DOFade(0f, 0.4f)).
                Insert(1.5f, giftBottom.DOFade(0f, 0.4f)).
                Insert(1.5f, giftRays1.DOFade(0f, 0.4f)).
                Insert(1.5f, giftRays2.DOFade(0f, 0.4f)).
                InsertCallback(1.3f, PlayStarParticleSystem);

            for (int i = 0; i < _activeRewardItems.Count; i++)
            {
                // A fresh local per pass, so each reveal callback captures its own item rather
                // than the loop variable.
                var rewardItem = _activeRewardItems[i];

                seq.
                    InsertCallback(1.5f, () => { rewardItem.reward.gameObject.SetActive(true); });

                // The reward is snapped to the gift's world position, then its local y is zeroed.
                // The tweens below therefore slide it along x from the gift to local 0, while it
                // hops 200 up and bounces back down.
                rewardItem.reward.transform.position = _globalGiftPosition;
                Vector3 localPosition = rewardItem.reward.transform.localPosition;
                localPosition.y = 0;
                rewardItem.reward.transform.localPosition = localPosition;

                seq.
                    Insert(1.5f, rewardItem.reward.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutSine)).
                    Insert(1.5f, rewardItem.reward.transform.DOLocalMoveY(200, 0.15f).SetEase(Ease.OutSine)).
                    Insert(1.65f, rewardItem.reward.transform.DOLocalMoveY(0, 0.35f).SetEase(Ease.OutBounce)).
                    Insert(1.5f, rewardItem.reward.transform.DOScale(0.5f, 0.5f).From()).
                    Insert(1.5f, rewardItem.icon.DOFade(0, 0.2f).From());


                // Sparkles play one after another, 0.3 s apart: item 0 at 2.0 s, item 1 at 2.3 s,
                // item 2 at 2.6 s. Each grows for 0.3 s, then shrinks for 0.3 s, while spinning
                // once over 0.6 s.
                float sparkleAnimationStartTime = 2f + i * 0.3f;

                seq.
                    Insert(sparkleAnimationStartTime,
                        rewardItem.sparkle.transform.DOScale(0, 0.3f).From().SetEase(Ease.OutSine)).
                    Insert(sparkleAnimationStartTime,
                        rewardItem.sparkle.transform.DORotate(new Vector3(0, 0, 360), 0.6f, RotateMode.FastBeyond360)
                            .SetEase(Ease.Linear)).
                    Insert(sparkleAnimationStartTime + 0.3f,
                        rewardItem.sparkle.transform.DOScale(0, 0.3f).SetEase(Ease.InSine));
            }

            // After the rewards settle, the claim button fades in and rises into place from 200
            // units below its current position.
            seq.Insert(2.9f, claimButtonGroup.DOFade(0, 0.3f).From()).
                Insert(2.9f, claimButtonGroup.transform.DOLocalMoveY(-200, 0.3f).From(true));

            return seq;
        }

        protected override Sequence CreateCloseSequence()
        {
            Sequence closeSequence = base.CreateCloseSequence();

            // Dark rays fade out at the start of the base close animation.
            closeSequence.Insert(0, darkRays.DOFade(0f, 0.3f));

            return closeSequence;
        }

        private void PlayStarParticleSystem()
        {
            starsParticleSystem.Play();
        }
        
        /// <summary>
        /// Looks up the city's localisation key by its index and returns the localised name.
        /// </summary>
        public string GetCityName(int city)
        {
            string cityNameLoca = _contentService.GetWorldCities().GetCityContentForIndex(city).GetWorldCityConfig().cityLocaKey;
            return L.Format(cityNameLoca);
        }

        /// <summary>
        /// Uses the city currently held by the city model. An unknown badge type logs an error and
        /// yields an empty string.
        /// </summary>
        private string GetDescriptionText(CityBadge.Type type)
        {
            string cityName = GetCityName(_cityModel.GetCityIndex());
            
            switch (type)
            {
                case CityBadge.Type.BeatAllTier1:
                    return L.Format(LocaKeys.CITY_mission_completionist_reward_beat_stage_1, cityName);
                case CityBadge.Type.BeatAllTier2:
                    return L.Format(LocaKeys.CITY_mission_completionist_reward_beat_stage_2, cityName);
                case CityBadge.Type.BeatAllTier3:
                    return L.Format(LocaKeys.CITY_mission_completionist_reward_beat_stage_3, cityName);
                case CityBadge.Type.BuildAllBuildings:
                    return L.Format(LocaKeys.CITY_mission_completionist_reward_rebuild_buildings, cityName);
                case CityBadge.Type.UpgradeAllFactories:
                    return L.Format(LocaKeys.CITY_mission_completionist_reward_upgrade_factories_v2, cityName);
                case CityBadge.Type.DoAllTrades:
                    return L.Format(LocaKeys.CITY_mission_completionist_reward_do_trades, cityName);
                default:
                    SBDebug.LogError("Unexpected badge type for description", type.ToString());
                    return string.Empty;
            }
        }
    }
}
