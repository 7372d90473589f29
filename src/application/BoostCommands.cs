/*
 * Two commands that change a boost's stored count through a BoostTransaction. One always subtracts
 * a single unit; the other applies any signed delta. Both take their boost type from Setup, which
 * must run before Execute.
 */
using fenlevio.gameplay;

namespace fenlevio.application
{
    public class DeductBoostCommand : BaseModifyUserDataCommand
    {
        private BoostType _boostType;

        public DeductBoostCommand()
        {
        }

        /// <summary>
        /// Returns this so a caller can chain Setup and Execute on the same instance.
        /// </summary>
        public DeductBoostCommand Setup (BoostType boostType)
        {
            _boostType = boostType;
            return this;
        }

        protected override void ChangeData ()
        {
            // A None type is only logged; the transaction below is still issued with it.
            if (_boostType == BoostType.None)
            {
                SBDebug.LogError("Invalid boost type. Call Setup before Execute.", _boostType.ToString());
            }

            _userDataModel.ModifyInventory(new BoostTransaction(_boostType, -1));
        }
    }

    public class ModifyBoostAmountCommand : BaseModifyUserDataCommand
    {
        private BoostType _boostType;
        private int _delta;

        public ModifyBoostAmountCommand()
        {
        }

        /// <summary>
        /// A negative delta removes boosts and a positive one adds them; for example, delta -2
        /// subtracts two.
        /// </summary>
        public ModifyBoostAmountCommand Setup (BoostType boostType, int delta)
        {
            _boostType = boostType;
            _delta = delta;
            return this;
        }

        protected override void ChangeData ()
        {
            if (_boostType == BoostType.None)
            {
                SBDebug.LogError("Invalid boost type. Call Setup before Execute.", _boostType.ToString());
            }

            _userDataModel.ModifyInventory(new BoostTransaction(_boostType, _delta));
        }
    }
}
