/*
 * Animates a color splash spawner. On enable it restores the appearance scale and starts an
 * endless wing-flap tween, which OnDisable kills. PlayStartAnimation pops the appearance in, then
 * starts the trail. PlayColorChangeAnimation moves and tints the color particles at a given point
 * and plays sounds. PlayKillAnimation stops the trail, flies the object up while shrinking it, and
 * waits for both particle systems to finish.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
public class ColorSplashSpawnerBehaviour : DataBehaviour<ColorSplashSpawnerData>
{
	#region Public Fields

	public Transform appearance;
	public Transform leftWing;
	public Transform rightWing;
	public ParticleSystem trailParticleSystem;
	public ParticleSystem colorParticleSystem;

	#endregion

	#region Private Fields

	private Sequence _flappingSequence;
	/// <summary>
	/// Set by the first color change and cleared only in OnDisable, so the smoke sound plays at
	/// most once per enabled period.
	/// </summary>
	private bool _isSmokeSoundTriggered;

	#endregion

	#region Lifetime

	protected void OnEnable()
	{
		// Needed because KillAnimationRoutine leaves the appearance at zero scale.
		appearance.localScale = Vector3.one;

		// Each loop lasts 0.1 s: both wings turn to 70 degrees around Y in 0.05 s, then back to 0
		// in the next 0.05 s.
		_flappingSequence = TweenFactory.GameplaySequence()
					    .SetAutoKill()
					    .SetLoops(-1)
					    .Insert(0, leftWing.DOLocalRotate(new Vector3(0, 70), 0.05f).SetEase(Ease.Linear))
					    .Insert(0, rightWing.DOLocalRotate(new Vector3(0, 70), 0.05f).SetEase(Ease.Linear))
					    .Insert(0.05f, leftWing.DOLocalRotate(new Vector3(0, 0), 0.05f).SetEase(Ease.Linear))
					    .Insert(0.05f, rightWing.DOLocalRotate(new Vector3(0, 0), 0.05f).SetEase(Ease.Linear));
	}

	protected void OnDisable()
	{
		// The sequence loops without end, so it has to be killed explicitly here.
		_flappingSequence.Kill();
		_isSmokeSoundTriggered = false;
	}

	public Coroutine PlayStartAnimation()
	{
		return StartCoroutine(StartAnimationRoutine());
	}

	#endregion

	#region Public Behaviour Methods

	public Coroutine PlayKillAnimation()
	{
		return StartCoroutine(KillAnimationRoutine());
	}

	public void PlayColorChangeAnimation(BubbleColor color, Vector3 position)
	{
		colorParticleSystem.transform.position = position;
		var main = colorParticleSystem.main;
		main.startColor = color.ToColor();
		colorParticleSystem.Play();
		AudioEngine.Instance.PlaySFX(Sounds.Gameplay.COLOR_SPLASH_RECOLORING, pitch: Random.Range(0.95f, 1.05f), volume:  0.9f);
		if (!_isSmokeSoundTriggered)
		{
			AudioEngine.Instance.PlaySFX(Sounds.Gameplay.COLOR_SPLASH_RECOLORING_SMOKE);
			_isSmokeSoundTriggered = true;
		}
	}

	#endregion

	#region Animations

	private IEnumerator StartAnimationRoutine()
	{
		AudioEngine.Instance.PlaySFX(Sounds.Gameplay.COLOR_SPLASH_ACTIVATION);

		// From() runs the scale from zero up to the current scale of one with an OutBack overshoot
		// over 0.3 s; the trail starts only once this ends.
		yield return TweenFactory.GameplaySequence().SetAutoKill().Insert(0, appearance.DOScale(Vector3.zero, 0.3f).From().SetEase(Ease.OutBack)).WaitForKill();

		trailParticleSystem.Play();
	}

	private IEnumerator KillAnimationRoutine()
	{
		trailParticleSystem.Stop();

		// Over 0.1 s the up vector turns to world up while the object rises 10 units over 1 s,
		// easing in; from 0.5 s the appearance shrinks to zero, so the sequence ends at 1 s.
		yield return TweenFactory.GameplaySequence()
					 .SetAutoKill()
					 .Insert(0, DOTween.To(() => transform.up, v => transform.up = v, new Vector3(0, 1), 0.1f))
					 .Insert(0, transform.DOMoveY(10f, 1f).SetRelative().SetEase(Ease.InQuad))
					 .Insert(0.5f, appearance.DOScale(Vector3.zero, 0.5f))
					 .WaitForKill();

		// The waits run in order, so the routine ends only after the trail and any recent
		// recoloring particles are gone.
		yield return new WaitForParticleSystem(trailParticleSystem);

		yield return new WaitForParticleSystem(colorParticleSystem);
	}

	#endregion
}
}
