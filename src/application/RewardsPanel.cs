/*
 * Builds and animates a rewards panel. Configure creates one item per reward in one or two rows,
 * then applies the texts, box sprites and optional open-box phase. With that phase, the rows start
 * invisible and the closed box shakes in a loop until CreateOpenBoxSequence changes the state.
 * CreateShowRewardsSequence then reveals the rows and makes each item jump out of the opened box.
 * The sequence builders return DOTween sequences for the caller to play and order, and ShowDouble
 * plays a staggered effect on every item.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using fenlevio.foundation;

namespace fenlevio.application {
    public class RewardsPanel : MonoBehaviour {
        public struct Config {
            public bool hasOpenBoxPhase;
            public string titleText;
            public string descriptionText;
            public Sprite closedBoxSprite;
            public Sprite openedBoxSprite;
        }

        /// <summary>
        /// The shake loop runs only while the state is BoxShaking.
        /// </summary>
        private enum PanelState {
            None,
            Setup,
            BoxShaking,
            BoxOpening,
            ShowingRewards
        }

        [Header("Reward item layout")]
        public RewardsDialogItemBehaviour rewardItemPrefab;
        public HorizontalLayoutGroup topRewardRow;
        public HorizontalLayoutGroup bottomRewardRow;

        [Header("Animation")]
        public Transform rewardBoxContainer;

        public Image rewardBoxClosed;
        public Image rewardBoxOpened;
        public CanvasGroup topRewardRowCanvasGroup;
        public CanvasGroup bottomRewardRowCanvasGroup;

        [Header("Localization")]
        public TextMeshProUGUI messageLabel;

        public TextMeshProUGUI infoLabel;

        private PanelState _state = PanelState.None;
        private bool _hasOpenBoxPhase = false;
        /// <summary>
        /// Items in creation order; the index drives the row split and the reveal and jump delays.
        /// Configure appends without clearing, so calling it twice keeps the earlier items.
        /// </summary>
        private List<RewardsDialogItemBehaviour> _addedItems = new List<RewardsDialogItemBehaviour>();

        public void Configure(List<RewardItemConfig> rewardItemList, Config config, Dictionary<string, HatIconDescriptionConfig> hatIconDescriptionConfigs = null) {
            bool belongsToTopRow = true;
            // More than three rewards are split across two rows; otherwise the bottom row is
            // hidden and every item goes on top.
            bool hasMultipleRows = rewardItemList.Count > 3;

            if (!hasMultipleRows) {
                bottomRewardRow.gameObject.SetActive(false);
            }

            foreach (RewardItemConfig entry in rewardItemList) {
                HorizontalLayoutGroup targetRow = belongsToTopRow ? topRewardRow : bottomRewardRow;
                RewardsDialogItemBehaviour newItem = Object.Instantiate(rewardItemPrefab, targetRow.transform);
                HatIconDescriptionConfig iconDescriptionConfig = null;
                // Hat items look up their icon description by itemId when a dictionary is given,
                // and the dictionary indexer throws if that id is missing.
                if (entry.IsHat && hatIconDescriptionConfigs != null) {
                    iconDescriptionConfig = hatIconDescriptionConfigs[entry.itemId];
                }

                newItem.ConfigureWithRewardItemConfig(entry, iconDescriptionConfig, config.hasOpenBoxPhase);

                _addedItems.Add(newItem);

                // Rows switch once half the rewards, rounded up, are placed. For example, 5
                // rewards put 3 on top and 2 below, and 4 rewards put 2 in each row.
                if (hasMultipleRows && _addedItems.Count >= Mathf.Ceil(rewardItemList.Count / 2f)) {
                    belongsToTopRow = false;
                }
            }

            // A single reward is drawn at 1.5 times its size.
            if (_addedItems.Count == 1) {
                _addedItems[0].transform.localScale = Vector3.one * 1.5f;
            }

            ApplyConfig(config);
        }

        private void ApplyConfig(Config config) {
            _hasOpenBoxPhase = config.hasOpenBoxPhase;
            rewardBoxContainer.gameObject.SetActive(_hasOpenBoxPhase);

            // With the open-box phase, the rows and the opened box start fully transparent and the
            // closed box starts shaking at once. CreateShowRewardsSequence and
            // CreateOpenBoxSequence reveal them later.
            if (_hasOpenBoxPhase) {
                topRewardRowCanvasGroup.alpha = 0;
                bottomRewardRowCanvasGroup.alpha = 0;
                rewardBoxOpened.color = new Color(1f, 1f, 1f, 0f);
                StartCoroutine(ShakeClosedBoxRoutine());
            }

            messageLabel.text = config.titleText;
            infoLabel.text = config.descriptionText;
            rewardBoxClosed.sprite = config.closedBoxSprite;
            rewardBoxOpened.sprite = config.openedBoxSprite;
        }

        //all of these methods are public for tests
        public bool HasOpenBoxPhase() {
            return _hasOpenBoxPhase;
        }

        public Sequence CreateBoxInSequence() {
            Sequence sequence = TweenFactory.UISequence();

            // From() animates the scale from 0 up to the current scale over 0.3 s with a bounce.
            sequence.Append(
                rewardBoxContainer.DOScale(0f, 0.3f).From().SetEase(Ease.OutBounce)
            );

            return sequence;
        }

        public System.Collections.IEnumerator ShakeClosedBoxRoutine() {
            float shakePower = 5;
            // This 5-unit x offset is the only horizontal move, since the tweens below change only
            // y and the z rotation.
            rewardBoxClosed.transform.localPosition += new Vector3(shakePower, 0f, 0f);
            // Auto-kill is off so the same sequence can be restarted on each loop. It hops 100, 50
            // and 25 units, each up and down in 0.1 s, while tilting 20, then -10, then 0 degrees.
            // A 1 s pause follows, so one cycle lasts 1.6 s.
            Sequence sequence = TweenFactory.UISequence().SetAutoKill(false);
            sequence.Insert(0f, rewardBoxClosed.transform.DOLocalMoveY(100, 0.10f).SetEase(Ease.OutQuad));
            sequence.Insert(0.1f, rewardBoxClosed.transform.DOLocalMoveY(0, 0.10f).SetEase(Ease.InQuad));
            sequence.Insert(0.2f, rewardBoxClosed.transform.DOLocalMoveY(50, 0.10f).SetEase(Ease.OutQuad));
            sequence.Insert(0.3f, rewardBoxClosed.transform.DOLocalMoveY(0, 0.10f).SetEase(Ease.InQuad));
            sequence.Insert(0.4f, rewardBoxClosed.transform.DOLocalMoveY(25, 0.10f).SetEase(Ease.OutQuad));
            sequence.Insert(0.5f, rewardBoxClosed.transform.DOLocalMoveY(0, 0.10f).SetEase(Ease.InQuad));

            sequence.Insert(0.0f, rewardBoxClosed.transform.DOLocalRotate(new Vector3(0f, 0f, 20f), 0.2f).SetEase(Ease.InOutQuad));
            sequence.Insert(0.2f, rewardBoxClosed.transform.DOLocalRotate(new Vector3(0f, 0f, -10f), 0.2f).SetEase(Ease.InOutQuad));
            sequence.Insert(0.4f, rewardBoxClosed.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.2f).SetEase(Ease.InOutQuad));
            sequence.AppendInterval(1.0f);

            _state = PanelState.BoxShaking;

            // The state is checked only after a full cycle, so after CreateOpenBoxSequence sets
            // BoxOpening the current cycle still finishes.
            while (_state == PanelState.BoxShaking) {
                yield return sequence.WaitForCompletion();
                sequence.Restart(true, -1f);
            }
        }

        public Sequence CreateShowRewardsSequence() {
            Sequence sequence = TweenFactory.UISequence();

            // Runs at the start of the sequence and makes both rows visible. Item i flashes after
            // 0.2 + 0.15·i s, so the third item flashes at 0.5 s.
            sequence.AppendCallback(() => {
                topRewardRowCanvasGroup.alpha = 1;
                bottomRewardRowCanvasGroup.alpha = 1;

                for (int i = 0; i < _addedItems.Count; i++) {
                    _addedItems[i].FlashRevealUnrolledType(0.2f + (i * 0.15f));
                }
            });

            for (int i = 0; i < _addedItems.Count; i++) {
                // Item i starts its jump from the opened box's world position at 0.05·i s, so the
                // items leave one after another.
                sequence.Insert(0.05f * i, _addedItems[i].CreateJumpInFromPositionAnimation(rewardBoxOpened.transform.position));
            }

            return sequence;
        }

        public Sequence CreateOpenBoxSequence() {
            Sequence openBoxSequence = TweenFactory.UISequence();

            // Setting BoxOpening at time 0 ends the shake loop after its current cycle.
            openBoxSequence.InsertCallback(0, () => { _state = PanelState.BoxOpening; });

            // For the first 0.1 s, the closed box fades out while growing to 1.5 and the opened
            // box fades in while scaling up from 0.5. The opened box then fades out over 0.6 s,
            // starting at 1.5 s.
            openBoxSequence.Insert(0.00f, rewardBoxClosed.DOFade(0, 0.1f));
            openBoxSequence.Insert(0.00f, rewardBoxClosed.transform.DOScale(1.5f, 0.10f));

            openBoxSequence.Insert(0.00f, rewardBoxOpened.DOFade(1f, 0.1f));
            openBoxSequence.Insert(0.00f, rewardBoxOpened.transform.DOScale(0.5f, 0.1f).From());
            openBoxSequence.Insert(1.50f, rewardBoxOpened.DOFade(0, 0.6f));

            return openBoxSequence;
        }

        public void ShowDouble() {
            StartCoroutine(ShowDoubleRoutine());
        }

        private System.Collections.IEnumerator ShowDoubleRoutine() {
            // Items show the double effect one at a time, 0.3 s apart.
            var delayInstruction = new ReusableWaitForSecondsRealtime(0.3f);
            foreach (RewardsDialogItemBehaviour item in _addedItems) {
                item.ShowDoubleEffect();
                yield return delayInstruction;
            }
        }
    }
}
