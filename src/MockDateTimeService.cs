/*
 * Date-time service that returns the time last passed to SetNow for every type, or DateTime's
 * default before any call.
 */
using System;
using UnityEngine;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio
{
    public class MockDateTimeService : IDateTimeService
    {
        private DateTime _now;

        public void SetNow(DateTime now)
        {
            _now = now;
        }

        public DateTime Now(DateTimeType type)
        {
            return _now;
        }
    }
}
