/*
 * Switch that pushes a cannon spawning rule onto the cannon model while on and removes it when
 * off. The rule is built once in Setup, so the very instance that was stacked is the one removed
 * later.
 */
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class CannonRuleOverwriteSwitchBlock : BaseLogicSwitchBlock
    {
        [Inject] protected BubbleColorModel _bubbleColorModel;
        [Inject] protected CannonModel _cannonModel;
        [Inject] protected GameplayStateModel _gameplayStateModel;

        [Inject] protected ICannonEngine _cannonEngine;
        [Inject] protected FeatureFlags _featureFlags;

        CannonRule _spawningRule;

        public void Setup(CannonRuleOverwriteSwitchConfig config, LogicLineDeserializer deserializer)
        {
            base.SetupSwitchBase(config, deserializer);
            // Built from the rule config and the bubble colour model's group-to-colour map, so
            // that model must already be injected when Setup runs.
            _spawningRule = new CannonRule(config.ruleConfig, _bubbleColorModel.groupToColorMap);
        }

        protected override void HandleOnInternal()
        {
            _cannonModel.StackCannonRule(_spawningRule);
        }

        protected override void HandleOffInternal()
        {
            _cannonModel.RemoveCannonRule(_spawningRule);
        }
    }
}
