/*
 * Displays one collection set and runs its claim flow. ShowData stores the set id and claimed
 * flag, switches the mastery, shadow and jackpot overlays, and passes each config collection with
 * its progress to the CollectionRow at the same index. TryClaimSet checks CanClaim, plays the
 * claim animation with input locked, and executes ClaimCollectionSetCommand for the stored id.
 * Only when a callback is supplied does it then invoke the callback and play the mastery
 * animation. TryClaimCollectionsRoutine claims claimable rows one at a time, waiting for each
 * rewards dialog before moving to the next row. Configure must run before either claim routine,
 * because both use the command factory and input blocker it stores.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using fenlevio.application;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CollectionSetPanel : MonoBehaviour, ICollectionSetPanel
    {
        /// <summary>
        /// Within this class only ShowData assigns this, so it stays unchanged after TryClaimSet
        /// until ShowData runs again; CanClaim refuses while it is true.
        /// </summary>
        public bool _isClaimed;
        public CollectablePieceUIConfig collectableUIConfig;

        public CanvasGroup collectionShadow;
        public CanvasGroup collectionMastery;
        public CanvasGroup collectionJackpot;

        [Range(0f, 1f)]
        public float puzzleStrength = 0.5f;

        public void Configure(CommandFactory commandFactory, IBlockInputEngine blockInputEngine)
        {
            _commandFactory = commandFactory;
            _blockInputEngine = blockInputEngine;
        }

        public List<CollectionRow> collections = new List<CollectionRow>();

        private CommandFactory _commandFactory;
        private IBlockInputEngine _blockInputEngine;
        /// <summary>
        /// Captured by ShowData and used as the argument to ClaimCollectionSetCommand, so
        /// TryClaimSet claims whichever set was shown last.
        /// </summary>
        private string _setId;
        /// <summary>
        /// Seconds of idle time appended to each set animation, so input stays blocked briefly
        /// after the visible motion ends.
        /// </summary>
        private const float PAUSE_INTERVAL = 0.3f;

        public void ShowData(CollectionSet collectionSetConfig, ICollectionSetProgressReadonly collectionSetProgress, Texture puzzleTexture)
        {
            _setId = collectionSetConfig.id;

            _isClaimed = collectionSetProgress.IsClaimed();

            // A claimed set shows the mastery and shadow overlays; an unclaimed set shows only the
            // jackpot.
            collectionMastery.gameObject.SetActive(_isClaimed);
            collectionShadow.gameObject.SetActive(_isClaimed);
            collectionJackpot.gameObject.SetActive(!_isClaimed);
            if (!_isClaimed)
            {
                // The claim animation leaves the jackpot at scale 1.2 and alpha 0, so these values
                // are restored before the jackpot is shown again for an unclaimed set.
                collectionJackpot.transform.localScale = new Vector3(1, 1, 1);
                collectionJackpot.alpha = 1f;
            }

            ImmutableList<ISingleCollectionProgressReadonly> collectionsProgress = collectionSetProgress.GetCollections();
            // Iterates over the config's collections but skips any index that has no row or no
            // progress entry. For example, 5 configured collections with 4 rows leaves the fifth
            // collection undisplayed.
            for (int i = 0; i < collectionSetConfig.collections.Count; i++)
            {
                if(i >= collections.Count || i >= collectionsProgress.Count)
                    continue;
                
                CollectionRow collectionRow = collections[i];
                ISingleCollectionProgressReadonly collectionProgress = collectionsProgress[i];
                Collection collectionConfig = collectionSetConfig.collections[i];
                collectionRow.ShowData(collectionConfig, collectionProgress, collectionProgress.IsClaimed(), _isClaimed, i, puzzleTexture, collectableUIConfig);
            }
        }

        public CollectablePiece GetPiece(int collectionSetIndex, int collectionIndex)
        {
            if (collectionSetIndex < collections.Count)
            {
                CollectionRow collectionRow = collections[collectionSetIndex];
                return collectionRow.GetPiece(collectionIndex);
            }
            
            // An index at or past the row count logs a warning and returns null, so callers must
            // handle a null piece.
            SBDebug.LogWarning("Tried to get Piece of invalid SetCollectionIndex: " + collectionSetIndex);
            return null;
        }

        /// <summary>
        /// Claimable only when no row is still Available (not yet collected) and the set is not
        /// already claimed; an empty row list counts as complete.
        /// </summary>
        public bool CanClaim()
        {
            for (int i = 0; i < collections.Count; i++)
            {
                CollectionRow collectionRow = collections[i];
                if (collectionRow.state == CollectionRowState.Available)
                    return false;
            }

            return !_isClaimed;
        }

        /// <summary>
        /// Every row's claim sequence starts together at time 0. The jackpot shrinks to 0.8 from
        /// 0.5 s to 0.7 s, then grows to 1.2 while fading out from 0.7 s to 1.0 s. Input stays
        /// locked until the sequence, including the trailing pause, completes.
        /// </summary>
        private IEnumerator ShowClaimAnimRoutine()
        {
            BlockInputToken token = _blockInputEngine.LockInput("Set Claim Anim");

            Sequence seq = TweenFactory.UISequence();

            for (int i = 0; i < collections.Count; i++)
            {
                CollectionRow collectionRow = collections[i];
                Sequence claimSequence = collectionRow.ClaimAnimSequence();
                seq.Insert(0, claimSequence);
            }
            seq.Insert(0.5f, collectionJackpot.gameObject.transform.DOScale(0.8f, 0.2f));
            seq.Insert(0.7f, collectionJackpot.gameObject.transform.DOScale(1.2f, 0.3f));
            seq.Insert(0.7f, collectionJackpot.DOFade(0, 0.3f));
            seq.AppendInterval(PAUSE_INTERVAL);

            yield return seq.WaitForCompletion();

            _blockInputEngine.UnlockInput(token);
        }

        private IEnumerator ShowMasteryAnimRoutine()
        {
            BlockInputToken token = _blockInputEngine.LockInput("Set Mastery Anim");
            
            Sequence seq = TweenFactory.UISequence();
            // The overlays are inactive while the set is unclaimed, so they are activated at alpha
            // 0 when the sequence starts and then fade in instead of popping into view.
            seq.OnStart(() =>
            {
                collectionMastery.gameObject.SetActive(true);
                collectionMastery.alpha = 0;
                collectionShadow.gameObject.SetActive(true);
                collectionShadow.alpha = 0;
            });
            seq.Insert(0f, collectionMastery.DOFade(1, 0.5f));
            seq.Insert(0f, collectionShadow.DOFade(1, 0.5f));
            
            // Mastery grows to scale 2 over 0.3 s, then settles back to 1 with an OutBack
            // overshoot over 0.2 s, which ends together with the 0.5 s fades.
            seq.Insert(0f, collectionMastery.gameObject.transform.DOScale(2f, 0.3f));
            seq.Insert(0.3f, collectionMastery.gameObject.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack));
            seq.AppendInterval(PAUSE_INTERVAL);

            yield return seq.WaitForCompletion();

            _blockInputEngine.UnlockInput(token);
        }

        /// <summary>
        /// Ends without effect if CanClaim is false. The animation plays before the command runs,
        /// and the mastery animation is skipped when no callback is passed.
        /// </summary>
        public IEnumerator TryClaimSet(System.Action onSuccess = null)
        {
            if (!CanClaim())
                yield break;

            yield return StartCoroutine(ShowClaimAnimRoutine());

            ClaimCollectionSetCommand claimSetCommand = _commandFactory.Get<ClaimCollectionSetCommand>();
            yield return claimSetCommand.ExecuteAsync(_setId);

            if (onSuccess != null)
            {
                onSuccess();
                yield return StartCoroutine(ShowMasteryAnimRoutine());
            }
        }

        /// <summary>
        /// Uses the setId argument rather than the stored id. The loop index i is the row index
        /// passed to ClaimCollectionCommand. Because each step is yielded, the rows' animations and
        /// dialogs run strictly in sequence.
        /// </summary>
        public IEnumerator TryClaimCollectionsRoutine(string setId)
        {
            for (int i = 0; i < collections.Count; i++)
            {
                var collectionRow = collections[i];
                if (collectionRow.CanClaim())
                {
                    Sequence claimAnim = collectionRow.CollectedAnimSequence();
                    yield return claimAnim.WaitForCompletion();

                    ClaimCollectionCommand claimCollectionCommand = _commandFactory.Get<ClaimCollectionCommand>();
                    List<RewardItemConfig> rewards = claimCollectionCommand.Execute(setId, i);

                    var dialogConfig = new RewardsPanel.Config
                    {
                        hasOpenBoxPhase = false,
                        titleText = L.Format(LocaKeys.COLLECTIONS_row_rewards_title),
                        descriptionText = L.Format(LocaKeys.COLLECTIONS_row_rewards_description)
                    };

                    yield return
                        _commandFactory.Get<ShowModalDialogCommand<RewardsDialogRoot>>()
                            .ExecuteAsync(root => root.Configure(rewards, 
                                    L.Format(LocaKeys.COLLECTIONS_row_rewards_header), 
                                    dialogConfig),
                                null);
                }
            }
        }
    }
}
