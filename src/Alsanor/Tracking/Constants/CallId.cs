/*
 * String identifiers for tracking calls, grouped as foundational calls (install, session start and
 * end), round start and end, events and funnel steps, currency transactions, attribution and SDK
 * usage.
 */
namespace Alsanor.Tracking.Constants
{
	public static class CallId
	{
		//FOUNDATIONAL CALLS
		public const string APP_INSTALL = "apa";
		public const string SESSION_START = "pgr";
		public const string SESSION_END = "send";

		//START OF GAME EVENTS
		public const string ROUND_START = "sor";
		public const string ROUND_END = "eor";

		public const string EVENT = "event";
		public const string FUNNEL_STEP = "funnel";

		public const string HARD_CURRENCY_TRANSACTION = "hact";
		public const string DERIVED_ATTRIBUTION = "macd";

		public const string SDK_USAGE = "sdkuse";
	}
}
