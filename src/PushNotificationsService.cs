/*
 * Collects user properties for push campaigns. Init must run first, because it creates the
 * device-backed inner service that AddUserProperties forwards to; a call before Init hits a null
 * field. The inner service passes the dictionary through SanitizeProperties. That keeps only
 * non-null values whose runtime type is exactly int, string, bool or DateTime. It then hands what
 * is left to HelpshiftCampaigns, but only when at least one entry remains.
 */
using System.Collections.Generic;
using Helpshift.Campaigns;
using UnityEngine;

namespace fenlevio {
    public class PushNotificationsService : MonoBehaviour, IPushNotificationsService {
        private BasePushNotificationsServiceInternal _pushNotificationsServiceInternal;

        public void Init() {
            _pushNotificationsServiceInternal = new DevicePushNotificationsServiceInternal();
            _pushNotificationsServiceInternal.Init();
        }

        public void AddUserProperties(Dictionary<string, object> properties) {
            _pushNotificationsServiceInternal.AddUserProperties(properties);
        }

        private abstract class BasePushNotificationsServiceInternal {
            /// <summary>
            /// Values are matched by exact runtime type through GetType, so long, float, double or
            /// a subclass is rejected even when it could be converted. A float such as 12.6f must
            /// be turned into an int before it gets here.
            /// </summary>
            private static List<System.Type> VALID_PROPERTY_TYPES = new List<System.Type> { typeof(int), typeof(string), typeof(bool), typeof(System.DateTime) };

            public abstract void Init();
            public abstract void AddUserProperties(Dictionary<string, object> properties);

            protected Dictionary<string, object> SanitizeProperties(Dictionary<string, object> properties) {
                // Builds a new dictionary rather than editing the caller's, with ordinal key
                // comparison. A null properties argument throws at properties.Count.
                Dictionary<string, object> sanitizedProperties = new Dictionary<string, object>(properties.Count, System.StringComparer.Ordinal);

                foreach (KeyValuePair<string, object> kvp in properties) {
                    // The breadcrumb is written for every entry before the null and type checks,
                    // so dropped entries still show up in it.
                    SBDebug.AddBreadcrumb(string.Format("Adding user property: {0} - {1}", kvp.Key, kvp.Value));
                    if (kvp.Value == null) {
                        continue;
                    }
                    if (VALID_PROPERTY_TYPES.Contains(kvp.Value.GetType())) {
                        sanitizedProperties.Add(kvp.Key, kvp.Value);
                    } else {
                        SBDebug.LogError("Invalid user property type", kvp.Value.GetType().ToString());
                    }
                }

                return sanitizedProperties;
            }
        }

        private class DevicePushNotificationsServiceInternal : BasePushNotificationsServiceInternal {
            private const string ANDROID_GCM_SENDER_ID = "YOUR_GCM_SENDER_ID";

            public override void Init() {
                SBDebug.AddBreadcrumb("DevicePushNotificationsServiceInternal Init");
            }

            public override void AddUserProperties(Dictionary<string, object> properties) {
                SBDebug.AddBreadcrumb("DevicePushNotificationsServiceInternal AddUserProperties");
                Dictionary<string, object> sanitizedProperties = SanitizeProperties(properties);
                // Skipping an empty result avoids calling HelpshiftCampaigns when every value was
                // null or of a type that is not accepted.
                if (sanitizedProperties.Count > 0) {
                    HelpshiftCampaigns.getInstance().AddProperties(sanitizedProperties);
                }
            }
        }

        private class MockPushNotificationsServiceInternal : BasePushNotificationsServiceInternal {
            public override void Init() {
                Debug.Log("MockPushNotificationsServiceInternal Init");
            }

            public override void AddUserProperties(Dictionary<string, object> properties) {
                Debug.Log("MockPushNotificationsServiceInternal AddUserProperties");
                SanitizeProperties(properties);
            }
        }
    }
}
