using System;

namespace fenlevio.city.config
{
    /// <summary>
    /// Where a building finds one of its builders: the level tier that hands it out.
    /// </summary>
    [Serializable]
    public class BuilderLocation
    {
        public TierPath tierPath;
    }
}
