/*
 * Shows one collection as a row of puzzle pieces with a checkmark, background and rewards box, and
 * animates it between the Available, Collected and Claimed row states. ShowData fills in the
 * pieces and sets the state without animation, while ClaimAnimSequence and CollectedAnimSequence
 * return tween sequences for the caller to play. Both paths go through UpdateState, which sets
 * each image's alpha and visibility through insertFadeInAnim. UpdateState also reads the per-state
 * view entries that ShowData caches, so ShowData must run before either animation. CanClaim checks
 * the row state together with the pieces' states.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;
using Color = UnityEngine.Color;
using Vector3 = UnityEngine.Vector3;

namespace fenlevio.city
{
    public class CollectionRow : MonoBehaviour
    {
        public List<CollectablePiece> pieces = new List<CollectablePiece>();
        public List<Image> rewardsBoxImages = new List<Image>();
        public Image collectedCheckmark;
        public GameObject checkmark;
        public Image backgroundImage;
        public GameObject rewardsBox;
        public RectTransform collectionRowRect;

        /// <summary>
        /// With animation, this only changes when the tween sequence completes, so CanClaim keeps
        /// seeing the old state until then.
        /// </summary>
        [HideInInspector] public CollectionRowState state;

        /// <summary>
        /// Per-state view entries filled by ShowData; UpdateState reads their scale.
        /// </summary>
        private CollectionRowViewUIConfigEntry _availableUIConfig;
        private CollectionRowViewUIConfigEntry _collectedUIConfig;
        private CollectionRowViewUIConfigEntry _claimedUIConfig;


        const float PUZZLE_REVEAL_DURATION = 0.5f;
        const float PAUSE_INTERVAL = 0.3f;

        public void ShowData(Collection singleCollectionConfig,
            ISingleCollectionProgressReadonly singleCollectionProgress,
            bool isCollected,
            bool isClaimed,
            int column,
            Texture puzzleTexture,
            CollectablePieceUIConfig uiConfig)
        {
            _availableUIConfig = uiConfig.GetDescriptionForRowView(CollectionRowState.Available);
            _collectedUIConfig = uiConfig.GetDescriptionForRowView(CollectionRowState.Collected);
            _claimedUIConfig = uiConfig.GetDescriptionForRowView(CollectionRowState.Claimed);

            // Only indices present in both the config and the pieces list are shown. Extra
            // collectables or extra pieces are left untouched.
            for (int i = 0; i < singleCollectionConfig.collectables.Length; i++)
            {
                if (i < pieces.Count)
                {
                    var collected = singleCollectionProgress.GetCollectables();
                    pieces[i].ShowData(singleCollectionConfig.GetRarity(i),
                        collected[i],
                        singleCollectionProgress.IsClaimed(),
                        column,
                        i,
                        puzzleTexture,
                        uiConfig);
                }
            }

            // Claimed takes precedence over Collected; the row is Available only when neither flag
            // is set.
            state = isClaimed ? CollectionRowState.Claimed : (isCollected ? CollectionRowState.Collected : CollectionRowState.Available);
            UpdateState(state);
        }

        /// <summary>
        /// Sets each row element's alpha and visibility and the row's scale for newState, either at
        /// once or as tweens starting at delay. Example for Collected: the rewards box images fade
        /// to 0, the background and checkmark fade to 1, and the checkmark pops in from scale 0
        /// over 0.6s.
        /// </summary>
        private Sequence UpdateState(CollectionRowState newState, bool animated = false, float delay = 0f)
        {
            var sequence = animated ? TweenFactory.UISequence() : null;

            float rewardsAlpha = 0f;
            float checkmarkAlpha = 0f;
            float scale = 0f;

            // All three objects are switched on first so their fades can play. Each fade's end
            // callback hides its object again when the target alpha is at or below 0.05.
            collectedCheckmark.gameObject.SetActive(true);
            rewardsBox.SetActive(true);
            backgroundImage.gameObject.SetActive(true);

            switch (newState)
            {
                case CollectionRowState.Available:
                    rewardsAlpha = 1f;
                    checkmarkAlpha = 1f;
                    sequence.Insert(delay, insertFadeInAnim(collectedCheckmark, 0.1f, 0f, animated));
                    scale = _availableUIConfig.scale;
                    break;
                case CollectionRowState.Collected:
                    rewardsAlpha = 0f;
                    checkmarkAlpha = 1f;
                    sequence.Insert(delay, insertFadeInAnim(collectedCheckmark, 0.25f, 1f, animated));
                    sequence.Insert(delay, checkmark.transform.DOScale(0, 0.6f).From().SetEase(Ease.InOutBack));
                    scale = _collectedUIConfig.scale;
                    break;
                case CollectionRowState.Claimed:
                    rewardsAlpha = 0f;
                    checkmarkAlpha = 0f;
                    sequence.Insert(delay, insertFadeInAnim(collectedCheckmark, 0.25f, 0f, animated));
                    scale = _claimedUIConfig.scale;
                    break;
            }

            foreach (Image image in rewardsBoxImages)
            {
                sequence.Insert(delay, insertFadeInAnim(image, 0.25f, rewardsAlpha, animated));
            }

            sequence.Insert(delay, insertFadeInAnim(backgroundImage, 0.12f, checkmarkAlpha, animated));

            // x and y come from the state's scale entry; z is set to 0.
            var scaleVector = new Vector3(scale, scale, 0);

            if (animated)
            {
                sequence.Insert(delay, collectionRowRect.transform.DOScale(scaleVector, 0.25f).SetEase(Ease.InBack));
                sequence.OnComplete(() => { state = newState; });
            }
            else
            {
                collectionRowRect.localScale = scaleVector;
                state = newState;
            }

            return sequence;
        }

        /// <summary>
        /// Sets an image's alpha and whether it is active. When animated, it fades over duration
        /// (InBack when fading out, OutBack when fading in), then snaps the alpha and sets the
        /// active flag at the end. Otherwise it applies both at once and returns an empty sequence.
        /// </summary>
        private Sequence insertFadeInAnim(Image animatedImage, float duration, float alpha, bool animated = false)
        {
            var sequence = TweenFactory.UISequence();

            var callback = new TweenCallback(() =>
            {
                animatedImage.color = new Color(animatedImage.color.r, animatedImage.color.g, animatedImage.color.b, alpha);
                // Images at or below alpha 0.05 are deactivated rather than left nearly
                // transparent.
                animatedImage.gameObject.SetActive(alpha > 0.05f);
            });

            if (animated)
            {
                var easing = alpha < .05f ? Ease.InBack : Ease.OutBack;

                sequence.Insert(0, animatedImage.DOFade(alpha, duration).SetEase(easing));

                sequence.InsertCallback(duration, callback);
                return sequence;
            }

            callback();
            return sequence;
        }

        /// <summary>
        /// Logs a warning and returns null when the index is at or past pieces.Count.
        /// </summary>
        public CollectablePiece GetPiece(int collectableIndex)
        {
            if (collectableIndex < pieces.Count)
            {
                return pieces[collectableIndex];
            }

            SBDebug.LogWarning($"Tried to get Piece of invalid SetCollectionIndex: {collectableIndex}");
            return null;
        }

        /// <summary>
        /// Counts the pieces still in the Available piece state.
        /// </summary>
        private int CountMissing()
        {
            int missing = 0;
            for (int i = 0; i < pieces.Count; i++)
            {
                CollectablePiece piece = pieces[i];
                if (piece.state == CollectablePieceState.Available)
                {
                    missing += 1;
                }
            }

            return missing;
        }

        /// <summary>
        /// A row is claimable only while the row itself is Available and no piece is still
        /// Available.
        /// </summary>
        public bool CanClaim()
        {
            return state == CollectionRowState.Available && CountMissing() == 0;
        }

        /// <summary>
        /// Animated switch to Claimed, followed by a PAUSE_INTERVAL pause. The state field updates
        /// only when the switch's tweens finish.
        /// </summary>
        public Sequence ClaimAnimSequence()
        {
            Sequence claimSequence = UpdateState(CollectionRowState.Claimed, true);

            claimSequence.AppendInterval(PAUSE_INTERVAL);
            return claimSequence;
        }

        /// <summary>
        /// All pieces start turning to Claimed at 0 and take PUZZLE_REVEAL_DURATION. The row's own
        /// switch to Collected is delayed by that same duration, so it begins once the pieces are
        /// revealed, and a PAUSE_INTERVAL pause is appended.
        /// </summary>
        public Sequence CollectedAnimSequence()
        {
            var collectedSequence = TweenFactory.UISequence();

            //puzzles claimed
            for (int i = 0; i < pieces.Count; i++)
            {
                CollectablePiece c = pieces[i];
                collectedSequence.Insert(0.0f, c.ChangeState(CollectablePieceState.Claimed, true, PUZZLE_REVEAL_DURATION));
            }

            //collection state
            collectedSequence.Insert(0.0f,
                UpdateState(CollectionRowState.Collected, true, PUZZLE_REVEAL_DURATION)); 

            //wait
            collectedSequence.AppendInterval(PAUSE_INTERVAL);
            
            return collectedSequence;
        }
    }
}
