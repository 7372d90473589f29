using System;

namespace fenlevio.city.config
{
    /// <summary>
    /// Where a side branch leaves the map: level 1 of branch hangs off root.
    /// </summary>
    [Serializable]
    public class CityBranchRootConfig
    {
        public int branch;
        public NodePath root;
        public string branchName;
    }
}
