/*
 * Uses one extra shots package if any remain. With none left it logs an error and leaves the count
 * unchanged, so this path never lowers the count below zero.
 */
namespace fenlevio.application
{
    public class UseExtraShotsPackageTransaction : BaseInventoryTransaction
    {
        public UseExtraShotsPackageTransaction():base(){}
        public override void Execute(UserInventory inventory)
        {
            if (inventory.extraShotsInventory.extraShotsPackages > 0) {
                inventory.extraShotsInventory.extraShotsPackages--;
            } else {
                SBDebug.LogError("Tried to remove extra shots packages from empty inventory");
            }
        }
    }
}
