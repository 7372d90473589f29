/*
 * Injectable list of active mini cannons; ShootMiniCannonCommand removes one when it fires.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay
{
    public class MiniCannonModel : IInjectable
    {
        public List<MiniCannonData> activeMiniCannons = new List<MiniCannonData>();
    }
}
