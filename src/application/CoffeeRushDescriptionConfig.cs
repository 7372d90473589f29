/*
 * A ScriptableObject asset listing icon sets per Coffee Rush tier. Lookup returns the first set
 * for a tier, or null.
 */
using System.Collections.Generic;
using UnityEngine;

using fenlevio.application;

namespace fenlevio.application {
    public class CoffeeRushDescriptionConfig : ScriptableObject {
        public List<CoffeeRushTierIcons> tierIcons;

        public CoffeeRushTierIcons GetCoffeeRushIcons(CoffeeRushConfig.Tier tier) {
            return tierIcons.Find(i => i.tier == tier);
        }
    }
}
