/*
 * Shows and hides a tooltip panel with scale animations, each run by a coroutine that waits for a
 * DOTween sequence. Show and close first stop any running show routine and kill its sequence.
 * Because the kill runs the sequence's OnKill callback, which can turn the panel off, they then
 * turn the panel back on before animating. A shown tooltip can close itself after hideDelay when
 * autoCloses is set, and an optional close button is wired up only while the tooltip is open.
 * ToggleTooltip picks show or close from the current visibility.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using fenlevio.foundation;

namespace fenlevio.city
{
        public class TooltipBehaviour : MonoBehaviour
        {
                /// <summary>
                /// When true, the show sequence also scales the panel away after hideDelay and
                /// turns it off when the sequence is killed.
                /// </summary>
                public bool autoCloses = true;
                public Transform tooltipParentPanel;
                /// <summary>
                /// Seconds before the panel pops in, measured from the start of the show sequence.
                /// </summary>
                public float initialDelay = 0.5f;

                public float hideDelay = 5f;

                private Sequence _tooltipSequence = null;
                private Coroutine _tooltipRoutine;

                public Button closeButton;

                /// <summary>
                /// Uses activeInHierarchy, so this is false whenever any parent is inactive, even
                /// if the panel itself is active.
                /// </summary>
                public bool isShown
                {
                        get
                        {
                                return tooltipParentPanel.gameObject.activeInHierarchy;
                        }
                }

                public void ShowTooltipAnimation()
                {
                        KillTooltipShowingAnimation();
                        tooltipParentPanel.gameObject.SetActive(true);
                        HookCloseButton();
                        _tooltipRoutine = StartCoroutine(ShowTooltipAnimationRoutine());
                }

                /// <summary>
                /// Does nothing while the tooltip is hidden.
                /// </summary>
                public void CloseTooltipAnimation()
                {
                        if (isShown)
                        {
                                UnhookCloseButton();
                                KillTooltipShowingAnimation();
                                // Killing the show sequence may have turned the panel off through
                                // its OnKill callback. It is turned on again so the hide animation
                                // is visible.
                                tooltipParentPanel.gameObject.SetActive(true);
                                _tooltipRoutine = StartCoroutine(HideTooltipAnimationRoutine());
                        }
                }

                private void UnhookCloseButton()
                {
                        if (closeButton != null)
                        {
                                closeButton.onClick.RemoveListener(CloseTooltipAnimation);
                                closeButton.gameObject.SetActive(false);
                        }
                }

                /// <summary>
                /// Removes any earlier registration of CloseTooltipAnimation before adding it
                /// again, so repeated shows do not stack calls.
                /// </summary>
                private void HookCloseButton()
                {
                        if (closeButton != null)
                        {
                                closeButton.gameObject.SetActive(true);
                                closeButton.onClick.RemoveListener(CloseTooltipAnimation);
                                closeButton.AddClickListener(CloseTooltipAnimation);
                        }
                }

                /// <summary>
                /// Waits one frame before reading the scale and building the sequence. The scale is
                /// squashed to 0 horizontally and 0.1 vertically over 0.2 seconds. OnKill turns the
                /// panel off and restores the saved scale, so the next show starts from the panel's
                /// real size.
                /// </summary>
                private IEnumerator HideTooltipAnimationRoutine()
                {
                        yield return null;

                        Vector3 localScale = tooltipParentPanel.localScale;
                        _tooltipSequence = TweenFactory.CityMapSequence()
                                                    .Insert(0, tooltipParentPanel.DOScaleX(0f, 0.2f).SetEase(Ease.InBack))
                                                    .Insert(0, tooltipParentPanel.DOScaleY(0.1f, 0.2f))
                                                    .OnKill(() =>
                                                    {
                                                            tooltipParentPanel.gameObject.SetActive(false);
                                                            tooltipParentPanel.localScale = localScale;
                                                    });

                        yield return _tooltipSequence.WaitForCompletion();
                        _tooltipSequence = null;
                        _tooltipRoutine = null;
                }

                /// <summary>
                /// The saved scale is the animation target. From() makes both axes grow from 0 to
                /// it, starting at initialDelay. With the defaults of 0.5 and 5 and autoCloses set,
                /// the panel pops in at 0.5 seconds, starts shrinking at 5 seconds and the sequence
                /// ends at 5.2 seconds.
                /// </summary>
                private IEnumerator ShowTooltipAnimationRoutine()
                {
                        Vector3 localScale = tooltipParentPanel.localScale;

                        _tooltipSequence = TweenFactory
                        .CityMapSequence()
                        .Insert(initialDelay, tooltipParentPanel.DOScaleX(0f, 0.2f).From().SetEase(Ease.OutBack))
                        .Insert(initialDelay, tooltipParentPanel.DOScaleY(0f, 0.2f).From()); ;

                        if (autoCloses)
                        {
                                _tooltipSequence = _tooltipSequence.Insert(hideDelay, tooltipParentPanel.DOScaleX(0f, 0.2f).SetEase(Ease.InBack))
                                                                .Insert(hideDelay, tooltipParentPanel.DOScaleY(0f, 0.2f));
                        }

                        // Runs both on completion and on an early Kill. It always restores the
                        // saved scale so an interrupted pop-in does not leave the panel
                        // part-scaled. Only autoCloses tooltips are turned off here.
                        _tooltipSequence = _tooltipSequence.OnKill(() =>
                        {
                                if (autoCloses)
                                {
                                        tooltipParentPanel.gameObject.SetActive(false);
                                        UnhookCloseButton();
                                }
                                tooltipParentPanel.localScale = localScale;
                        });

                        yield return _tooltipSequence.WaitForCompletion();

                        _tooltipSequence = null;
                        _tooltipRoutine = null;
                }

                /// <summary>
                /// Acts only while a routine is running. The sequence is killed together with the
                /// coroutine, which runs its OnKill cleanup.
                /// </summary>
                private void KillTooltipShowingAnimation()
                {
                        if (_tooltipRoutine != null)
                        {
                                StopCoroutine(_tooltipRoutine);
                                _tooltipRoutine = null;
                                if (_tooltipSequence != null)
                                {
                                        _tooltipSequence.Kill();
                                }
                        }
                }

                /// <summary>
                /// Listener for the goto-world button in QuestProgressPanel.
                /// </summary>
                public void ToggleTooltip()
                {
                        if (isShown)
                        {
                                CloseTooltipAnimation();
                        }
                        else
                        {
                                ShowTooltipAnimation();
                        }
                }
        }
}
