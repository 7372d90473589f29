/*
 * Sets a monument node's visuals from its update data: the building when built, or else a crime
 * scene in Ready, Normal or Locked state. Ready also adds construction-site balloons and
 * ready-to-build particles. The button is clickable exactly when the node is visible.
 */
using fenlevio.foundation;

namespace fenlevio.city
{
    public class MonumentNodeButton : BaseBuildingNodeButton
    {
        protected override void ShowNecessaryVisuals(UpdateData data)
        {
            _button.interactable = data.isVisible;
            if (data.isVisible)
            {
                // An unlocked but unbuilt monument shows a crime scene, and isBuildable picks
                // Ready over Normal.
                if (data.isUnlocked)
                {
                    if (data.isBuilt)
                    {
                        SetBuildingRendererActive();
                    }
                    else
                    {
                        EnsureHasCrimeScene();
                        if (data.isBuildable)
                        {
                            _crimeScene.Setup(CrimeScene.State.Ready);
                            EnsureHasConstructionSiteBalloons();
                            EnsureHasReadyToBuildParticles();
                        }
                        else
                        {
                            _crimeScene.Setup(CrimeScene.State.Normal);
                        }
                    }
                }
                else
                {
                    EnsureHasCrimeScene();
                    _crimeScene.Setup(CrimeScene.State.Locked);
                }
            }
        }
    }
}
