using UnityEngine;

namespace fenlevio.application
{
    /// <summary>
    /// Both properties are set independently, so IsOnline and Network can disagree here.
    /// </summary>
    public class MockReachabilityService : IReachabilityService, IInjectable
    {
        public bool IsOnline { get; set; }
        public NetworkType Network { get; set; }
    }
}
