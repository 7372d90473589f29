/*
 * A ScriptableObject asset holding one shop icon and per-package icons keyed by a string id,
 * exposed through ICoinsShopDescriptionsConfig.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.application {
    [Serializable]
    public class CoinsPackageDescription {
        public string id;
        public Sprite icon;
    }

    public class CoinsShopDescriptionsConfig : ScriptableObject, ICoinsShopDescriptionsConfig {
        public Sprite icon;
        /// <summary>
        /// Starts as an empty list, so a lookup on a fresh instance finds nothing rather than
        /// hitting null.
        /// </summary>
        public List<CoinsPackageDescription> packageEntries = new List<CoinsPackageDescription>();

        public Sprite GetIcon() {
            return icon;
        }

        public CoinsPackageDescription GetDescriptionForProductName(string productName) {
            // Compares id with productName exactly and returns null when no package matches.
            return packageEntries.Find(e => e.id == productName);
        }
    }
}
