/*
 * A physics projectile that stays inert until KickOff simulates its rigidbody, applies an impulse
 * and enables trigger reporting. Each trigger-enter from its reporter is re-sent through
 * collisionSignal together with the projectile itself. SetToSpawnedState undoes a launch for pool
 * reuse, and Die only stops further reporting.
 */
using UnityEngine;
using Alsanor.Signals;
using DG.Tweening;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
  public class ArrowProjectileBehaviour : MonoBehaviour
  {
    public Rigidbody2D rigidBody;
    public ColliderEventsReporter colliderEventsReporter;
    public SpriteRenderer snakeHead;
    public SpriteRenderer snakeBody;

    public readonly Signal<Collider2D, ArrowProjectileBehaviour> collisionSignal = new Signal<Collider2D, ArrowProjectileBehaviour>();

    public void Start()
    {
      colliderEventsReporter.triggerEnterSignal.AddListener(HandleCollision);
    }

    public void SetToSpawnedState()
    {
      rigidBody.simulated = false;
      rigidBody.velocity = Vector2.zero;
      rigidBody.angularVelocity = 0f;
      rigidBody.transform.localPosition = Vector3.zero;
      // Collapses the body to zero width; KickOff tweens the x scale back to 1 over 0.2 s.
      snakeBody.transform.localScale = new Vector3(0, snakeBody.transform.localScale.y, snakeBody.transform.localScale.z);
      snakeHead.enabled = false;
    }

    public void KickOff(float speed)
    {
      rigidBody.simulated = true;
      colliderEventsReporter.isReportingTriggerEnter = true;
      // A positive head x scale means the projectile flies left, anything else right, so a
      // mirrored twin travels the opposite way. The direction is then turned by the object's world
      // rotation.
      Vector2 direction = snakeHead.transform.localScale.x > 0.0f ? Vector2.left : Vector2.right;
      rigidBody.AddForce(speed * (transform.rotation * direction), ForceMode2D.Impulse);
      snakeHead.enabled = true;
      TweenFactory.GameplaySequence().Append(snakeBody.transform.DOScaleX(1, 0.2f).SetEase(Ease.InQuad));
    }

    public void SetSpeed(float speed)
    {
      // Keeps the current direction and sets the magnitude directly; a body at rest has a zero
      // normalized velocity and stays stopped.
      rigidBody.velocity = rigidBody.velocity.normalized * speed;
    }

    public void Die()
    {
      colliderEventsReporter.isReportingTriggerEnter = false;
    }

    private void HandleCollision(Collider2D collider2d)
    {
      collisionSignal.Dispatch(collider2d, this);
    }
  }
}
