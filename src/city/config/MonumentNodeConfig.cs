using System;
using System.Collections.Generic;

namespace fenlevio.city.config
{
    /// <summary>
    /// A monument blocks the main branch until built with rebuildPrice. name is its loca key, and
    /// the trivia key is name + "_trivia".
    /// </summary>
    [Serializable]
    public class MonumentNodeConfig : BaseCityNodeConfig, ITriviaNodeConfig
    {
        public string name;
        public List<Resource> rebuildPrice = new List<Resource>();

        public ResourceCollection GetBuildPrice()
        {
            return new ResourceCollection(rebuildPrice);
        }

        public string GetTriviaKey()
        {
            return name + "_trivia";
        }
    }
}
