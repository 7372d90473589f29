/*
 * Moves a shine transform to a target position on a looping tween sequence that can be paused and
 * resumed.
 */
using UnityEngine;
using DG.Tweening;
using fenlevio.foundation;

public class UIShine : MonoBehaviour
{
    public Transform backgroundShine;
    public Transform backgroundShineTarget;
    public bool isEnabledAtStart = true;
    public float shineInterval = 3f;
    private Sequence shineSequence;

    protected void Start()
    {
        // Each pass waits 0.5 s, moves for 0.5 s, then idles for shineInterval, so one loop takes
        // 4 s by default; -1 repeats it forever.
        shineSequence = TweenFactory.UISequence()
            .Insert(.5f, backgroundShine.DOLocalMove(backgroundShineTarget.localPosition, .5f)
                .SetEase(Ease.Linear)
            )
            .AppendInterval(shineInterval)
            .SetLoops(-1);

        if(!isEnabledAtStart)
            shineSequence.Pause();
    }

    /// <summary>
    /// Start must have run first, since the sequence is built there.
    /// </summary>
    public void SetShineActive(bool active)
    {
        if(active)
        {
            shineSequence.Play();
        }
        else
        {
            if(shineSequence != null && shineSequence.IsPlaying())
                shineSequence.Complete();
            shineSequence.Pause();
        }
    }
}
