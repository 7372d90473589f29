/*
 * Turns Unity's 2D trigger-stay callbacks into a signal, but only while isReportingTriggerStay is
 * set and the other collider's object is active in the hierarchy.
 */
using UnityEngine;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
  public class ColliderStayEventsReporter : MonoBehaviour
  {
    public bool isReportingTriggerStay;

    public Signal<Collider2D> triggerStaySignal = new Signal<Collider2D>();

    void OnTriggerStay2D(Collider2D otherCollider)
    {
      if (isReportingTriggerStay && otherCollider.gameObject.activeInHierarchy)
      {
        triggerStaySignal.Dispatch(otherCollider);
      }
    }
  }
}
