/*
 * Once every collection set is claimed, turns the collectables left over into consolation prizes
 * and shows them in a rewards dialog. Unclaimed collectables are first converted into duplicates,
 * then the duplicate counts per rarity are read for the description text. After that the claim
 * command produces the prize list, which the dialog displays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Coroutines;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class ShowConsolationPrizeRewardsCommand : BaseAsyncCommand
    {
        [Inject] protected UserDataModel _userDataModel;

        /// <summary>
        /// Hides the base ExecuteAsync so the caller can pass a callback through to the rewards
        /// dialog.
        /// </summary>
        public new Coroutine ExecuteAsync(
            Action<RewardsDialogRoot> beforeDismissCallback = null)
        {
            return StartCoroutine(Run(beforeDismissCallback));
        }

        IEnumerator Run(Action<RewardsDialogRoot> beforeDismissCallback = null)
        {
            var collectionProgress = _userDataModel.GetProgress().GetCollectionsProgress();
            bool hasDuplicates = collectionProgress.CountAmountOfDuplicates() > 0;
            bool hasUnclaimed = collectionProgress.CountAmountOfUnclaimedCollectables() > 0;
            bool hasNotDistributedCollectables = hasDuplicates || hasUnclaimed;

            //This command should only be called if the collection is complete
            if(!collectionProgress.IsComplete() || !hasNotDistributedCollectables)
            {
                yield break;
            }

            //set up state before the rewards dialog gets shown
            var convertCommand = _commandFactory.Get<ConvertUnclaimedCollectiblesToDuplicatesCommand>();
            // Converting first means the duplicate counts read next also include what had been
            // unclaimed.
            convertCommand.Execute();

            // These counts are read after the conversion and before the claim command runs, so the
            // description shows the amounts present at that point.
            var numC = collectionProgress.CountDuplicatesOfRarity(CollectionsRarity.C);
            var numR = collectionProgress.CountDuplicatesOfRarity(CollectionsRarity.R);
            var numE = collectionProgress.CountDuplicatesOfRarity(CollectionsRarity.E);
            var numL = collectionProgress.CountDuplicatesOfRarity(CollectionsRarity.L);

            var claimCommand = _commandFactory.Get<ClaimCollectionConsolationPrizes>();
            List<RewardItemConfig> prizes = claimCommand.Execute();
            var dialogConfig = new RewardsPanel.Config
            {
                hasOpenBoxPhase = false,
                titleText = L.Format(LocaKeys.COLLECTIONS_consolation_rewards_title),
                descriptionText = L.Format(LocaKeys.COLLECTIONS_consolation_rewards_description, numC, numR, numE, numL)
            };

            //show dialog
            yield return _commandFactory.Get<ShowModalDialogCommand<RewardsDialogRoot>>()
                                        .ExecuteAsync((root) => {
                                                          root.Configure(prizes,
                                                                         L.Format(LocaKeys.COLLECTIONS_consolation_rewards_header),
                                                                         dialogConfig);
                                                      },
                                                      beforeDismissCallback: beforeDismissCallback);
        }
    }
}
