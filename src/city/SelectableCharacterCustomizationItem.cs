/*
 * Shows one character customization item in a grid and dispatches the item when its button is
 * pressed. Configure stores the item and Refresh updates the new, lock and price marks directly.
 * Equipped and selected states are animated with DOTween sequences, but only when the item's flag
 * differs from the last shown state. Each sequence field is non-null while its animation runs,
 * which blocks a second start. Starting an animation completes its opposite, so the two never
 * fight over the same transform.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.city
{
    /// <summary>
    /// Displays information about character customization items and provides emits a signal when its button is pressed.
    /// </summary>
    public class SelectableCharacterCustomizationItem : MonoBehaviour
    {
        /// <summary>
        /// Each public reference is expected to be assigned in the inspector; Start and Refresh use
        /// them without null checks.
        /// </summary>
        public Button    button;
        public Image     image;
        public Image     equippedMark;
        public GameObject newMark;
        public GameObject priceMark;
        public TextMeshProUGUI priceLabel;
        public GameObject       selectedMark;
        public GameObject       lockedMark;

        public Image circleBackground;
        public Image glowRing;

        private CharacterCustomizationItemVO _item;

        /// <summary>
        /// Last state shown on screen, compared with the item so an animation runs only on a
        /// change.
        /// </summary>
        private bool     _isMarkedSelected;
        private bool     _isMarkedEquipped;
        /// <summary>
        /// Sequence fields double as running flags: non-null means that animation is in progress.
        /// </summary>
        private Sequence _selectSequence;
        private Sequence _deselectSequence;
        private Sequence _pulseSequence;
        private Sequence _endPulseSequence;
        private Sequence _equipItemSequence;
        private Sequence _unequipItemSequence;

        /// <summary>
        /// Created with the component, so listeners can subscribe before Start runs.
        /// </summary>
        public Signal<CharacterCustomizationItemVO> ButtonPressedSignal = new Signal<CharacterCustomizationItemVO>();

        #region Lifecycle methods

        protected void Start()
        {
            button.onClick.AddListener(HandleButtonPressed);

            // The scale of this image was too big, fix it here for convenience
            selectedMark.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
            // The hidden mark starts at 0.85, the same scale deselection returns it to, so every
            // selection grows it from 0.85 to 1.
            selectedMark.gameObject.SetActive(false);

            // Hidden at start; the equip animation shows it when the item is first refreshed as
            // equipped.
            equippedMark.gameObject.SetActive(false);
        }

        public void Configure(CharacterCustomizationItemVO item)
        {
            _item = item;

            // Setups the item in Refresh()
            Refresh();
        }
        
        public void Refresh()
        {
            // On an inactive object nothing changes, including the marked flags, so the next
            // active Refresh still sees and animates the difference.
            if (!gameObject.activeSelf)
                return;

            newMark.SetActive(_item.isTaggedNew);

            RefreshEquippedState();
            RefreshSelectionState();
            RefreshLockMarkAndIcon();
            RefreshPriceMark();
        }

        private void RefreshEquippedState()
        {   
            // Example: an item first configured as equipped differs from the false default, so the
            // equip animation plays once on the first Refresh.
            if (_isMarkedEquipped != _item.isEquipped)
            {
                if (_item.isEquipped)
                {
                    // Fire and forget.
                    StartCoroutine(EquipItemAnimationRoutine());
                }
                else
                {
                    // Fire and forget.
                    StartCoroutine(UnequipItemAnimationRoutine());
                    // After unequipping, the icon pulse may resume; the pulse routine itself
                    // checks that the item is selected and not equipped.
                    StartCoroutine(SelectedItemIconPulseAnimationRoutine());
                }
                _isMarkedEquipped = _item.isEquipped;
            }

         
        }
        
        private void RefreshLockMarkAndIcon()
        {
            // A purchasable item still shows its icon while locked, so the player can see what
            // they would buy.
            if (_item.isUnlocked || _item.IsPurchasable())
            {
                image.gameObject.SetActive(true);
                image.sprite = _item.hatIcon;
                lockedMark.SetActive(false);
            }
            else
            {
                image.gameObject.SetActive(false);
                lockedMark.SetActive(true);
            }
        }

        private void RefreshSelectionState()
        {
            if (_isMarkedSelected != _item.isSelected)
            {
                if (_item.isSelected)
                {
                    // Fire and forget.
                    StartCoroutine(SelectionAnimationRoutine());
                    StartCoroutine(SelectedItemIconPulseAnimationRoutine());
                }
                else
                {
                    // Fire and forget.
                    StartCoroutine(DeselectionAnimationRoutine());
                }
                _isMarkedSelected = _item.isSelected;
            }

        }
        
        private void RefreshPriceMark()
        {
            // Hidden first, so an item that was just bought or unlocked loses its price mark.
            priceMark.SetActive(false);
            if (_item.IsPurchasable() && !_item.isUnlocked)
            {
                priceMark.SetActive(true);
                priceLabel.text = L.FormatNumber(_item.price);
            }
        }
        
        #endregion

        #region Public methods

        public string GetHatId()
        {
            return _item.id;
        }

        public bool IsSelected()
        {
            // Returns the shown state, which can lag behind the item until Refresh runs while the
            // object is active.
            return _isMarkedSelected;
        }
        
        #endregion

        #region GUI

        private void HandleButtonPressed()
        {
            // Only dispatches; selection and equipping change when the item is updated and Refresh
            // is called.
            ButtonPressedSignal.Dispatch(_item);
        }

        #endregion

        #region Animations

        public IEnumerator SelectionAnimationRoutine()
        {
            // A selection already running is left to finish rather than restarted.
            if (_selectSequence != null) {
                yield break;
            }
            // The deselection is jumped to its end first, so the mark is hidden and at 0.85 before
            // the scale-up begins.
            CompleteIfNotNull(_deselectSequence);

            // Setup sequence.
            _selectSequence = TweenFactory.UISequence().SetRecyclable(false).SetAutoKill(true);
            // The mark is activated inside the sequence, so it becomes visible only when the
            // sequence starts playing.
            _selectSequence.AppendCallback(() => { selectedMark.SetActive(true); });
            _selectSequence.Append(selectedMark.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack));

            yield return _selectSequence.WaitForCompletion();

            // Cleared after completion so the next change of state can animate again.
            _selectSequence = null;
        }

        public IEnumerator DeselectionAnimationRoutine()
        {
            if (_deselectSequence != null) {
                yield break;
            }
            // A running selection is completed, which sets the mark to full scale before it
            // shrinks back.
            CompleteIfNotNull(_selectSequence);

            // Setup sequence.
            StartCoroutine(EndPulseAnimationRoutine(true));
            // The icon pulse is stopped with a tween back to scale 1 while the mark shrinks.
            _deselectSequence = TweenFactory.UISequence().SetRecyclable(false).SetAutoKill(true);
            _deselectSequence.Append(selectedMark.transform.DOScale(0.85f, 0.3f));
            // Deactivated only at the end, so the shrink stays visible for the full 0.3 seconds.
            _deselectSequence.OnComplete(() => { selectedMark.SetActive(false); });

            yield return _deselectSequence.WaitForCompletion();

            _deselectSequence = null;
        }

        public IEnumerator SelectedItemIconPulseAnimationRoutine()
        {
            if (_pulseSequence != null) {
                yield break;
            }
            CompleteIfNotNull(_endPulseSequence);

            // Pulses only a selected item that is neither equipped nor locked by progress.
            if (!_item.isEquipped && _item.isSelected && !_item.IsLockedByProgress())
            {
                // The scale is reset so each pulse swings between 1 and 1.15.
                image.transform.localScale = Vector3.one;

                // Setup sequence.
                _pulseSequence = TweenFactory.UISequence().SetRecyclable(false).SetAutoKill(true).SetLoops(-1, LoopType.Yoyo);
                _pulseSequence.Append(image.transform.DOScale(1.15f, 0.5f).SetEase(Ease.InOutSine));

                _pulseSequence.Play();
                yield return _pulseSequence.WaitForKill();

                // Reached only after another routine kills the pulse, which frees the guard for
                // the next pulse.
                _pulseSequence = null;
            }
        }

        public IEnumerator EndPulseAnimationRoutine(bool shouldAnimateBack)
        {
            if (_endPulseSequence != null) {
                yield break;
            }

            // With no pulse running there is nothing to end, and no sequence is created.
            if (_pulseSequence != null)
            {
                // Kill(false) leaves the icon at whatever scale the pulse had reached, anywhere
                // from 1 to 1.15.
                _pulseSequence.Kill(false);

                // When false, the icon stays at that scale; the equip animation then tweens it on
                // from there.
                if (shouldAnimateBack)
                {
                    // Setup sequence.
                    _endPulseSequence = TweenFactory.UISequence().SetRecyclable(false).SetAutoKill(true);
                    _endPulseSequence.Append(image.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutSine));

                    yield return _endPulseSequence.WaitForCompletion();

                    _endPulseSequence = null;
                }

            }
        }

        public IEnumerator EquipItemAnimationRoutine()
        {
            // An equip animation already running is left to finish.
            if (_equipItemSequence != null) {
                yield break;
            }
            // Completing an unequip first hides the checkmark and restores the white background,
            // so the equip starts from a clean state.
            CompleteIfNotNull(_unequipItemSequence);

            // Kill the selection pulse animation.
            yield return EndPulseAnimationRoutine(false);

            // Setup sequence.
            _equipItemSequence = TweenFactory.UISequence().SetRecyclable(false).SetAutoKill(true);

            // Animate item icon.
            _equipItemSequence.Append(image.transform.DOScale(1.3f, 0.2f).SetEase(Ease.OutCubic));

            // Animate item background, checkmark and mock glow ring
            _equipItemSequence.AppendCallback(() =>
            {
                // Background.
                circleBackground.color = new Color(114.0f / 255.0f, 1, 79.0f / 255.0f);

                // Checkmark.
                equippedMark.color = new Color(1, 1, 1, 0);
                // The checkmark is shown fully transparent at 1.3, then fades in while shrinking
                // to 1.
                equippedMark.gameObject.SetActive(true);
                equippedMark.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);

                // Mock glow ring.
                glowRing.gameObject.SetActive(true);
                // The ring starts small and opaque, then grows and fades out to imitate a glow.
                glowRing.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                glowRing.color = Color.white;
            });

            // Checkmark animation
            _equipItemSequence.AppendInterval(0.01f);
            _equipItemSequence.Append(equippedMark.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.InBack));
            // Join runs the fade at the same time as the checkmark's scale tween.
            _equipItemSequence.Join(equippedMark.DOFade(1, 0.3f).SetEase(Ease.OutCubic));

            // Mock glow ring animation
            _equipItemSequence.Insert(0.4f, glowRing.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack));
            // Both ring tweens start 0.4 seconds into the sequence, overlapping the end of the
            // checkmark tween, which runs from about 0.21 to 0.51 seconds.
            _equipItemSequence.Insert(0.4f, glowRing.DOFade(0f, 0.5f).SetEase(Ease.InSine));

            // Item icon animation re-bound
            _equipItemSequence.Append(image.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutCubic));

            // On complete -> hide the mock glow ring.
            _equipItemSequence.OnComplete(() =>
            {
                // The ring is already fully faded by then; hiding it keeps it out of later
                // layouts.
                glowRing.gameObject.SetActive(false);
            });


            yield return _equipItemSequence.WaitForCompletion();

            // Cleared after completion so a later unequip or re-equip can run.
            _equipItemSequence = null;
        }

        public IEnumerator UnequipItemAnimationRoutine()
        {
            if (_unequipItemSequence != null) {
                yield break;
            }
            // Completing an equip first leaves the checkmark fully shown, so it always shrinks
            // from scale 1.
            CompleteIfNotNull(_equipItemSequence);

            // Setup sequence.
            _unequipItemSequence = TweenFactory.UISequence().SetRecyclable(false).SetAutoKill(true);

            // Animate checkmark.
            _unequipItemSequence.Append(equippedMark.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack));
            // The fade runs together with the shrink, both over 0.2 seconds.
            _unequipItemSequence.Join(equippedMark.DOFade(0, 0.2f).SetEase(Ease.InSine));

            // On complete -> restore background color and hide check mark.
            _unequipItemSequence.OnComplete(() =>
            {
                equippedMark.gameObject.SetActive(false);
                // The background returns to white only at the end, after the checkmark has
                // disappeared.
                circleBackground.color = Color.white;
            });

            yield return _unequipItemSequence.WaitForCompletion();

            // Cleared after completion so the guard lets the next equip or unequip through.
            _unequipItemSequence = null;
        }


        private void CompleteIfNotNull(Sequence sequence) {
            if (sequence != null) {
                // Complete(true) jumps to the end and fires the callbacks, so OnComplete handlers
                // such as hiding the checkmark still run.
                sequence.Complete(true);
            }
        }

        #endregion
    }
}
