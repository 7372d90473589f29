// Stand-in for the Adjust SDK for Unity (com.adjust.sdk: Adjust, AdjustConfig, AdjustEvent, AdjustAttribution, AdjustLogLevel):
// events are logged with Debug.Log and otherwise dropped; nothing is sent. AdjustEnvironment and IAdjust are src's own.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
    public enum AdjustLogLevel
    {
        Verbose = 1,
        Debug,
        Info,
        Warn,
        Error,
        Assert,
        Suppress
    }

    public class AdjustAttribution
    {
        public string adid { get; set; }
        public string network { get; set; }
        public string adgroup { get; set; }
        public string campaign { get; set; }
        public string creative { get; set; }
        public string clickLabel { get; set; }
        public string trackerName { get; set; }
        public string trackerToken { get; set; }
    }

    public class AdjustConfig
    {
        /// <param name="environment">src's own com.adjust.sdk.AdjustEnvironment (Sandbox, Production).</param>
        public AdjustConfig(string appToken, Enum environment)
        {
            this.appToken = appToken;
            this.environment = environment == null ? string.Empty : environment.ToString();
            logLevel = AdjustLogLevel.Info;
        }

        public string appToken { get; private set; }
        public string environment { get; private set; }
        public AdjustLogLevel logLevel { get; private set; }
        public Action<AdjustAttribution> attributionChangedDelegate { get; private set; }
        public bool sendInBackground { get; private set; }
        public bool eventBufferingEnabled { get; private set; }

        public void setLogLevel(AdjustLogLevel logLevel)
        {
            // The level is only stored; it does not filter the Debug.Log lines this stub writes,
            // unlike the real SDK, where it sets how much the native SDK logs.
            this.logLevel = logLevel;
        }

        public void setAttributionChangedDelegate(Action<AdjustAttribution> attributionChangedDelegate, string sceneName = "Adjust")
        {
            // The delegate is only stored and sceneName is ignored; this stub never calls the
            // delegate, whereas the real SDK calls it whenever the attribution changes.
            this.attributionChangedDelegate = attributionChangedDelegate;
        }

        public void setSendInBackground(bool sendInBackground)
        {
            this.sendInBackground = sendInBackground;
        }

        public void setEventBufferingEnabled(bool eventBufferingEnabled)
        {
            this.eventBufferingEnabled = eventBufferingEnabled;
        }
    }

    public class AdjustEvent
    {
        private readonly List<KeyValuePair<string, string>> _callbackParameters = new List<KeyValuePair<string, string>>();
        private readonly List<KeyValuePair<string, string>> _partnerParameters = new List<KeyValuePair<string, string>>();

        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }

        public string eventToken { get; private set; }
        public double? revenue { get; private set; }
        public string currency { get; private set; }
        public string transactionId { get; private set; }

        public void setRevenue(double amount, string currency)
        {
            revenue = amount;
            this.currency = currency;
        }

        public void setTransactionId(string transactionId)
        {
            this.transactionId = transactionId;
        }

        public void addCallbackParameter(string key, string value)
        {
            _callbackParameters.Add(new KeyValuePair<string, string>(key, value));
        }

        public void addPartnerParameter(string key, string value)
        {
            _partnerParameters.Add(new KeyValuePair<string, string>(key, value));
        }

        public override string ToString()
        {
            string text = eventToken;
            if (revenue.HasValue)
            {
                text += " revenue " + revenue.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + currency;
            }
            foreach (var parameter in _callbackParameters)
            {
                text += " " + parameter.Key + "=" + parameter.Value;
            }
            foreach (var parameter in _partnerParameters)
            {
                text += " " + parameter.Key + "=" + parameter.Value;
            }
            return text;
        }
    }

    public static class Adjust
    {
        private static AdjustConfig _config;
        private static bool _enabled = true;

        public static void start(AdjustConfig adjustConfig)
        {
            _config = adjustConfig;
            Debug.Log("Adjust started (" + (adjustConfig == null ? "no config" : adjustConfig.environment) + "); nothing is sent");
        }

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            if (adjustEvent == null || !_enabled)
            {
                return;
            }
            Debug.Log("Adjust event " + adjustEvent);
        }

        public static bool isEnabled()
        {
            return _enabled && _config != null;
        }

        public static void setEnabled(bool enabled)
        {
            _enabled = enabled;
        }

        public static void onPause()
        {
        }

        public static void onResume()
        {
        }

        /// <summary>No install was ever attributed: there is no Adjust device id or attribution.</summary>
        public static string getAdid()
        {
            return null;
        }

        public static AdjustAttribution getAttribution()
        {
            // Always null in this stub; the real SDK returns the current attribution once the
            // install has been attributed.
            return null;
        }
    }
}
