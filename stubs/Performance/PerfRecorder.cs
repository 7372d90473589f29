// Stand-in for Unity's performance recorder (Unity.Performance.PerfRecorder): remembers the current experiment
// (application area) and when it began; nothing is uploaded.
using UnityEngine;

namespace Unity.Performance
{
    public class PerfRecorder
    {
        public string CurrentExperiment { get; private set; }
        public float ExperimentStartTime { get; private set; }

        public void BeginExperiment(string name)
        {
            CurrentExperiment = name;
            ExperimentStartTime = Time.realtimeSinceStartup;
        }
    }
}
