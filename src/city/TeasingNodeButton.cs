/*
 * Map button for a level not yet reachable. A collider click is re-raised through the public
 * buttonPressed signal, both labels show the level number, and set-up and unlock-time updates are
 * forwarded to the time-locked tooltip. SetUpToolTip must come before UpdateToolTip, since the
 * tooltip needs its date-time service first. The reveal pops the visual in from zero scale over
 * 0.4 seconds.
 */
using System.Collections;
using System;
using UnityEngine;
using DG.Tweening;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
    
    public class TeasingNodeButton : MonoBehaviour {

        public Collider2DButton button;
        public TMPro.TextMeshPro labelOutline;
        public TMPro.TextMeshPro labelFront;
        public Transform visualHolder;
        public TimeLockedLevelsTooltip tooltip;

        public ButtonSignal buttonPressed = new ButtonSignal(); 

        protected void Awake() {
            button.onClick.AddListener(HandleButtonPressed);
        }

        private void HandleButtonPressed() {
            buttonPressed.Dispatch();
        }

        public void SetUpToolTip(IDateTimeService dateTimeService, Camera buttonRaycastCamera) {
            tooltip.SetUp(dateTimeService, buttonRaycastCamera);
        }

        public void UpdateToolTip(DateTime timeOfUnlock) {
            tooltip.UpdateTimeOfUnlock(timeOfUnlock);
        }

        public void SetText(NodePath teasingNodePath) {
            // Only the level number of the path is shown, and both labels get the same text.
            var number = teasingNodePath.level.ToString();
            labelOutline.text = number;
            labelFront.text = number;
        }

        public Coroutine ShowTooltipAnimation() {
            return tooltip.ShowTooltipAnimation();
        }

        public Coroutine PlayRevealAnimation() {
            return StartCoroutine(PlayRevealAnimationRoutine());
        }
        
        
        private IEnumerator PlayRevealAnimationRoutine() {
            // Zeroing the scale first makes every reveal start from nothing, even when called
            // again.
            visualHolder.localScale = Vector3.zero;
            
            yield return TweenFactory.CityMapSequence()
                .Insert(0, visualHolder.DOScale(1.0f, 0.4f))
                .WaitForCompletion();
        }

    }
}
