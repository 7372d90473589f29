/*
 * Blocks gameplay input while the switch is on: switching on locks input and keeps the returned
 * token, and switching off hands that same token back to unlock.
 */
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class BlockInputSwitchBlock : BaseLogicSwitchBlock
    {
        [Inject] protected IGameplayInputEngine _gameplayInputEngine;

        /// <summary>
        /// Filled by the on action; the base switch only runs off after on, so this is set by the
        /// time it is unlocked.
        /// </summary>
        BlockGameplayInputToken _blockInputToken;

        public void Setup(BlockInputSwitchConfig blockInputSwitchConfig, LogicLineDeserializer logicLineDeserializer)
        {
            base.SetupSwitchBase(blockInputSwitchConfig, logicLineDeserializer);
        }

        protected override void HandleOnInternal()
        {
            _blockInputToken = _gameplayInputEngine.LockInput();
        }

        protected override void HandleOffInternal()
        {
            _gameplayInputEngine.UnlockInput(_blockInputToken);
        }
    }
}
