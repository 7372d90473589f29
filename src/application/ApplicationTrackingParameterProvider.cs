/*
 * Fills a tracking data dictionary with a snapshot of player state: inventory and boost counts,
 * world and city progress, active timed events, language, screen orientation and the
 * batch-tracking flag, then lets the social identity service add its own keys. The class
 * implements both tracking parameter-provider interfaces and wraps itself in a ParameterProvider
 * created in the constructor. The injected services are read inside AddParametersTo, so injection
 * has to finish before it is called.
 */
using System;
using System.Collections.Generic;
using FyberPlugin;
using Alsanor.Services.Tracking.Parameters;
using Alsanor.Services.TrackingV2.Parameters;
using UnityEngine;
using fenlevio;
using fenlevio.application;
using fenlevio.city;
using fenlevio.gameplay;

namespace fenlevio.application
{
	public class ApplicationTrackingParameterProvider : Alsanor.Services.Tracking.Parameters.IParameterProvider, Alsanor.Services.TrackingV2.Parameters.IParameterProvider, IInjectable
	{
		[Inject]
		protected UserDataModel _userDataModel;

		[Inject]
		protected ConfigService _configService;

		[Inject]
		protected IDateTimeService _dateTimeService;

		[Inject]
		protected ITimedEventsService _timedEventsService;

		[Inject]
		protected ISocialIdentityService _socialIdentityService;

		[Inject]
		protected ITrackingService _trackingService;

		private readonly ParameterProvider _parameterProvider;

		public ApplicationTrackingParameterProvider()
		{
			// The same instance is passed for both arguments because it implements both provider
			// interfaces.
			_parameterProvider = new ParameterProvider(this, this);
		}

		public ParameterProvider GetParameterProvider()
		{
			return _parameterProvider;
		}

