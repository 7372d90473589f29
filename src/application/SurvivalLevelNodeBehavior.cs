/*
 * Sets a survival map node's fill for its state (clear when locked, white when completed, pulsing
 * when current) and shows its level number through LocalizationService formatting.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class SurvivalLevelNodeBehavior : MonoBehaviour
    {
        public Image fillIcon;

        public TextMeshProUGUI levelNumberText;

        public RectTransform playerIconLocation;

        public enum State
        {
            Locked,
            Current,
            Completed
        }

        public void Configure(State state, int levelNameInt)
        {
            switch (state)
            {
                case State.Locked:
                    fillIcon.color = Color.clear;
                    break;
                case State.Current:
                    // The current node pulses forever: the fill fades to transparent over the
                    // first second and back to opaque over the next, looping with -1. The sequence
                    // is not stored, so nothing in this class stops it.
                    TweenFactory.UISequence()
                                .SetLoops(-1)
                                .Insert(0, fillIcon.DOFade(0f, 1f).SetEase(Ease.InOutQuad))
                                .Insert(1, fillIcon.DOFade(1f, 1f).SetEase(Ease.InOutQuad));
                    break;
                case State.Completed:
                    fillIcon.color = Color.white;
                    break;
                default:
                    break;
            }

            levelNumberText.text = LocalizationService.FormatNumber(levelNameInt);
        }
    }
}
