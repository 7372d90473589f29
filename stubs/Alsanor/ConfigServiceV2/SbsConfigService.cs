// Stand-in for the maker's remote config service data types (Alsanor.Services.ConfigServiceV2): no remote config exists,
// so a fetch can only answer that nothing newer than the bundled config is there.
using System.Collections.Generic;

namespace Alsanor.Services.ConfigServiceV2
{
    /// <summary>
    /// A config as stored on the device.
    /// </summary>
    public class PersistedConfigData
    {
    }

    public class SbsConfigService
    {
        /// <summary>
        /// Outcome of a fetch; without a server it is NotModified (the bundled config stays).
        /// </summary>
        public enum Result
        {
            Failed,
            NotModified,
            Updated
        }
    }

    /// <summary>
    /// The A/B tests the server assigns; none without a server.
    /// </summary>
    public class AbTestConfig
    {
        public class Group
        {
            public string key;
            public string name;
        }

        public class AbTest
        {
            public string name;
            public int position;
            public List<Group> groups = new List<Group>();
        }
    }
}
