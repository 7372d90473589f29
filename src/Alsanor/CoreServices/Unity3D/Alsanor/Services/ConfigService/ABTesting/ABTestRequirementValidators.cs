/*
 * Checks A/B test requirements, each a key with a JSON value, against validator functions looked
 * up by that key. A custom validator for a key takes precedence over a default one, and a
 * requirement whose key has neither passes. The only default, "min_client_version", compares the
 * client's bundle version with the required one using semantic versioning. A list of requirements
 * passes only when every requirement in it passes.
 */
namespace Alsanor.CoreServices.Unity3D.Alsanor.Services.ConfigService.ABTesting {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DeviceInfo;
    using global::Alsanor.Semver;
    using global::Alsanor.Foundation.Json;

    public struct ABTestRequirement {
        public readonly string Key;

        public readonly JSONNode Value;
        /// <summary>
        /// Copies the key and value out of one parsed JSON entry, so a requirement can be built
        /// directly while iterating a JSON object.
        /// </summary>
        public ABTestRequirement(KeyValuePair<string, JSONNode> node) {
            this.Key = node.Key;
            this.Value = node.Value;
        }
    }

    internal struct ABTest {
        public readonly JSONArray Requirements;
        public ABTest(JSONObject abTestJson) {
            // Reads the "requirements" entry and returns it as a JSON array.
            this.Requirements = abTestJson["requirements"].AsCollection();
        }
    }

    public static class ABTestRequirementValidators {
        /// <summary>
        /// A non-null bundleVersion replaces Bundle.version. The lambda captures it and parses both
        /// versions again on every call.
        /// </summary>
        public static Dictionary<string, ABTestRequirementValidator> BuildDefaults(string bundleVersion = null) {
            return new Dictionary<string, ABTestRequirementValidator> {
                {"min_client_version", (req) => {
                    var clientVersion = SemVersion.Parse(bundleVersion ?? Bundle.version);
                    var minVersion = SemVersion.Parse(req.Value.AsString());
                    // For example, client 1.4.0 against minimum 1.3.2 compares greater, so the
                    // check passes. Equal versions also pass because of >= 0.
                    return clientVersion.CompareTo(minVersion) >= 0;
                }}
            };
        }

        public static bool ValidateWith(ABTestRequirement req, Dictionary<string, ABTestRequirementValidator> defaultValidators, Dictionary<string, ABTestRequirementValidator> customValidators) {
            if(customValidators.ContainsKey(req.Key)) {
                var isValid = customValidators[req.Key](req);
                return isValid;
            }
            if(defaultValidators.ContainsKey(req.Key)) {
                var isValid = defaultValidators[req.Key](req);
                return isValid;
            }
            // A key with no validator in either dictionary does not block the test.
            return true;
        }

        public static bool ValidateWith(List<ABTestRequirement> reqs, Dictionary<string, ABTestRequirementValidator> defaultValidators, Dictionary<string, ABTestRequirementValidator> customValidators) {
            // All returns true for an empty list and stops at the first requirement that fails.
            return reqs.All((req) => ValidateWith(req, defaultValidators, customValidators));
        }

        public static bool ValidateWithDefaults(List<ABTestRequirement> req, Dictionary<string, ABTestRequirementValidator> customValidators) {
            // Builds a new default dictionary on each call, so Bundle.version is read at
            // validation time.
            return ValidateWith(req, BuildDefaults(), customValidators);
        }
    }
}
