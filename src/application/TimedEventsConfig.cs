/*
 * Serializable config holding the list of timed event configs, empty by default.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace fenlevio.application
{
    [Serializable]
    public class TimedEventsConfig : IConfig
    {
        public List<TimedEventConfig> timedEvents = new List<TimedEventConfig>();
    }
}
