/*
 * Injectable container that exposes a mutable list of switching hinge data.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class SwitchingHingeModel : IInjectable
    {
        public List<SwitchingHingeData> switchingHinges = new List<SwitchingHingeData>();
    }
}
