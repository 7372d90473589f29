using fenlevio.foundation;

namespace fenlevio.application
{
	/// <summary>
	/// Shows a sister-game interstitial when cross-linking is allowed and one is loaded;
	/// otherwise asks for one, so the next attempt may show it.
	/// </summary>
	public class ShowAlsanorNetInterstitialCommand : AlsanorNetworkBaseCommand
	{
		public void Execute()
		{
			if (_alsanorNetworkXLinkService == null || !IsAlsanorNetCrossLinkingAllowed())
			{
				return;
			}
			if (_alsanorNetworkXLinkService.IsXLinkInterstitialReady())
			{
				_alsanorNetworkXLinkService.ShowXLinkInterstitial();
			}
			else
			{
				_alsanorNetworkXLinkService.RequestXLinkInterstitial();
			}
		}
	}
}
