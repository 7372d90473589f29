/*
 * Holds per-claim counters for each reward kind and copies them into an analytics event payload
 * under short keys.
 */
using UnityEngine;
using fenlevio.foundation;
using System.Collections.Generic;
using fenlevio.gameplay;

namespace fenlevio.application
{
	public class ClaimRewardItemTrackingData
	{
		public int resource1;
		public int resource2;
		public int resource3;
		public int boost_hinge;
		public int boost_fireball;
		public int boost_bomb;
		public int coins;
		public int lives;
		public int unlimited_lives;
		public int customization_items;

		public ClaimRewardItemTrackingData()
		{
			
		}
		/// <summary>
		/// Uses the indexer, so existing entries with these keys are overwritten instead of
		/// throwing; all ten counters are written even when zero.
		/// </summary>
		public void ApplyToTrackingData(Dictionary<string, object> data)
		{
			data["nr1"] = resource1;
			data["nr2"] = resource2;
			data["nr3"] = resource3;
			data["nb1"] = boost_hinge;
			data["nb2"] = boost_fireball;
			data["nb3"] = boost_bomb;
			data["nc"] = coins;
			data["nlive"] = lives;
			data["n_ulive"] = unlimited_lives;
			data["n_cust"] = customization_items;
		}
	}
}
