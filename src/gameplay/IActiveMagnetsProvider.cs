/*
 * Exposes the current list of active iron magnets; IIronBubbleEngine receives one through
 * SetActiveMagnetsProvider.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay
{
    public interface IActiveMagnetsProvider
    {
        List<IronMagnetBehaviour> ActiveMagnets { get; }
    }
}
