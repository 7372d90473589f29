/*
 * Applies content overrides to a city's configuration: rebuild prices for monuments and tier moves
 * for builders on level nodes. Both public methods return whether any override applies, and with
 * isDryRun set they only report it without changing the config. A builder move takes two steps
 * that must match. MoveBuilderToTier moves the builder between tiers of its level node, then
 * PatchBuilding rewrites the tier path that the dependent building stores for that builder.
 */
using System.Collections.Generic;
using System.Linq;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city.config
{
    public class CityContentOverridesHelper
    {
        public static bool PatchMonumentOverrides(ref List<MonumentNodeConfig> monuments, ContentOverridesConfig overridesConfig, bool isDryRun)
        {
            if (overridesConfig.monumentOverrides == null || overridesConfig.monumentOverrides.Count == 0)
            {
                return false;
            }
            bool patchedSomething = false;
            for (int i = 0; i < monuments.Count; i++)
            {
                MonumentNodeConfig monument = monuments[i];
                MonumentOverrides overrides = overridesConfig.GetMonumentOverridesAtPath(monument.path);
                // Only an enabled, non-empty price counts; an enabled but empty list leaves the
                // monument's price alone and does not set the result.
                if (overrides.rebuildPrice.isEnabled && overrides.rebuildPrice.value != null && overrides.rebuildPrice.value.Count > 0)
                {
                    // Set even in a dry run, which is what lets a dry run tell whether a patch
                    // would happen.
                    patchedSomething = true;
                    if (!isDryRun)
                    {
                        SBDebug.AddBreadcrumb("Patching rebuild price to " + ResourceListToString(overrides.rebuildPrice.value));
                        // Assigns the override's own list, not a copy, so later changes to either
                        // list show in both.
                        monument.rebuildPrice = overrides.rebuildPrice.value;
                    }
                }
            }
            return patchedSomething;
        }

        static string ResourceListToString(List<Resource> list)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (Resource r in list)
            {
                sb.Append(r.ToString());
                sb.Append(" ");
            }
            return sb.ToString();
        }

        public static bool PatchBuilderOverrides(ref CityConfig config, ContentOverridesConfig overridesConfig, bool isDryRun)
        {
            if (overridesConfig.builderOverrides == null || overridesConfig.builderOverrides.Count == 0)
            {
                return false;
            }
            bool patchedSomething = false;
            foreach (var pair in overridesConfig.builderOverrides)
            {
                // Keys are path strings; an entry whose key does not parse to a valid path is
                // skipped below.
                NodePath builderNodePath = NodePath.Parse(pair.Key);
                int toTier = pair.Value.tier.value;
                // Tiers are numbered 1 to 3; an out-of-range or disabled tier makes the entry
                // count for nothing.
                bool hasTierOverride = pair.Value.tier.isEnabled && (1 <= toTier && toTier <= 3);

                if (!builderNodePath.IsValid())
                {
                    continue; // Invalid path - discard builder overrides entry
                }

                // for now we only support tier overrides
                if (hasTierOverride)
                {
                    patchedSomething = true;
                    if (!isDryRun)
                    {
                        SBDebug.AddBreadcrumb($"Moving a builder at path {builderNodePath} to tier {toTier}");

                        try
                        {
                            // Meat of the code to move a builder:
                            LevelNodeConfig levelConfig = config.GetLevelNodeConfig(builderNodePath);
                            // A path with no level node config is passed over without logging,
                            // unlike a level node without a builder, which logs an error.
                            if (levelConfig != null)
                            {
                                BuilderTierConfig movedBuilder = MoveBuilderToTier(ref levelConfig, toTier);
                                if (movedBuilder == null || movedBuilder.type == BuildingType.None)
                                {
                                    SBDebug.LogError("No builder at override path", builderNodePath.ToString());
                                }
                                else
                                {
                                    PatchBuilding(ref config, movedBuilder.buildingPath, new TierPath(builderNodePath, toTier)); // Patch the building that's depending on this builder!
                                }
                            }
                        } catch(System.Exception e)
                        {
                            // Catching per entry keeps one failing entry from stopping the rest;
                            // patchedSomething was already set for this entry.
                            SBDebug.LogError(e, "Failed patching builder");
                        }
                    }
                }
            }
            return patchedSomething;
        }

        private static BuilderTierConfig MoveBuilderToTier(ref LevelNodeConfig levelNodeConfig, int newTier)
        {
            // Only the first tier holding a builder whose type is not None is moved.
            int index = levelNodeConfig.tiers.FindIndex(t => (t.builder != null && t.builder.type != BuildingType.None));
            if (index < 0)
            {
                return null;
            }            
            BuilderTierConfig movedBuilder = levelNodeConfig.tiers[index].builder;

            // Tiers are 1-based, so tier 1 is index 0. A tier past the end of the list throws,
            // which PatchBuilderOverrides catches and logs.
            int toTierIndex = newTier - 1;
            var toTierConfig = levelNodeConfig.tiers[toTierIndex];
            // Clearing the old slot before filling the new one matters when the builder already
            // sits in the target tier: it ends up back in place rather than removed.
            levelNodeConfig.tiers[index].builder = null;
            toTierConfig.builder = movedBuilder;            

            return movedBuilder;
        }

        private static void PatchBuilding(ref CityConfig cityConfig, NodePath buildingPath, TierPath newBuilderTierPath)
        {
            List<IBuildersDependentConfig> builderDependants = cityConfig.GetBuilderDependentConfigs();
            // Finds the dependent building by the path stored on the moved builder; if none
            // matches, the GetBuilders call on the null result throws into the caller's catch.
            var builderDependant = builderDependants.Find(c => c.GetPath() == buildingPath);
            List<BuilderLocation> builders = builderDependant.GetBuilders();
            // Matches the builder location by node path alone, since its tier is the part being
            // replaced with newBuilderTierPath.
            BuilderLocation correspondingBuilder = builders.Find(l => l.tierPath.nodePath == newBuilderTierPath.nodePath);
            correspondingBuilder.tierPath = newBuilderTierPath;
        }
    }

}
