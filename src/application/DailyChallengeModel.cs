/*
 * Stores one daily challenge as serializable state: its objective, city, remaining nodes, reward,
 * timing, claim flag and the objectives used before. IsActive combines the validity flag, the
 * collected flag and the deadline check in TimeUp to decide whether the challenge can still be
 * played.
 */
using System;
using System.Collections.Generic;
using fenlevio.city;

namespace fenlevio.application
{
	[Serializable]
	public class DailyChallengeModel : IDailyChallengeInventoryReadonly
	{
		public DateTime refreshTime;
		public DateTime creationTime;
		public int objective;
		public bool collected;
		public int city;
		public List<NodePath> remainingNodes = new List<NodePath>();
		public string uuid = String.Empty;
		public Reward reward = new Reward();
		public bool valid;
		public List<int> pastObjectives = new List<int>();

		public bool TimeUp(DateTime now)
		{
			// The comparison is strict, so at exactly refreshTime the challenge has not yet timed
			// out.
			return now > refreshTime;
		}

		public bool IsActive(DateTime now)
		{
			return valid && !collected && !TimeUp(now);
		}

		public int GetCity()
		{
			return city;
		}

		public List<NodePath> GetRemainingNodes()
		{
			// Returns the stored list itself, so any change a caller makes alters this model.
			return remainingNodes;
		}

		public string GetUUID()
		{
			return uuid;
		}

		public int GetObjective()
		{
			return objective;
		}

		public Reward GetReward()
		{
			return reward;
		}

		public DateTime GetRefreshTime()
		{
			return refreshTime;
		}

		public bool IsValid()
		{
			return valid;
		}

		public List<int> GetPastObjectives()
		{
			return pastObjectives;
		}

		public DateTime GetCreationTime()
		{
			return creationTime;
		}

		public bool GetCollected()
		{
			return collected;
		}
	}
}
