/*
 * A logic switch carrying a full cannon spawning rule, serialized after the switch references.
 */
using System;
using System.IO;

namespace fenlevio.gameplay.config
{
    [Serializable]
    public class CannonRuleOverwriteSwitchConfig : BaseLogicSwitchConfig
    {
        public CannonSpawningRuleConfig ruleConfig;

        public CannonRuleOverwriteSwitchConfig()
        {
        }

        public override void SerializeBytes(BinaryWriter writer)
        {
            base.SerializeBytes(writer);
            // ruleConfig must be set before writing; reading always builds a fresh instance, so it
            // is set afterwards.
            ruleConfig.SerializeBytes(writer);
        }

        public override void DeserializeBytes(BinaryReader reader)
        {
            base.DeserializeBytes(reader);
            ruleConfig = new CannonSpawningRuleConfig();
            ruleConfig.DeserializeBytes(reader);
        }
    }
}
