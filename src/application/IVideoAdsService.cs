/*
 * Video ads service. It is initialised with a device blacklist and the user settings service, and
 * it can refresh with an optional reward notification that defaults to false. It shows ads and
 * reports VideoAdsService.State through both a query and a signal.
 */
using fenlevio.application;
using System.Collections.Generic;
using Alsanor.Signals;

namespace fenlevio.application
{
	public interface IVideoAdsService : IInjectable
    {
		void Init(List<string> deviceBlacklist, IUserSettingsService userSettingsService);
        void Refresh(bool shouldNotifyUserOnReward = false);
		void ShowAd();
	    VideoAdsService.State GetState();
        Signal<VideoAdsService.State> VideoAdsStatusUpdatedSignal { get; }
    }
}
