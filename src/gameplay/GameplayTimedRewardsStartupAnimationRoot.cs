/*
 * Plays an overlay that announces the timed rewards active in the gameplay snapshot. On
 * construction it puts one icon per active reward type into the horizontal container. The open
 * sequence brings in the background panel and rays, slides the icons in with staggered timing, and
 * calls Dismiss after a half-second hold. The close sequence flies each icon to its on-screen
 * target, which is a boost button or a top-bar coins or resources icon. On arrival it plays a
 * rising-pitch impact sound and the item's impact animation, and turns on the matching indicator
 * in that view. Both sequences read _rewardItems in the same order.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class GameplayTimedRewardsStartupAnimationRoot : AnimatedModalSceneRoot
    {
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject] protected TimedRewardsGameplaySnapshotModel _timedRewardsGameplaySnapshotModel;
        [Inject] protected ITimedRewardDescriptionConfig _timedRewardDescriptionConfig;

        public Image backgroundPanel;
        public GameplayTimedRewardsStartupAnimationItem rewardItemPrefab;
        public UIRingShape rays;
        public HorizontalLayoutGroup iconContainer;

        /// <summary>
        /// Pairs each active reward type with its spawned item. The list index sets the stagger
        /// delays and the impact sound pitch.
        /// </summary>
        private readonly List<RewardItem> _rewardItems = new List<RewardItem>();

        public override ModalSceneType ModalSceneType => ModalSceneType.Overlay;

        public override void OnPostConstruct()
        {
            base.OnPostConstruct();
            // The items must exist before either sequence is built, because both sequences loop
            // over _rewardItems.
            CreateItems();
        }

        protected override Sequence CreateOpenSequence()
        {
            // The background fades in and stretches vertically from zero over 0.3 s. The rays pop
            // in from 0.2 s to 0.4 s.
            Sequence sequence = base.CreateOpenSequence()
                                    .InsertCallback(0.0f, PlayMagicSound)
                                    .Insert(0.0f, backgroundPanel.DOFade(0.0f, 0.30f).From())
                                    .Insert(0.0f, backgroundPanel.transform.DOScaleY(0.0f, 0.30f).From())
                                    .Insert(0.2f, rays.DOFade(0.0f, 0.20f).From())
                                    .Insert(0.2f, rays.transform.DOScale(0.0f, 0.20f).From());

            for (int i = 0; i < _rewardItems.Count; i++)
            {
                RewardItem rewardItem = _rewardItems[i];
                GameplayTimedRewardsStartupAnimationItem item = rewardItem.uiItem;

                // Icon i starts at 0.1 + 0.05*i s, so the third icon starts at 0.2 s. It slides in
                // from 100 units to the right of its layout position and fades in over 0.1 s.
                // From(true) makes that 100-unit offset relative.
                sequence.Insert(0.1f + (i * 0.05f), item.icon.transform.DOLocalMoveX(100.0f, 0.30f, false).From(true));
                sequence.Insert(0.1f + (i * 0.05f), item.icon.DOFade(0.0f, 0.1f).From());
            }

            // AppendInterval runs after every inserted tween ends, so the finished layout is held
            // for 0.5 s before Dismiss runs.
            sequence.AppendInterval(0.5f)
                    .AppendCallback(Dismiss);

            return sequence;
        }

        protected override Sequence CreateCloseSequence()
        {
            Sequence sequence =
                TweenFactory
                    .UISequence()
                    .SetRecyclable()
                    .SetAutoKill()
                    .Insert(0.0f, rays.DOFade(0.0f, 0.2f));

            for (int i = 0; i < _rewardItems.Count; i++)
            {
                RewardItem rewardItem = _rewardItems[i];
                GameplayTimedRewardsStartupAnimationItem item = rewardItem.uiItem;
                // The target is a world position, which is why the moves below use DOMoveX and
                // DOMoveY rather than local moves.
                Vector2 target = GetTargetPositionForTimedReward(rewardItem.type);
                // Icons leave 0.2 s apart. Each flight takes 0.5 s, shrinks the icon to half size
                // over its last 0.2 s and fades it out in its final 0.05 s. For example, the
                // second icon leaves at 0.2 s and arrives at 0.7 s.
                float delay = i * 0.2f;
                // The index is copied into a per-iteration local so each lambda captures its own
                // value and not the shared for-loop variable.
                int soundIndex = i;

                sequence.Insert(delay,
                               item.icon.transform.DOMoveX(target.x, 0.5f, false).SetEase(Ease.InBack))
                        .Insert(delay,
                               item.icon.transform.DOMoveY(target.y, 0.5f, false).SetEase(Ease.InBack))
                        .Insert(0.3f + delay, item.icon.transform.DOScale(0.5f, 0.2f))
                        .Insert(0.45f + delay, item.icon.DOFade(0.0f, 0.05f))
                        .InsertCallback(0.5f + delay, () => PlayImpactSound(soundIndex))
                        .InsertCallback(0.5f + delay, () => ShowTimedRewardOnTarget(rewardItem.type))
                        .Insert(0.5f + delay, item.PlayImpactAnimation());
            }

            // The background fades out over the final 0.2 s of the sequence, however long the icon
            // flights make it.
            sequence.InsertAlignedToEnd(backgroundPanel.DOFade(0.0f, 0.20f));

            return sequence;
        }

        /// <summary>
        /// Turns on the active indicator at the spot an icon flies to. The branches mirror
        /// GetTargetPositionForTimedReward, so a new reward type needs a case in both methods.
        /// </summary>
        private static void ShowTimedRewardOnTarget(TimedRewardType timedRewardType)
        {
            if (TimedRewardTypeHelper.IsBoosterTimedReward(timedRewardType))
            {
                BoostType boostType = TimedRewardTypeHelper.GetBoostTypeFromRewardType(timedRewardType);
                GameplayBottomView bottomView = SceneRoot.GetInstance<GameplayUIRoot>()
                                                         .GetBottomView();

                bottomView.ShowActiveTimedRewardOnBoostButton(boostType);
            }
            else if (timedRewardType == TimedRewardType.DoubleCoins)
            {
                GameplayTopView topView = SceneRoot.GetInstance<GameplayUIRoot>()
                                                   .GetTopView();

                topView.ShowActiveTimedRewardCoinsIcon();
            }
            else if (timedRewardType == TimedRewardType.DoubleResources)
            {
                GameplayTopView topView = SceneRoot.GetInstance<GameplayUIRoot>()
                                                   .GetTopView();

                topView.ShowActiveTimedRewardResourceIcon();
            }
            else
            {
                SBDebug.LogWarning("Invalid timed reward type for target", timedRewardType.ToString());
            }
        }

        private void CreateItems()
        {
            // Clones copy the template's inactive state, so each clone is activated explicitly
            // after Instantiate.
            rewardItemPrefab.gameObject.SetActive(false);

            List<TimedRewardType> activeTimedRewards =
                _timedRewardsGameplaySnapshotModel.GetActiveRewardTypes();

            foreach (TimedRewardType timedRewardType in activeTimedRewards)
            {
                GameplayTimedRewardsStartupAnimationItem item =
                    Instantiate(rewardItemPrefab, iconContainer.transform);

                item.gameObject.SetActive(true);

                item.icon.sprite =
                    _timedRewardDescriptionConfig.GetConfigTimedRewardItemType(timedRewardType)
                                                 .iconSprite;

                _rewardItems.Add(
                    new RewardItem
                    {
                        type = timedRewardType,
                        uiItem = item
                    });
            }
        }

        /// <summary>
        /// Looks up the world position of the reward's target. The Vector3 drops its z on return as
        /// a Vector2. An unrecognised type logs a warning and falls back to the world origin.
        /// </summary>
        private static Vector2 GetTargetPositionForTimedReward(TimedRewardType timedRewardType)
        {
            Vector3 position;

            if (TimedRewardTypeHelper.IsBoosterTimedReward(timedRewardType))
            {
                BoostType boostType = TimedRewardTypeHelper.GetBoostTypeFromRewardType(timedRewardType);
                GameplayBottomView bottomView = SceneRoot.GetInstance<GameplayUIRoot>()
                                                         .GetBottomView();

                position = bottomView.GetBoostButtonWorldPosition(boostType);
            }
            else if (timedRewardType == TimedRewardType.DoubleCoins)
            {
                GameplayTopView topView = SceneRoot.GetInstance<GameplayUIRoot>()
                                                   .GetTopView();

                position = topView.GetTimedRewardCoinsWorldPosition();
            }
            else if (timedRewardType == TimedRewardType.DoubleResources)
            {
                GameplayTopView topView = SceneRoot.GetInstance<GameplayUIRoot>()
                                                   .GetTopView();

                position = topView.GetTimedRewardResourceWorldPosition();
            }
            else
            {
                SBDebug.LogWarning("Unable to get target position for timed reward type", timedRewardType.ToString());
                position = Vector3.zero;
            }

            return position;
        }

        private void PlayMagicSound()
        {
            _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.UI.REWARD_HIGHLIGHT, true);
        }

        private void PlayImpactSound(int index)
        {
            // Converts the semitone offset for this arrival index into a pitch multiplier through
            // PitchHelper.
            float pitch = PitchHelper.GetPitch(GetPitchSemitones(index));

            _gameplayNoAllocCommands.PlaySoundCommand.Execute(
                new PlaySoundCommand.Data().ConfigureAsSFX(
                    Sounds.Gameplay.UI_EXTRA_SHOTS_IMPACT,
                    1.0f,
                    pitch,
                    1,
                    false));
        }

        /// <summary>
        /// The pitch rises with arrival order. Indices 0 to 4 map to 2, 4, 6, 7 and 9 semitones,
        /// and every later index stays at 9.
        /// </summary>
        private static int GetPitchSemitones(int index)
        {
            switch (index)
            {
                case 0:
                    return 2;
                case 1:
                    return 4;
                case 2:
                    return 6;
                case 3:
                    return 7;
                case 4:
                    return 9;
                default:
                    return 9;
            }
        }

        private struct RewardItem
        {
            public TimedRewardType type;
            public GameplayTimedRewardsStartupAnimationItem uiItem;
        }
    }
}
