/*
 * A logic switch type adding no data beyond the inherited on and off references.
 */
using System;

namespace fenlevio.gameplay.config
{
    [Serializable]
    public class BlockInputSwitchConfig : BaseLogicSwitchConfig
    {
    }
}
