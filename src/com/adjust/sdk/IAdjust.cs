using System;

namespace com.adjust.sdk
{
	/// <summary>
	/// Gathers the Adjust SDK calls in one contract; getIdfa serves Apple only, setReferrer Android
	/// only.
	/// </summary>
	public interface IAdjust
	{
		bool isEnabled();
		string getAdid ();
		AdjustAttribution getAttribution();

		// control methods
		void onPause();
		void onResume();
		void sendFirstPackages();
		void setEnabled(bool enabled);
		void setOfflineMode(bool enabled);
		void setDeviceToken(string deviceToken);

		// general API
		void start(AdjustConfig adjustConfig);
		void trackEvent(AdjustEvent adjustEvent);

		// apple API
		string getIdfa();

		// android API
		void setReferrer(string referrer);

		// Google Play Services Advertising Identifier API
		void getGoogleAdId (Action<String> onDeviceIdsRead);
	}
}
