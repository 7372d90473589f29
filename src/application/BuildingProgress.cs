/*
 * Serializable progress of one building: resources spent, resources earned and an optional factory
 * state. Merge builds a new object from two copies, taking the larger value field by field so that
 * neither copy's progress is dropped.
 */
using System;
using UnityEngine;

namespace fenlevio.application {
    [Serializable]
    public class BuildingProgress : IBuildingProgressReadonly {
        public FactoryProgress factoryProgress;
        public ResourceCollection resourcesSpent = new ResourceCollection();
        public ResourceCollection resourcesEarned = new ResourceCollection();

        public IResourceCollectionReadonly GetResourcesSpent() {
            return resourcesSpent;
        }

        public IResourceCollectionReadonly GetResourcesEarned() {
            return resourcesEarned;
        }

        public IFactoryProgressReadonly GetFactoryProgress() {
            return factoryProgress;
        }

        /// <summary>
        /// Both arguments must be non-null; only their factoryProgress may be null. A missing
        /// factory side is read as Common, tier 0 and the default DateTime. The merged building
        /// still gets a factory when only one side has one.
        /// </summary>
        public static BuildingProgress Merge(BuildingProgress building1, BuildingProgress building2) {
            BuildingProgress building = new BuildingProgress();

            // merge resource collection
            building.resourcesSpent = ResourceCollection.MergeWithMaximum(building1.resourcesSpent, building2.resourcesSpent);
            building.resourcesEarned = ResourceCollection.MergeWithMaximum(building1.resourcesEarned, building2.resourcesEarned);

            // When neither side has a factory, this block is skipped and the merged building keeps
            // a null factoryProgress.
            if (building1.factoryProgress != null || building2.factoryProgress != null) {

                building.factoryProgress = new FactoryProgress();

                Resource.Type res1 = building1.factoryProgress == null ? Resource.Type.Common : building1.factoryProgress.resourceType;
                Resource.Type res2 = building2.factoryProgress == null ? Resource.Type.Common : building2.factoryProgress.resourceType;
                // Compares by the enum's underlying integer, so the order of the enum declaration
                // decides which resource type wins.
                building.factoryProgress.resourceType = (Resource.Type) Mathf.Max((int) res1, (int) res2);  // most valuable resource

                int lvl1 = building1.factoryProgress == null ? 0 : building1.factoryProgress.upgradeTierIndex;
                int lvl2 = building2.factoryProgress == null ? 0 : building2.factoryProgress.upgradeTierIndex;
                building.factoryProgress.upgradeTierIndex = Mathf.Max(lvl1, lvl2);

                // lastTimeUsed: use the latest value
                DateTime time1 = building1.factoryProgress == null ? default(DateTime) : building1.factoryProgress.lastTimeUsed;
                DateTime time2 = building2.factoryProgress == null ? default(DateTime) : building2.factoryProgress.lastTimeUsed;
                building.factoryProgress.lastTimeUsed = time1 > time2 ? time1 : time2;
            }
            return building;
        }
    }
}
