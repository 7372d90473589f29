/*
 * Chooses and applies a quality options profile. A kill flag forces the defaults; otherwise the
 * device's RAM picks a profile from the quality config. Any exception along the way is caught and
 * logged instead of reaching the caller.
 */
using System;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;
using UnityEngine;

namespace fenlevio.application {
    public class SetupQualityOptionsCommand : BaseCommand {
        //dependencies
        [Inject]
        protected FeatureFlags _featureFlags;
        [Inject]
        protected ConfigService _configService;

        public SetupQualityOptionsCommand() { }

        public void Execute() {
            try {
                SetupInternal();
            } catch (Exception e) {
                SBDebug.LogError(e, "Error applying quality options");
            }
        }

        private void SetupInternal() {
            if (_featureFlags.killQualityOptions) {
                QualityOptions.ApplyDefaults();
                return;
            }
            ApplyOptionsBasedOnDeviceRAM();
        }

        private void ApplyOptionsBasedOnDeviceRAM() {
            int ram = SystemInfo.systemMemorySize;
            // SystemInfo.systemMemorySize is in megabytes. A value of zero or less leaves quality
            // untouched.
            if (ram > 0) {
                QualityOptionsConfig config = _configService.GetConfig<QualityOptionsConfig>();
                Dictionary<string, int> ramThresholdsForProfiles = config.ramThresholdsForProfiles;
                int highestThreshold = -1;
                string profileName = null;
                foreach (KeyValuePair<string, int> pair in ramThresholdsForProfiles) {
                    int threshold = pair.Value;
                    string profile = pair.Key;
                    // Keeps the profile with the largest threshold strictly below RAM. With
                    // thresholds 0, 2048 and 4096 and 3072 MB of RAM, the 2048 entry wins, while
                    // exactly 2048 MB falls back to the 0 entry. Starting at -1 lets a zero
                    // threshold qualify, and between equal thresholds the first one enumerated is
                    // kept.
                    if (highestThreshold < threshold && threshold < ram) {
                        highestThreshold = threshold;
                        profileName = profile;
                    }
                }

                if (!string.IsNullOrEmpty(profileName)) {
                    // A chosen name with no entry in profiles throws KeyNotFoundException, which
                    // Execute catches and logs.
                    Dictionary<string, object> profileOptionsDictionary = config.profiles[profileName];
                    QualityOptions.Apply(profileName, profileOptionsDictionary);
                }
            }
        }
    }
}
