/*
 * Shows a trader node as its building with a trader shop whose state follows the data: Completed
 * when built, Opened when unlocked but unbuilt, and Closed when locked. Only visible, unlocked
 * traders are clickable; isBuildable is not read.
 */
using fenlevio.foundation;

namespace fenlevio.city
{
    public class TraderNodeButton : BaseBuildingNodeButton
    {
        protected override void ShowNecessaryVisuals(UpdateData data)
        {
            if (data.isVisible)
            {
                EnsureHasTraderShop();
                SetBuildingRendererActive();

                if (data.isUnlocked)
                {
                    if (data.isBuilt)
                    {
                        _traderShop.SetState(TraderShop.TraderShopState.Completed);
                    }
                    else
                    {
                        _traderShop.SetState(TraderShop.TraderShopState.Opened);
                    }
                    _button.interactable = true;
                }
                else
                {
                    _traderShop.SetState(TraderShop.TraderShopState.Closed);
                    _button.interactable = false;
                }
            }
            else
            {
                _button.interactable = false;
            }
        }
    }
}
