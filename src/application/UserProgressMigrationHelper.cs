/*
 * Reports whether a node path has building or level progress recorded in its city, and removes a
 * building's progress. Before removal, any resources that building earned are added to the city's
 * gathered pool, but only if it has factory progress. Each call finds the city through the path's
 * city field.
 */
using UnityEngine;
using fenlevio.city;
using System.Collections.Generic;

namespace fenlevio.application
{
    public class UserProgressMigrationHelper
    {
        private readonly UserProgress _data;

        public UserProgressMigrationHelper(UserProgress data)
        {
            this._data = data;
        }

        public bool HasBuildingProgressAt(NodePath nodePath)
        {
            var city = this._data.GetCityProgress(nodePath.city);
            IBuildingProgressReadonly buildingProgress = city.GetBuildingProgress(nodePath);
            return buildingProgress != null;
        }

        public bool HasLevelProgressAt(NodePath nodePath)
        {
            var city = this._data.GetCityProgress(nodePath.city);
            ILevelProgressReadonly buildingProgress = city.GetLevelProgress(nodePath);
            return buildingProgress != null;
        }

        public void BuildingDeleted(NodePath nodePath)
        {
            var cityProgress = this._data.GetCityProgressWritable(nodePath.city);
            var buildingProgress = cityProgress.GetBuildingProgress(nodePath);
            // Earned resources carry over only for buildings with factory progress; other
            // buildings lose theirs when deleted.
            if (buildingProgress != null && buildingProgress.GetFactoryProgress() != null)
            {
                var resources = buildingProgress.GetResourcesEarned();
                foreach (Resource resource in (IEnumerable<Resource>)resources)
                {
                    cityProgress.gatheredResources.AddResource(resource);
                }
            }

            // This runs even when no progress was found, so the slot is always set to null.
            cityProgress.SetBuildingProgress(nodePath, null);
        }
    }
}
