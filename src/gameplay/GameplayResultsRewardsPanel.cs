/*
 * Fills the results screen's reward panels from a gameplay result, then builds a DOTween sequence
 * that reveals them. ShowRewards has to run first: it switches each optional panel on or off, sets
 * its values, and records in private flags which rewards are present. It also remembers which
 * resource list elements hold the common, rare and epic amounts. CreateShowAnimation reads those
 * flags to stagger the one-time rewards, start the resource list, and then append any doubling
 * animations. The position getters and PlayDouble methods let a doubling flow find a panel and
 * multiply its shown value by two, returning Vector3.zero or doing nothing when the target is
 * missing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class GameplayResultsRewardsPanel : MonoBehaviour, IDoubleRewardItemContainer
    {
        [Space]
        public GameplayResultsRewardItem builderPanel;
        public Image builderImage;
        public TMPro.TextMeshProUGUI builderLabel;
        public BuilderDescriptionsConfig builderDescriptionsConfig;

        [Space]
        public GameplayResultsRewardItem coinsPanel;
        public GameplayResultsDoubleAnimation doubleCoinsAnimation;

        [Space]
        public GameplayResultsRewardItem dailyChallengePanel;
        public Image dailyChallengeImage;
        public TMPro.TextMeshProUGUI dailyChallengeLabel;
        public DailyChallengeItemDescriptionsConfig dailyChallengeDescriptionsConfig;

        [Space]
        public GameplayResultsRewardItem competitionResourcePanel;
        public Image competitionResourceImage;

        [Space]
        public ResourceListPanel resourceListPanel;
        public ResourceDescriptionConfig resourceDescriptionConfig;
        public GameplayResultsDoubleAnimation doubleResourcesAnimation;

        [Space]
        public GameplayResultPiggyBankItem piggyBank;

        /// <summary>
        /// These flags are written only inside the ShowRewards blocks whose panel reference is
        /// assigned, and CreateShowAnimation reads them. A reward whose panel is unassigned
        /// therefore never gets a flag set during the call and is not animated.
        /// </summary>
        bool _hasBuilder = false;
        bool _hasCoins = false;
        bool _hasDailyChallengeReward = false;
        bool _hasCompetitionResourceReward = false;
        bool _hasDoubleCoins = false;
        bool _hasDoubleResources = false;
        /// <summary>
        /// These references are filled from the resource list by type for the position and doubling
        /// methods below. They stay null when no resource of that type was gathered, and the last
        /// element of a given type wins if several match.
        /// </summary>
        private ResourceListElement _commonResourceItem;
        private ResourceListElement _rareResourceItem;
        private ResourceListElement _epicResourceItem;

        public void ShowRewards(GameplayResultsParameters data, Sprite competitionResourceSprite, TimedRewardsGameplaySnapshotModel timedRewardsGameplaySnapshotModel)
        {
            if (builderPanel != null)
            {
                _hasBuilder = data.collectedBuilder != null;
                builderPanel.gameObject.SetActive(_hasBuilder);

                if (_hasBuilder)
                {
                    builderImage.sprite = builderDescriptionsConfig.GetDescriptionForType(data.collectedBuilder.type).icon;
                    builderLabel.text = L.Format(LocaKeys.GENERAL_x_label, 1);
                }
            }

            if (coinsPanel != null)
            {
                // The coins panel shows whenever a one-time rewards object exists, even if its
                // coin count is zero.
                _hasCoins = data.oneTimeRewards != null;
                coinsPanel.gameObject.SetActive(_hasCoins);

                if (_hasCoins)
                {
                    coinsPanel.SetInitialValue(data.oneTimeRewards.coins);

                    // Doubling needs all three conditions: an assigned animation component, a
                    // non-null snapshot, and an active DoubleCoins timed reward. The bare
                    // component test uses Unity's object truthiness, so an unassigned or destroyed
                    // component counts as false.
                    _hasDoubleCoins = doubleCoinsAnimation && timedRewardsGameplaySnapshotModel != null && timedRewardsGameplaySnapshotModel.HasActiveRewardOfType(TimedRewardType.DoubleCoins);

                    if (_hasDoubleCoins)
                    {
                        doubleCoinsAnimation.doublableAnimatedItems = new GameplayResultsRewardItem[] { coinsPanel };
                    }
                }
            }

            if (dailyChallengePanel != null)
            {
                _hasDailyChallengeReward = data.dailyChallengeItemCollected.wasItemFound;
                dailyChallengePanel.gameObject.SetActive(_hasDailyChallengeReward);

                if (_hasDailyChallengeReward)
                {
                    // The objective index picks the description whose gameplay reward icon is
                    // shown.
                    dailyChallengeImage.sprite = dailyChallengeDescriptionsConfig.GetDescriptionByIndex(data.dailyChallengeItemCollected.objectiveIndex).gameplayRewardIcon;
                    dailyChallengeLabel.text = L.Format(LocaKeys.GENERAL_x_label, 1);
                }
            }

            if (competitionResourcePanel != null)
            {
                bool competitionIsActive = data.startParameters.IsPartOfTimedEventType(TimedEventConstants.Type.Competition);

                // The panel needs both a competition event and a positive amount. For example, an
                // amount of 0 during a competition keeps the panel hidden.
                _hasCompetitionResourceReward = competitionIsActive && data.competitionResourceAmount > 0;

                competitionResourcePanel.gameObject.SetActive(_hasCompetitionResourceReward);

                if (_hasCompetitionResourceReward)
                {
                    competitionResourceImage.sprite = competitionResourceSprite;
                    competitionResourcePanel.SetInitialValue(data.competitionResourceAmount);
                }
            }

            // Resources are handled only when some were gathered. Here the list panel is used
            // without the null check given to the other panels.
            if (data.gatheredResources != null && !data.gatheredResources.IsEmpty())
            {
                _hasDoubleResources = doubleResourcesAnimation && timedRewardsGameplaySnapshotModel != null
                    && timedRewardsGameplaySnapshotModel.HasActiveRewardOfType(TimedRewardType.DoubleResources);

                // The list must be rebuilt before the array below is sized, so that ActiveElements
                // reflects this result's resources.
                resourceListPanel.UpdateWithResources(data.gatheredResources, resourceDescriptionConfig, false, null);
                // The array is handed to the doubling animation before it is filled. Because both
                // hold the same array instance, the elements written in the loop are the ones the
                // animation later doubles.
                var doublableItems = new IMultipliableItem[resourceListPanel.ActiveElements.Count];
                if (doubleResourcesAnimation)
                {
                    doubleResourcesAnimation.doublableAnimatedItems = doublableItems;
                }

                for (int index = 0; index < resourceListPanel.ActiveElements.Count; index++)
                {
                    var element = resourceListPanel.ActiveElements[index];
                    doublableItems[index] = element;

                    // Besides joining the doublable array, each element is kept by resource type
                    // so the per-type getters can reach it.
                    if (element.ResourceType == Resource.Type.Common)
                    {
                        _commonResourceItem = element;
                    }
                    else if (element.ResourceType == Resource.Type.Rare)
                    {
                        _rareResourceItem = element;
                    }
                    else if (element.ResourceType == Resource.Type.Epic)
                    {
                        _epicResourceItem = element;
                    }
                }
            }

            if (piggyBank != null)
            {
                // A zero or negative amount hides the piggy bank, but its initial value is still
                // set.
                bool piggyBankActive = data.piggyBankRewardAmount > 0;
                piggyBank.gameObject.SetActive(piggyBankActive);
                piggyBank.SetInitialValue(data.piggyBankRewardAmount);
            }
        }

        public Sequence CreateShowAnimation()
        {
            var showSequence = TweenFactory.UISequence();

            // Each present one-time reward starts 0.1 s after the previous one. For example, with
            // a builder and coins, the builder starts at 0, the coins at 0.1, and the resource
            // list at 0.2.
            float insertionTime = 0;

            // One time rewards showing one by one
            if (_hasBuilder)
            {
                showSequence.Insert(insertionTime, builderPanel.CreateShowAnimation());
                insertionTime += 0.1f;
            }

            if (_hasCoins)
            {
                showSequence.Insert(insertionTime, coinsPanel.CreateShowAnimation());
                insertionTime += 0.1f;
            }

            if (_hasDailyChallengeReward)
            {
                showSequence.Insert(insertionTime, dailyChallengePanel.CreateShowAnimation());
                insertionTime += 0.1f;
            }

            if (_hasCompetitionResourceReward)
            {
                showSequence.Insert(insertionTime, competitionResourcePanel.CreateShowAnimation());
                insertionTime += 0.1f;
            }

            // Resources have individual animations and start all at once after one time rewards are shown.
            if (resourceListPanel)
            {
                // The resource list starts at the current offset, which is 0.1 s after the last
                // one-time reward began, not after it ended. With no one-time rewards it starts at
                // 0.
                showSequence.Insert(insertionTime, resourceListPanel.CreateShowAnimation());
            }

            if (_hasDoubleCoins)
            {
                // Append places the coin doubling after everything inserted so far, and any
                // resource doubling is appended after it, so the two play one after the other.
                showSequence.Append(doubleCoinsAnimation.CreateShowAnimation());
            }

            if (_hasDoubleResources)
            {
                showSequence.Append(doubleResourcesAnimation.CreateShowAnimation());
            }

            return showSequence;
        }

        public Vector3 GetCoinPosition()
        {
            // Vector3.zero is returned when the coins panel is unassigned, so callers get a
            // position even without a target.
            return coinsPanel ? coinsPanel.transform.position : Vector3.zero;
        }

        public void PlayDoubleCoinAnimation()
        {
            if (coinsPanel)
            {
                // The shown coin value is doubled, matching the DoubleCoins reward checked in
                // ShowRewards.
                coinsPanel.Multiply(2);
            }
        }

        public Vector3 GetPiggyPosition()
        {
            return piggyBank ? piggyBank.transform.position : Vector3.zero;
        }

        public void PlayDoublePiggyAnimation()
        {
            if (piggyBank)
            {
                // The piggy bank is doubled the same way, but only if the panel reference is
                // assigned.
                piggyBank.Multiply(2);
            }
        }

        public Vector3 GetCompetitionPosition()
        {
            // Vector3.zero is returned as the fallback when the competition panel is unassigned.
            return competitionResourcePanel ? competitionResourcePanel.transform.position : Vector3.zero;
        }

        public void PlayDoubleCompetitionAnimation()
        {
            if (competitionResourcePanel)
            {
                competitionResourcePanel.Multiply(2);
            }
        }

        public Vector3 GetCommonPosition()
        {
            // This is null, and yields Vector3.zero, until ShowRewards has found a common resource
            // element.
            return _commonResourceItem ? _commonResourceItem.transform.position : Vector3.zero;
        }

        public void PlayDoubleCommonAnimation()
        {
            if (_commonResourceItem)
            {
                // Nothing happens when no common resource was gathered.
                _commonResourceItem.Multiply(2);
            }
        }

        public Vector3 GetRarePosition()
        {
            // The rare element is found by ShowRewards, and Vector3.zero stands in when there is
            // none.
            return _rareResourceItem ? _rareResourceItem.transform.position : Vector3.zero;
        }

        public void PlayDoubleRareAnimation()
        {
            if (_rareResourceItem)
            {
                _rareResourceItem.Multiply(2);
            }
        }

        public Vector3 GetEpicPosition()
        {
            // The epic element follows the same rule, returning Vector3.zero until ShowRewards
            // assigns it.
            return _epicResourceItem ? _epicResourceItem.transform.position : Vector3.zero;
        }

        public void PlayDoubleEpicAnimation()
        {
            if (_epicResourceItem)
            {
                // The epic value is doubled only when an epic element was recorded.
                _epicResourceItem.Multiply(2);
            }
        }
    }
}
