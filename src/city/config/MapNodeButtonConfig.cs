using System;

namespace fenlevio.city.config
{
    /// <summary>
    /// Layout entry of one node button: the branch and level it shows.
    /// </summary>
    [Serializable]
    public class MapNodeButtonConfig
    {
        public int branchIndex;
        public int Index;
    }
}
