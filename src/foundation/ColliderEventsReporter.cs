using UnityEngine;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
  /// <summary>
  /// Passes this object's trigger enter and exit contacts on as signals, so an engine can listen
  /// to a child collider. Enter is reported while isReportingTriggerEnter is set (on by default)
  /// and only for colliders whose object is active in the hierarchy; exit is always reported.
  /// </summary>
  public class ColliderEventsReporter : MonoBehaviour
  {
    public bool isReportingTriggerEnter = true;

    public Signal<Collider2D> triggerEnterSignal = new Signal<Collider2D>();
    public Signal<Collider2D> triggerExitSignal = new Signal<Collider2D>();

    void OnTriggerEnter2D(Collider2D otherCollider)
    {
      if (isReportingTriggerEnter && otherCollider.gameObject.activeInHierarchy)
      {
        triggerEnterSignal.Dispatch(otherCollider);
      }
    }

    void OnTriggerExit2D(Collider2D otherCollider)
    {
      triggerExitSignal.Dispatch(otherCollider);
    }
  }
}
