/*
 * Shows the out-of-lives crosslink interstitial when five conditions hold: the cooldown has
 * passed, cross-linking is allowed, the device is online, the native crosslinks flag is on, and a
 * loaded crosslink exists. When it shows one, it first marks the crosslink consumed, requests a
 * replacement and restarts the cooldown, then yields on the interstitial command.
 */
using System;
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class ShowNativeCrosslinkOutOfLivesInterstitialCommand : BaseCommand
    {
        [Inject]
        protected INativeCrosslinkService _nativeCrosslinkService;
        [Inject]
        protected ICoroutineRunner _coroutineRunner;
        [Inject]
        protected FeatureFlags _featureFlags;
        [Inject]
        protected ConfigService _configService;
        [Inject]
        protected IReachabilityService _reachabilityService;
        [Inject]
        protected IDateTimeService _dateTimeService;

        public Coroutine ExecuteAsync()
        {
            return _coroutineRunner.StartRoutine(Run());
        }

        public IEnumerator Run()
        {
            var isCrosslinkingAllowed = _commandFactory
                .Get<IsAlsanorNetworkCrosslinkingAllowedCommand>()
                .Execute();
            var isOnline = _reachabilityService.IsOnline;

            if (IsAfterCooldown())
            {
                if (isCrosslinkingAllowed)
                {
                    if (isOnline && _featureFlags.nativeCrosslinks)
                    {
                        var nativeCrosslink = _nativeCrosslinkService
                            .GetCurrentNativeCrosslink(NativeCrosslinkType.OutOfLives);

                        if (nativeCrosslink != null)
                        {
                            nativeCrosslink.MarkConsumed();
                            // MarkConsumed must come before this call, because Refresh returns
                            // early while the current crosslink is unconsumed. The replacement
                            // loads in the background while this one is shown.
                            _nativeCrosslinkService.RefreshNativeCrosslink(NativeCrosslinkType.OutOfLives);

                            // The cooldown starts before the interstitial opens, so it runs from
                            // when the crosslink is shown, not from when the modal closes.
                            MarkTimeForCooldown();
                            yield return _commandFactory.Get<ShowNativeCrosslinkInterstitialCommand>()
                            .ExecuteAsync(nativeCrosslink);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Strict comparison in UTC against a time stored in SessionHistory. Example: with a
        /// 30-minute cooldown set at 12:00, the next show is allowed only after 12:30.
        /// </summary>
        private bool IsAfterCooldown()
        {
            DateTime now = _dateTimeService.Now(DateTimeType.Utc);
            return SessionHistory.Instance.nextShowAlsanorNetInterstitialTime < now;
        }

        private void MarkTimeForCooldown()
        {
            DateTime now = _dateTimeService.Now(DateTimeType.Utc);
            int cooldownMinutes = _configService.GetConfig<GeneralConfig>().alsanorNetworkInterstitialCooldownMinutes;
            SessionHistory.Instance.nextShowAlsanorNetInterstitialTime = now + TimeSpan.FromMinutes(cooldownMinutes);
        }
    }
}
