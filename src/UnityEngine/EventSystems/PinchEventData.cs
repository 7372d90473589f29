/*
 * Event data for a two-finger pinch: it holds both fingers' pointer data and a pinch delta, and
 * its position is the midpoint between the two fingers.
 */
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public class PinchEventData : BaseEventData
    {
        public PointerEventData[] data = new PointerEventData[2];
        public float pinchDelta = 0f;
        
        public UnityEngine.Vector2 position
        {
            get { return UnityEngine.Vector2.Lerp(data[0].position, data[1].position, 0.5f); }
        }

        public PinchEventData(EventSystems.EventSystem ES, float d = 0f):base(ES)
        {
            pinchDelta     = d;
        }
    }
}
