/*
 * Groups the city context's signals into three sets: signals sent to the UI, button presses coming
 * from the UI, and daily challenge updates. CityContextBootstrap binds one instance in the city
 * injector, so every injected consumer shares the same signal objects.
 */
using System;
using Alsanor.Signals;

namespace fenlevio.city
{
	public class CitySignals : IInjectable
	{
		public readonly ToUI toUI = new ToUI();
		public readonly FromUI fromUI = new FromUI();
		public readonly DailyChallengeSignals dailyChallengeSignals = new DailyChallengeSignals();

		public class ToUI
		{
			public Signal<bool> setWorldHubButtonEnabledSignal = new Signal<bool>();
			public Signal initAdWheelButtonSignal = new Signal();
			public Signal initMissionsButtonSignal = new Signal();
			public Signal updateShopButtonSignal = new Signal();
		}

		public class FromUI
		{
			public ButtonSignal settingsButtonPressedSignal = new ButtonSignal();
			public ButtonSignal worldButtonPressedSignal = new ButtonSignal();
			public ButtonSignal debugButtonPressedSignal = new ButtonSignal();
			public ButtonSignal shopButtonPressedSignal = new ButtonSignal();
			public ButtonSignal adWheelButtonPressedSignal = new ButtonSignal();
		}

		public class DailyChallengeSignals
		{
			/// <summary>
			/// DailyChallengeController dispatches this on each per-second tick while the challenge
			/// is active, with the time left until it refreshes.
			/// </summary>
			public Signal<TimeSpan> tickDailyChallenge = new Signal<TimeSpan>();
			/// <summary>
			/// Carries the UUID of the challenge whose time ran out, and is dispatched once per
			/// UUID.
			/// </summary>
			public Signal<string> timeUpDailyChallenge = new Signal<string>();
		}
	}
}
