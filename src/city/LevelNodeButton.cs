/*
 * Drives one level node on the city map, whose press sends its NodePath out through buttonPressed.
 * UpdateVisuals shows or hides the node. When the node is visible, it sets whether the node can be
 * clicked, picks the builder or completed sprites, trims the progress dots and hides the daily
 * challenge icon. The reveal runs in two steps: PrepareNodeForRevealAnimation shrinks visualHolder
 * to zero, then PlayRevealAnimation scales it back up.
 */
namespace fenlevio.city
{
    using System.Collections;
    using System.Collections.Generic;
    using DG.Tweening;
    using TMPro;
    using UnityEngine;
    using fenlevio.foundation;

    public class LevelNodeButton : MonoBehaviour
    {
        public Collider2DButton button;
        public TextMeshPro labelOutline;
        public TextMeshPro labelFront;
        public List<GameObject> dots;
        public ButtonSignal<NodePath> buttonPressed = new ButtonSignal<NodePath>();
        public Sprite beaverSprite;
        public Sprite beaverSpritePressed;
        public Sprite completedSprite;
        public Sprite completedSpritePressed;
        public SpriteRenderer dailyChallengeIcon;
        public Transform visualHolder;

        public struct Data
        {
            public bool isVisible;
            public bool isUnlocked;
            public bool isShowingBuilder;
            public Sprite builderSpriteToUse;
            public int tiersBeaten;
            public int tiersTotal;
        }

        public NodePath path;

        private void Awake()
        {
            // Registered in Awake, so clicks dispatch the path even before any UpdateVisuals call.
            button.onClick.AddListener(HandleButtonPressed);
        }

        void HandleButtonPressed()
        {
            buttonPressed.Dispatch(path);
        }

        public void UpdateVisuals(Data data)
        {
            gameObject.SetActive(data.isVisible);
            if(data.isVisible)
                ConfigureVisibleState(data);
        }

        public void ToggleLock(bool unlocked, bool current)
        {
            this.button.interactable = unlocked;
        }

        public void SetDailyChallenge(Sprite icon)
        {
            dailyChallengeIcon.enabled = true;
            dailyChallengeIcon.sprite = icon;
        }

        void ConfigureVisibleState(Data data)
        {
            button.interactable = data.isUnlocked;
            // Needs at least one tier, so 3 of 3 counts as completed, but 0 of 0 does not.
            var isCompleted = data.tiersBeaten == data.tiersTotal && data.tiersBeaten > 0;
            if (data.isShowingBuilder)
            {
                button.targetGraphic.sprite = beaverSprite;
                button.normalSprite = beaverSprite;
                button.pressedSprite = beaverSpritePressed;
            }
            // Checked after the builder branch, so completed sprites win when both apply.
            if (isCompleted)
            {
                button.targetGraphic.sprite = completedSprite;
                button.normalSprite = completedSprite;
                button.pressedSprite = completedSpritePressed;

                dots.ForEach((dot => dot.SetActive(false)));
            }
            else
            {
                // With tiersBeaten 1 and three dots, dots 1 and 2 are hidden and dot 0 is left as
                // it was; this loop never turns a dot back on.
                for (int i = 0; i < dots.Count; i++)
                {
                    if (i >= data.tiersBeaten)
                        dots[i].SetActive(false);
                }
            }

            // Cleared on every visible update, so SetDailyChallenge must be called after
            // UpdateVisuals for the icon to remain.
            dailyChallengeIcon.enabled = false;
        }

        public void SetVisualsActive(bool active)
        {
            visualHolder.gameObject.SetActive(active);
        }

        public void PrepareNodeForRevealAnimation()
        {
            SetVisualsActive(true);
            // The z scale becomes 0 too; the reveal tween's DOScale(1f) restores all three axes.
            visualHolder.localScale = new Vector3(0f,0f);
        }

        public Coroutine PlayRevealAnimation()
        {
            SetVisualsActive(true);
            // The returned Coroutine lets callers yield until the 0.4 second scale-up ends.
            return StartCoroutine(PlayRevealAnimationRoutine());
        }

        IEnumerator PlayRevealAnimationRoutine()
        {
            yield return TweenFactory
                .CityMapSequence()
                .Insert(0,visualHolder.DOScale(1f, 0.4f))
                .WaitForCompletion();
        }

        public void SetText(string text)
        {
            labelOutline.text = text;
            labelFront.text = text;
        }
    }
}
