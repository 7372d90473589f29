/*
 * Base for the modal build dialogs. Each subclass is configured with a node path and closes by
 * passing a BuildResult to Dismiss. The result tells the caller one of these things: something was
 * built or upgraded, how coins and resources changed, or which missing resources or builders to
 * point the player to. The back button and the close button both dismiss with an empty result.
 */
using System.Collections.Generic;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
    public abstract class BaseBuildDialogRoot : AnimatedModalSceneRoot<BaseBuildDialogRoot.BuildResult>
    {
        /// <summary>
        /// Injected sprite lookup that subclasses use to show the building standing at their node.
        /// </summary>
        [Inject] protected IBuildingSpriteHelper _buildingSpriteHelper;

        /// <summary>
        /// Subclasses read the model for this node, set up their widgets, and store the path that
        /// their build handlers later use.
        /// </summary>
        public abstract void Configure(NodePath nodePath);

        protected BaseBuildDialogRoot()
        {
        }

        /// <summary>
        /// Returning true reports the back press as handled once the dialog is dismissed with no
        /// action.
        /// </summary>
        protected override bool HandleBackButton()
        {
            Dismiss(BuildResult.None());
            return true;
        }

        protected void HandleCloseButtonClicked()
        {
            Dismiss(BuildResult.None());
        }

        /// <summary>
        /// The constructor is private, so only the static factories below create results. Fields a
        /// factory does not set keep their defaults: netResources is an empty collection, boosts is
        /// an empty list, and the missing-type fields are null.
        /// </summary>
        public class BuildResult
        {
            public ResourceCollection netResources = new ResourceCollection();
            public List<Boost> boosts = new List<Boost>();
            public BuildResultType buildResultType;
            public int netCoins;
            public IEnumerable<Resource.Type> missingResourceTypes;
            public IBuildersDependentConfig missingBuildersConfig;

            public enum BuildResultType
            {
                None,
                WasBuilt,
                WasUpgraded,
                ShowMeMissingResources,
                ShowMeMissingBuilder
            }

            private BuildResult()
            {
            }

            public static BuildResult None()
            {
                return new BuildResult {buildResultType = BuildResultType.None};
            }

            public static BuildResult Built(int netCoins, ResourceCollection netResources)
            {
                var result = new BuildResult {buildResultType = BuildResultType.WasBuilt, netCoins = netCoins};
                // Adds the given amounts into the result's fresh collection rather than storing
                // the passed object.
                result.netResources.AddResourceCollection(netResources);
                return result;
            }

            public static BuildResult Built(int netCoins, ResourceCollection netResources, List<Boost> boosts)
            {
                var result = Built(netCoins, netResources);
                // Replaces the empty list with the caller's own list, so later changes to that
                // list show in the result.
                result.boosts = boosts;
                return result;
            }

            public static BuildResult Upgraded(int netcoins)
            {
                return new BuildResult {buildResultType = BuildResultType.WasUpgraded, netCoins = netcoins};
            }

            public static BuildResult ShowMeMissingResources(IEnumerable<Resource.Type> missingResourceTypes)
            {
                return new BuildResult
                {
                    buildResultType = BuildResultType.ShowMeMissingResources,
                    missingResourceTypes = missingResourceTypes
                };
            }

            public static BuildResult ShowMeMissingBuilders(IBuildersDependentConfig missingBuildersConfig)
            {
                return new BuildResult
                {
                    buildResultType = BuildResultType.ShowMeMissingBuilder,
                    missingBuildersConfig = missingBuildersConfig
                };
            }
        }
    }
}
