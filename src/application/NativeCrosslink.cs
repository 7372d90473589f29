/*
 * Holds one loaded crosslink: its id, type, target link and downloaded sprites, plus per-instance
 * state. That state records whether the crosslink has been consumed and counts the tracking events
 * it has produced.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application
{
    public class NativeCrosslink
    {
        public readonly string id;
        public readonly NativeCrosslinkType type;
        public readonly string linkUrl;
        public readonly Sprite image;
        public readonly Sprite interstitialImage;

        private bool _wasConsumed;
        private int _step;

        public NativeCrosslink(string id, NativeCrosslinkType type, string linkUrl, Sprite image, Sprite interstitialImage)
        {
            this.id = id;
            this.type = type;
            this.linkUrl = linkUrl;
            this.image = image;
            this.interstitialImage = interstitialImage;
        }

        /// <summary>
        /// Writes into the caller's dictionary, overwriting any existing values under these four
        /// keys. step_index is 0 for the first event and rises by one per call, so a show followed
        /// by a tap reports 0 and then 1.
        /// </summary>
        public void AddTrackingDataAndIncrementStep(string eventType, Dictionary<string, object> data)
        {
            data["evt"] = eventType;
            data["nc_id"] = id;
            data["type"] = type.ToString();
            data["step_index"] = _step;

            _step++;
        }

        public bool WasAlreadyConsumed()
        {
            return _wasConsumed;
        }

        /// <summary>
        /// Consumption is one-way, and nothing shown here clears it. The service's loader treats a
        /// consumed crosslink as replaceable on the next refresh.
        /// </summary>
        public void MarkConsumed()
        {
            _wasConsumed = true;
        }
    }
}
