/*
 * Starts the AutoTune library with a padded version string and an endpoint chosen by environment,
 * requests remote settings, and opens perf-recorder experiments that mark which part of the app is
 * running. Fetched settings go to QualityOptions unless a feature flag turns LiveTune off. Init
 * must run before MarkApplicationArea, since the recorder is null until then.
 */
using System.Collections.Generic;
using Unity.AutoTune;
using Unity.Performance;
using UnityEngine;

namespace fenlevio.application
{
    public class LiveTuneService : ILiveTuneService, IInjectable
    {
        private PerfRecorder _perfRecorder = null;

        public void Init()
        {
            string version = Versioning.Version.Load().ToPaddedString();
            AutoTune.Init(version, true, QualityOptions.DEFAULT_VALUES,
                         SbsEnvironment.CurrentEnvironment == SbsEnvironment.Environment.PRODUCTION
                         ? AutoTune.Endpoint.Release : AutoTune.Endpoint.Development);
            _perfRecorder = AutoTune.GetPerfRecorder();

            // The delegate lives in a static field, so repeated Init calls reuse one callback
            // instance.
            if (_fetchCallback == null)
            {
                _fetchCallback = new AutoTune.AutoTuneCallback(FetchCallback);
            }
            AutoTune.Fetch(_fetchCallback);

            _perfRecorder.BeginExperiment("Bootstrap");
        }

        public void MarkApplicationArea(string areaName)
        {
            _perfRecorder.BeginExperiment(areaName);
        }

        private static void FetchCallback(string segmentId, Dictionary<string, object> settings, int testGroup) {
            if (FeatureFlagsContainer.Instance.killUnityLiveTune) return; // We should ignore LiveTune responses if the flag to disable LiveTune is turned on
            try
            {
                // Failures are logged and swallowed, so a bad response does not throw out of the
                // callback.
                QualityOptions.Apply(segmentId, settings);
            }
            catch (System.Exception ex)
            {
                SBDebug.LogError(ex, "Error applying LiveTune response");
            }
            

        }

        private static AutoTune.AutoTuneCallback _fetchCallback;
    }
}
