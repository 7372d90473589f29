using System;
using System.Collections.Generic;

namespace fenlevio.city.config
{
    /// <summary>
    /// Which resource drops from which color group, and how much per dropped bubble. On a tier's
    /// override it applies only when isEnabled is set.
    /// </summary>
    [Serializable]
    public class ResourceRewards
    {
        public bool isEnabled;
        public List<ResourceColorGroupMapping> mappings = new List<ResourceColorGroupMapping>();
    }
}
