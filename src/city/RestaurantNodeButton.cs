/*
 * Shows a restaurant node as its building when built, or else as a construction site set up with
 * the needed and collected builder counts and the builder type. Particles and balloons are added
 * when it is buildable. Visible nodes are clickable, and isUnlocked is never read.
 */
using fenlevio.foundation;

namespace fenlevio.city
{
    public class RestaurantNodeButton : BaseBuildingNodeButton
    {
        protected override void ShowNecessaryVisuals(UpdateData data)
        {
            if (data.isVisible)
            {
                if (data.isBuilt)
                {
                    SetBuildingRendererActive();
                }
                else
                {
                    EnsureHasConstructionSite();
                    _constructionSite.Setup(
                        data.buildable.buildersNeeded,
                        data.buildable.buildersCollected,
                        data.buildable.builderType);

                    if (data.isBuildable)
                    {
                        EnsureHasReadyToBuildParticles();
                        EnsureHasConstructionSiteBalloons();
                    }
                }
                _button.interactable = true;
            }
            else
            {
                _button.interactable = false;
            }
        }
    }
}
