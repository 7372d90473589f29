using System;

namespace fenlevio.city.config
{
    /// <summary>
    /// Common part of every building node in the city config: where the node sits.
    /// </summary>
    [Serializable]
    public class BaseCityNodeConfig
    {
        public NodePath path;

        public NodePath GetPath()
        {
            return path;
        }
    }
}
