/*
 * Marks repeatable missions of one type in one city as completed, leaving the prefix search to
 * MissionsInventory.CompleteRepeatableMission.
 */
namespace fenlevio.application
{
    public class SetRepeatableMissionCompleteTransaction : BaseInventoryTransaction
    {
        private readonly int _city;
        private readonly MissionConfig.MissionType _type;

        public SetRepeatableMissionCompleteTransaction(int city, MissionConfig.MissionType type)
        {
            _city = city;
            _type = type;
        }

        public override void Execute(UserInventory inventory)
        {
            inventory.missionsInventory.CompleteRepeatableMission(_city, _type);
        }
    }
}
