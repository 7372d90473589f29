/*
 * Drives a fill image and an optional label that show progress toward a total. SetProgress sets
 * the total and shows a value at once, and AnimateTo later tweens both fill and label from the
 * last value to a new one. AnimateTo divides by the total stored by SetProgress, so SetProgress
 * must run first. _prevIntProgress carries the last shown integer value between calls, so each
 * animation starts where the previous one ended.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.city
{

    /**
     * this class is for: SimpleProgressBar_view.prefab
     */

    public class ProgressBarBehaviour : MonoBehaviour
    {

        public Image progressBar;
        public TextMeshProUGUI progressLabel;

        public bool showsPercentage;

        // tween settings
        const float INIT_DELAY = .2f;
        const float FILLUP_DURATION = 1.5f;

        // for param calulations
        int _totalProgress = 0;
        int _prevIntProgress = 0;

        // for tween param settings
        float _prevProgress = 0;

        public void SetProgressFill(float progress)
        {
            // Only the stored ratio is capped at 1; the fill amount is set from the uncapped
            // value.
            _prevProgress = System.Math.Min(1, progress);
            progressBar.fillAmount = progress;
        }

        public void SetProgress(int progress, int total)
        {
            _totalProgress = total;
            // Progress above the total is clamped, so 12 of 10 shows 10 of 10 and a full bar.
            progress = System.Math.Min(total, progress);
            _prevIntProgress = progress;
            _prevProgress = progress / (float)total;

            SetProgressFill(_prevProgress);

            if (progressLabel != null)
            {
                progressLabel.text = GetLabelText(progress, total);
            }
        }

        public Sequence AnimateTo(
            int progressTo,
            Sequence appendToSequence = null,
            float initDelay = INIT_DELAY,
            float fillupDuration = FILLUP_DURATION
        )
        {
            // Clamped the same way as SetProgress, so the bar never animates past the total.
            progressTo = System.Math.Min(_totalProgress, progressTo);
            _prevProgress = (float)progressTo / _totalProgress;

            if (appendToSequence == null)
                appendToSequence = TweenFactory.CityMapSequence();

            // Fill and label tweens are both inserted at initDelay, so they start together and
            // last fillupDuration.
            appendToSequence.Insert(
                initDelay,
                DOTween.To(
                    () => progressBar.fillAmount,
                    a => { progressBar.fillAmount = a; },
                    _prevProgress,
                    fillupDuration
                )
            );

            if (progressLabel != null)
            {
                // The getter returns this fixed start value, so the label counts from the
                // previously shown number to progressTo.
                int startIntProgress = _prevIntProgress;
                appendToSequence.Insert(
                    initDelay,
                    DOTween.To(
                        () => startIntProgress,
                        a => { progressLabel.text = GetLabelText(a, _totalProgress); },
                        progressTo,
                        fillupDuration
                    )
                );
            }

            // Updated as soon as the tween is scheduled, not when it finishes, so the next call
            // starts from this target.
            _prevIntProgress = progressTo;

            return appendToSequence;
        }

        private string GetLabelText(int progress, int total)
        {
            if (showsPercentage)
            {
                // Integer division truncates: 2 of 3 shows 66%.
                int percent = (100 * progress) / total;
                return percent + "%";
            }

            // The label uses the stored total, not the total argument.
            return L.Format(LocaKeys.GENERAL_x_of_y_label, (L.FormatNumber(progress)), L.FormatNumber(_totalProgress));
        }
    }
}
