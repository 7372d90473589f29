/*
 * Creates breakable bouncers, judges their collisions and removes them. CreateBouncer spawns a
 * prefab, links it to its data through the base class and subscribes to its collision signal. Each
 * non-spring impact is then graded by relative speed into an explosion, a crumble or nothing.
 * Every removal path plays a terminal animation in a coroutine and only then calls DestroyBouncer,
 * which unlinks the data, unsubscribes and deactivates the object.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
  public class BreakableBouncersEngine : BaseHexGridEngine, IBreakableBouncersEngine
  {
    public BreakableBouncersPrefabs prefabs;
    /// <summary>
    /// Impact speeds above 15 break the bouncer, and speeds above 3 only crumble it.
    /// </summary>
    const  float                    BREAK_THRESHOLD   = 15f;
    const  float                    CRUMBLE_THRESHOLD = 3f;

    public void CreateBouncer(CreateBouncerVO bouncer)
    {
      var behaviour = prefabs.InstantiateBouncer(bouncer.bouncerType);
      behaviour.transform.SetParent(transform);
      // Position and rotation are local to this engine's transform, since the bouncer was just
      // parented to it.
      behaviour.transform.localPosition = bouncer.position;
      behaviour.transform.localRotation = bouncer.rotation;

      behaviour.bouncerCollidedSignal.AddListener(HandleBreakableBouncerCollision);

      AttachBehaviourToData(bouncer.data, behaviour);
    }

    public void ExplodeBouncer(BreakableBouncerData bouncerData)
    {
      StartCoroutine(ExplodeBouncerRoutine(bouncerData));
    }

    public void MeltBouncer(BreakableBouncerData bouncerData)
    {
      StartCoroutine(MeltBouncerRoutine(bouncerData));
    }

    public void MeltBouncersInArea(CircularAreaVO area)
    {
      // Builds a bit mask for the bouncers layer so the circle query ignores every other layer.
      int layerMask = 1 << LayerMask.NameToLayer(Layers.BOUNCERS);
      Collider2D[] colliders = Physics2D.OverlapCircleAll(area.center, area.radius, layerMask);

      foreach ( Collider2D c in colliders )
      {
        // The layer may hold other bouncers; only the ones tagged breakable are melted.
        if ( !c.CompareTag(Tags.BREAKABLE_BOUNCER) )
        {
          continue;
        }

        var behaviour = c.GetComponent<BreakableBouncerBehaviour>();
        StartCoroutine(MeltBouncerRoutine(behaviour.data));
      }
    }

    public void FadeOutBouncer(BreakableBouncerData bouncerData)
    {
      StartCoroutine(FadeOutBouncerRoutine(bouncerData));
    }

    public void UncullCrumblingEffects(BreakableBouncerData bouncerData)
    {
      var behaviour = GetBehaviourFromData<BreakableBouncerBehaviour>(bouncerData);
      behaviour.UncullCrumblingEffects();
    }

    IEnumerator ExplodeBouncerRoutine(BreakableBouncerData bouncerData)
    {
      var behaviour = GetBehaviourFromData<BreakableBouncerBehaviour>(bouncerData);
      yield return behaviour.PlayExplodeAnimation();

      // Runs after the explosion animation completes, so the data stays linked while it plays.
      DestroyBouncer(bouncerData);
    }

    IEnumerator MeltBouncerRoutine(BreakableBouncerData bouncerData)
    {
      var behaviour = GetBehaviourFromData<BreakableBouncerBehaviour>(bouncerData);
      yield return behaviour.PlayMeltAnimation();

      DestroyBouncer(bouncerData);
    }

    IEnumerator FadeOutBouncerRoutine(BreakableBouncerData bouncerData)
    {
      var behaviour = GetBehaviourFromData<BreakableBouncerBehaviour>(bouncerData);
      yield return behaviour.PlayFadeOutAnimation();

      DestroyBouncer(bouncerData);
    }

    void DestroyBouncer(BreakableBouncerData data)
    {
      var behaviour = DetachDataBehaviour<BreakableBouncerData, BreakableBouncerBehaviour>(data);
      // Unsubscribing here keeps a deactivated behaviour from still invoking this handler.
      behaviour.bouncerCollidedSignal.RemoveListener(HandleBreakableBouncerCollision);

      behaviour.DeactivateGameObject();
    }

    void HandleBreakableBouncerCollision(BreakableBouncerData data, Collision2D collision)
    {
      GameObject go = collision.gameObject;
      if ( go.CompareTag(Tags.SPRING) )
      {
        return;
      }

      // For example, a contact at relative speed 20 explodes the bouncer, 5 crumbles it and 2 does
      // nothing. A power-up-tagged object explodes it at any speed, and spring-tagged contacts
      // were already skipped above.
      float  impactForce = collision.relativeVelocity.magnitude;
      bool   stickyball  = go.CompareTag(Tags.POWER_UP);
      if ( impactForce > BREAK_THRESHOLD || stickyball)
      {
        ExplodeBouncer(data);
      }
      else if ( impactForce > CRUMBLE_THRESHOLD )
      {
        var behaviour = GetBehaviourFromData<BreakableBouncerBehaviour>(data);
        behaviour.PlayCrumbleAnimation();
      }
    }

    /// <summary>
    /// Value object bundling what CreateBouncer needs: the data to link, the prefab type, and the
    /// local position and rotation.
    /// </summary>
    public struct CreateBouncerVO
    {
      public BreakableBouncerData                               data;
      public fenlevio.gameplay.config.BreakableBouncerConfig.Type bouncerType;
      public Vector3                                            position;
      public Quaternion                                         rotation;

      public CreateBouncerVO(BreakableBouncerData                               data,
                             fenlevio.gameplay.config.BreakableBouncerConfig.Type bouncerType,
                             Vector3                                            position,
                             Quaternion                                         rotation)
      {
        this.data        = data;
        this.bouncerType = bouncerType;
        this.position    = position;
        this.rotation    = rotation;
      }
    }
  }
}
