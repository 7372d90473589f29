/*
 * Error analytics limits and meta-data keys; the overflow key begins with MetaPrefix, and the two
 * sizes are plain integer caps.
 */
namespace Alsanor.Services.ErrorAnalytics
{
	public static class Constants
	{
		public const string MetaPrefix = "__SDK_EA_";

		public const string MetaKeyOverflowError = "__SDK_EA_overflow_error";
		public const int MaxMetaDataSize = 1500;

		public const int MaxParseableExceptionLogSize = 200;

		public const string UserMetaDataObjectsKey = "SerializedObjects";
	}
}
