/*
 * A small-track timed event of type DoubleAdWheel; everything except its Type comes from
 * SmallTimedEvent.
 */
using System;

namespace fenlevio.application
{
    public class DoubleAdWheelTimedEvent : SmallTimedEvent
    {
        public DoubleAdWheelTimedEvent()
            : base()
        {
        }

        public override TimedEventConstants.Type Type
        {
            get { return TimedEventConstants.Type.DoubleAdWheel; }
        }
    }
}
