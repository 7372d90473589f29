/*
 * Defines a plain holder pairing a node path with sprites, and a static check of whether a
 * building node meets a mission's resource requirement. Only MonumentResource is actually tested.
 * A factory passes if its node config offers the Common resource, and a restaurant passes if its
 * rewards include Common. Any other requirement passes outright.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
    public class LevelHintToolTipEntry
    {
        public NodePath nodePath;
        public List<Sprite> elementSprites;
    }
    
    public static class ResourceRequirementHelper
    {
        public static bool GetMeetsResourceRequirement(CityModel cityModel, MissionConfig.ResourceRequirement requirementType, BuildingType buildingType, NodePath path)
        {
            // The flag starts false, so any branch under MonumentResource that does not set it
            // reports failure.
            bool meetsRequirement = false;

                        if (requirementType == MissionConfig.ResourceRequirement.MonumentResource)
                        {
                            if (buildingType == BuildingType.Factory)
                            {
                                // The node config is fetched by path from the city model's config
                                // and then checked for Common among its resource options.
                                FactoryNodeConfig factoryNodeConfig = cityModel.GetCityConfig().GetFactoryNodeConfig(path);
                                if (factoryNodeConfig.resourceOptions.Contains(Resource.Type.Common))
                                {
                                    meetsRequirement = true;
                                }
                            }
                            else if (buildingType == BuildingType.Restaurant)
                            {
                                RestaurantNodeConfig restaurantNodeConfig = cityModel.GetCityConfig().GetRestaurantNodeConfig(path);
                                
                                if (restaurantNodeConfig.GetResourceRewards().HasResourceOfType(Resource.Type.Common))
                                {
                                    meetsRequirement = true;
                                }
                            }
                            else
                            {
                                // Building types other than factory and restaurant are logged with
                                // their path and count as not meeting the requirement.
                                SBDebug.LogError("Unsupported building type of resource requirement", buildingType + " " + path);
                            }
                        }
                        else
                        {
                            meetsRequirement = true;
                        }
            return meetsRequirement;
        }
    }
}
