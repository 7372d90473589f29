/*
 * Builds a DOTween sequence that fades and scales an icon panel in, moves it under a target
 * transform while keeping its world position, and then flies it to that target's origin. After the
 * fly-in, each listed item is multiplied by two on a staggered callback. Awake hides the panel so
 * that the fade starts from invisible.
 */
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
  public class GameplayResultsDoubleAnimation : MonoBehaviour
  {
    public CanvasGroup           iconPanel;
    public RectTransform         iconFinalLocation;
    public UIRingShape           raysShape;
    [Space]
    public IMultipliableItem[] doublableAnimatedItems;

    void Awake()
    {
      iconPanel.alpha = 0;
    }

    public Sequence CreateShowAnimation()
    {
      var sequence = TweenFactory.UISequence();
      sequence.OnStart(() =>
      {
        raysShape.transform.localScale = Vector3.zero;
      });

      sequence.Insert(0, iconPanel.DOFade(1, 0.3f).SetEase(Ease.OutExpo));
      sequence.Insert(0, iconPanel.transform.DOScale(0, 0.3f).From().SetEase(Ease.OutExpo));
      sequence.AppendCallback(() =>
      {
        // Keeping the world position means the local tweens below start from where the icon is on
        // screen and end at the target's origin.
        iconPanel.transform.SetParent(iconFinalLocation, worldPositionStays: true);
      });

      // The 0.3-second intro plus 0.1 gives 0.4, so the three 0.5-second tweens start together
      // there.
      var animationMarkTime = sequence.Duration() + 0.1f; // Little pause after earning rewards 
      sequence.Insert(animationMarkTime, iconPanel.transform.DOLocalMove(Vector3.zero, 0.5f).SetEase(Ease.InExpo));
      sequence.Insert(animationMarkTime, iconPanel.transform.DOLocalRotateQuaternion(Quaternion.identity, 0.5f).SetEase(Ease.InExpo));
      sequence.Insert(animationMarkTime, iconPanel.transform.DOScale(1, 0.5f).SetEase(Ease.InExpo));

      animationMarkTime = sequence.Duration();

      for (var i = 0; i < doublableAnimatedItems.Length; i++)
      {
        var animatedItem = doublableAnimatedItems[i];
        // Each item fires 0.25 seconds after the previous one, so three items double at the mark,
        // the mark plus 0.25 and the mark plus 0.5.
        sequence.InsertCallback(animationMarkTime + 0.25f * i, () =>
        {
          animatedItem.Multiply(2);
        });
      }

      return sequence;
    }
  }
}
