/*
 * Shows a roadblock node as its building when built, or else as a construction site fed with the
 * needed and collected builder counts and the builder type. Balloons and particles are added when
 * it is buildable. Clickability follows visibility, and hidden nodes get no visual changes here.
 */
using fenlevio.foundation;

namespace fenlevio.city
{
    public class RoadblockNodeButton : BaseBuildingNodeButton
    {
        protected override void ShowNecessaryVisuals(UpdateData data)
        {
            _button.interactable = data.isVisible;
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
                        EnsureHasConstructionSiteBalloons();
                        EnsureHasReadyToBuildParticles();
                    }
                }
            }
        }
    }

}
