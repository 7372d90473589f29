// Stand-in for Unity's AutoTune / LiveTune client (Unity.AutoTune): no remote segment exists, so Fetch answers
// on the next frame with the default values given to Init.
using System;
using System.Collections.Generic;
using Unity.Performance;
using UnityEngine;

namespace Unity.AutoTune
{
    public static class AutoTune
    {
        public enum Endpoint
        {
            Release,
            Development
        }

        public delegate void AutoTuneCallback(string segmentId, Dictionary<string, object> settings, int testGroup);

        private const string DefaultSegmentId = "default";

        private static Dictionary<string, object> _defaultValues = new Dictionary<string, object>();
        private static PerfRecorder _perfRecorder;

        public static string BuildVersion { get; private set; }

        public static void Init(string buildVersion, bool usePersistentPath, Dictionary<string, object> defaultValues, Endpoint endpoint)
        {
            // usePersistentPath and endpoint are ignored here; the real client uses endpoint to
            // pick the release or development server.
            BuildVersion = buildVersion;
            _defaultValues = defaultValues ?? new Dictionary<string, object>();
        }

        public static PerfRecorder GetPerfRecorder()
        {
            if (_perfRecorder == null)
            {
                _perfRecorder = new PerfRecorder();
            }
            return _perfRecorder;
        }

        public static void Fetch(AutoTuneCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            var settings = new Dictionary<string, object>(_defaultValues);
            ServiceStandIns.NextFrame.Run(() => callback(DefaultSegmentId, settings, 0));
        }
    }
}
