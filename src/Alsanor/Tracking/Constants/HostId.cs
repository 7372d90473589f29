/*
 * Tracking host-and-path targets for test, prototype and client-side sending.
 */
namespace Alsanor.Tracking.Constants
{
	public static class HostId
	{
		public const string TEST = "test.tracking.example/w";
		public const string PROTOTYPE = "prot.tracking.example/w";
		public const string CLIENT_SIDE = "sdk.tracking.example/w";
	}
}
