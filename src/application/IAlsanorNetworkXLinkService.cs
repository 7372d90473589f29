using UnityEngine;

namespace fenlevio.application
{
	/// <summary>
	/// Cross-promotion ads in two forms, an interstitial and a fly-in banner, each with a load
	/// call, a readiness check and a show call. Init is called once; after that, interstitialState
	/// reports the interstitial's progress.
	/// </summary>
	public interface IAlsanorNetworkXLinkService : IInjectable
	{
        /// <summary>
        /// Init this instance.
        /// Only needs to be called once, after that the state can be monitored through the corresponding state property.
        /// </summary>
        void Init();
		/// <summary>
		/// Requests the X link interstitial.
		/// </summary>
		void RequestXLinkInterstitial();
		/// <summary>
		/// Shows the X link interstitial.
		/// </summary>
		void ShowXLinkInterstitial();
		/// <summary>
		/// Gets the state of the X link interstitial.
		/// </summary>
		/// <value>The state of the X link interstitial.</value>
		AlsanorNetworkXLinkService.InterstitialState interstitialState { get; }
		/// <summary>
		/// Determines whether Xlink interstitial ready.
		/// </summary>
		/// <returns><c>true</c> if Xlink interstitial ready; otherwise, <c>false</c>.</returns>
		bool IsXLinkInterstitialReady();
		/// <summary>
		/// Loads the fly in banner.
		/// </summary>
		void LoadFlyInBanner ();
		/// <summary>
		/// Determines whether this instance has fly in banner ready.
		/// </summary>
		/// <returns><c>true</c> if this instance has fly in banner ready; otherwise, <c>false</c>.</returns>
		bool HasFlyInBannerReady ();
		/// <summary>
		/// Shows the fly in banner.
		/// </summary>
		void ShowFlyInBanner ();
		/// <summary>
		/// Hides the fly in banner.
		/// </summary>
		void HideFlyInBanner ();
	}
}
