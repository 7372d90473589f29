using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	/// <summary>
	/// What happened in this run of the app; kept in memory only, so a restart clears it.
	/// </summary>
	public class SessionHistory
	{
		private static SessionHistory _instance;

		public static SessionHistory Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new SessionHistory();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Names of the modal dialogs shown in this session.
		/// </summary>
		public HashSet<string> dialoguesShown = new HashSet<string>();

		/// <summary>
		/// The crosslink interstitial may show again only after this (UTC) time.
		/// </summary>
		public DateTime nextShowAlsanorNetInterstitialTime = DateTime.MinValue;

		/// <summary>
		/// The highest level unlocked when the session started, as a formatted tier path id.
		/// </summary>
		public string maxLevelOnSessionStart;
	}
}
