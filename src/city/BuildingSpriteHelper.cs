/*
 * Looks up the sprite currently shown for a building node. It finds the node's setup behaviour in
 * the city background scene using the branch name and the node level. Trader nodes log an error
 * and get null.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class BuildingSpriteHelper : IBuildingSpriteHelper, IInjectable
    {
        public Sprite GetSprite(NodePath nodePath, CityModel cityModel)
        {
            var buildingType = cityModel.GetBuildingType(nodePath);

            if (buildingType == BuildingType.Trader)
            {
                SBDebug.LogError("This method is not usable with traders");
                return null;
            }

            var cityBackgroundRoot = SceneRoot.GetInstance<CityBackgroundRoot>();
            var branchRootConfig = cityModel.GetBranchRootConfig(nodePath.branch);
            var buildingNodeSetupBehaviours =
                cityBackgroundRoot.GetBuildingSetupBehaviour(branchRootConfig.branchName, nodePath.level);
            return buildingNodeSetupBehaviours.buildingRenderer.sprite;
        }
    }
}
