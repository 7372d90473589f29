/*
 * Shows a pulsing marker that fades in over a bubble, follows that bubble's position every frame,
 * and fades out on request. The idle pulse starts whenever the object is enabled, separately from
 * setup, so SetupWithBubbleTransformAndShow is what positions and reveals it.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Tween = DG.Tweening.Tween;

namespace fenlevio.gameplay
{
  public class BombRushTargetBehaviour : MonoBehaviour
  {
    public SpriteRenderer spriteRenderer;


    Transform _bubbleTransform;

    public void SetupWithBubbleTransformAndShow(Transform bubbleTransform)
    {
      _bubbleTransform = bubbleTransform;
      transform.position = _bubbleTransform.position;
      spriteRenderer.color = new Color(1, 1, 1, 0);

      foundation.TweenFactory.GameplaySequence()
                             .Append(spriteRenderer.DOFade(1, 0.3f));
    }

    public Coroutine PlayHideAnimation()
    {
      return StartCoroutine(HideAnimationRoutine());
    }

    void OnEnable()
    {
      StartCoroutine(IdleAnimationRoutine());
    }

    void Update()
    {
      if ( _bubbleTransform != null )
      {
        transform.position = _bubbleTransform.position;
      }
    }

    IEnumerator HideAnimationRoutine()
    {
      // Stops the fade-in on the sprite so it cannot fight the fade-out. Callers can yield the
      // returned coroutine to wait out the 0.3 s.
      spriteRenderer.DOKill();
      yield return foundation.TweenFactory.GameplaySequence()
                             .Append(spriteRenderer.DOFade(0, 0.3f)).WaitForCompletion();
    }

    IEnumerator IdleAnimationRoutine()
    {
      transform.localScale = Vector3.one;
      // Loops for as long as the object stays enabled, scaling 1 to 1.3 and back over 0.7 s each
      // way.
      while ( true )
      {
        yield return foundation.TweenFactory.GameplaySequence()
                               .Insert(0, transform.DOScale(Vector3.one * 1.3f, 0.7f).SetEase(Ease.InOutSine))
                               .Insert(0.7f, transform.DOScale(Vector3.one, 0.7f).SetEase(Ease.InOutSine))
                               .WaitForCompletion();
      }
    }
  }
}