		public void AddParametersTo (Dictionary<string, object> data) {
			// These values start at -1 so that every inventory key is still written when the
			// inventory is null; maxLives also stays -1 when the config is not set up yet.
			int coins = -1;
			int lives = -1;
			int maxLives = -1;
			int unlimitedLives = -1;
			int amauntOfBoostRemoveHinge = -1;
			int amauntOfBoostFireball = -1;
			int amauntOfBoostBombRush = -1;

			IUserInventoryReadonly inventory = this._userDataModel.GetInventory();
			if (inventory != null) {
				coins = inventory.GetCoins ();
				ILivesModelReadonly livesModel = inventory.GetLivesModel();
				lives = livesModel.GetLives();
				// Writes 1 while the unlimited-lives end time is later than the monotonic now, and
				// 0 otherwise, for example once that end time has passed.
				unlimitedLives = (livesModel.GetUnlimitedLivesEndTime() > this._dateTimeService.Now(DateTimeType.Monotonic)) ? 1 : 0;
				if (this._configService.IsSetup())
				{
					LivesConfig config = this._configService.GetConfig<LivesConfig>();
					maxLives = config.GetLivesMax(livesModel);
				}
				amauntOfBoostRemoveHinge = inventory.GetBoostAmount(BoostType.RemoveHinge);
				amauntOfBoostFireball = inventory.GetBoostAmount(BoostType.Fireball);
				amauntOfBoostBombRush = inventory.GetBoostAmount(BoostType.BombRush);
			}

			// The inventory keys are written outside the null check, so they always exist, holding
			// either real values or -1.
			data ["hac"] = coins;
			data ["lives"] = lives;
			data ["ulives"] = unlimitedLives;
			data ["max_lvs"] = maxLives;
			// The boost keys come from TrackingConstants.HardCurrency.Types.ForBoost instead of
			// literal strings.
			data [TrackingConstants.HardCurrency.Types.ForBoost(BoostType.RemoveHinge)] = amauntOfBoostRemoveHinge;
			data [TrackingConstants.HardCurrency.Types.ForBoost(BoostType.Fireball)] = amauntOfBoostFireball;
			data [TrackingConstants.HardCurrency.Types.ForBoost(BoostType.BombRush)] = amauntOfBoostBombRush;
			// lvl_id comes from LocalHistory and does not depend on the inventory or progress
			// checks.
			data ["lvl_id"] = LocalHistory.Instance.lastPlayedLevelId;

			IUserProgressReadonly progress = this._userDataModel.GetProgress();
			// Unlike the inventory keys, no progress or resource key is written when progress is
			// null.
			if (progress != null) {
				TierPath maxTierPath = progress.GetMaxTierPath();
				data ["c_c"] = progress.GetWorldProgress().GetCurrentCity();
				data ["max_c"] = progress.GetWorldProgress().GetCitiesUnlocked();
				data ["max_id"] = maxTierPath.ToFormattedId();
				data ["max_l"] = maxTierPath.nodePath.ToCityAndLevel ();

				ICityProgressReadonly cityProgresss = progress.GetCurrentCityProgress();
				IResourceCollectionReadonly resourceCollection = cityProgresss.GetResources();
				int amountResourcesTypeCommon = resourceCollection.GetAmountOfType(Resource.Type.Common);
				int amountResourcesTypeRare = resourceCollection.GetAmountOfType(Resource.Type.Rare);
				int amountResourcesTypeEpic = resourceCollection.GetAmountOfType(Resource.Type.Epic);
				data ["r1"] = amountResourcesTypeCommon;
				data ["r2"] = amountResourcesTypeRare;
				data ["r3"] = amountResourcesTypeEpic;
			}

			// Events are checked against server time, not the monotonic clock used for lives. The
			// same now is passed to all three tracks so their remaining times line up.
			DateTime now = this._dateTimeService.Now(DateTimeType.Server);
			TimedEvent activeTimedEvent = this._timedEventsService.GetActiveEvent(TimedEventConstants.ParallelTimedEventsTrack.Gameplay, now);
			// Each event's id and time-left keys are added only when that track has an active
			// event.
			if (activeTimedEvent != null) {
				data ["te_id"] = activeTimedEvent.GetHumanReadableTrackingId ();
				int tzLeft = activeTimedEvent.TimeLeftInSeconds(now);
				data ["te_time_l"] = tzLeft;
			}

			TimedEvent activeOfferTimedEvent = this._timedEventsService.GetActiveEvent (TimedEventConstants.ParallelTimedEventsTrack.Offer, now);
			if (activeOfferTimedEvent != null) {
				data ["te_off_id"] = activeOfferTimedEvent.GetHumanReadableTrackingId ();
				int tzLeft = activeOfferTimedEvent.TimeLeftInSeconds (now);
				data ["te_off_time_l"] = tzLeft;
			}

			TimedEvent activeSmallTimedEvent = this._timedEventsService.GetActiveEvent (TimedEventConstants.ParallelTimedEventsTrack.Small, now);
			if (activeSmallTimedEvent != null) {
				data ["te_s_id"] = activeSmallTimedEvent.GetHumanReadableTrackingId ();
				int tzLeft = activeSmallTimedEvent.TimeLeftInSeconds(now);
				data ["te_s_time_l"] = tzLeft;
			}

			data ["game_lng"] = LocalizationService.GetCurrentLanguage().ToString ();

			// Only LandscapeLeft and LandscapeRight count as landscape. Any other orientation
			// value is reported as portrait.
			switch (Screen.orientation) {
				case ScreenOrientation.LandscapeLeft:
				case ScreenOrientation.LandscapeRight:
					data ["scr_or"] = "landscape";
					break;
				default:
					data ["scr_or"] = "portrait";
					break;
			}
			data ["is_batch_tracking"] = this._trackingService.IsV2Enabled() ? 1 : 0;
			// This runs last, so any key it writes with the same name replaces the value set
			// above.
			this._socialIdentityService.AddTrackingParametersTo(data);
		}


	}
}
