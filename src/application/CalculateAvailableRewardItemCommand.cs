/*
 * Filters reward configs down to the rewards the player can currently receive, reading unlock and
 * collection progress from the injected user data model. Both Execute overloads feed
 * GetAvailableReward, which checks one reward kind per branch and, when the reward is not
 * available, recurses into its alternative chain. The list overload passes allowEmptyResult only
 * at the top level, so it can drop entries, while the single overload falls back to the original
 * reward. Unrolled collectables are resolved through a lazily fetched rarity roll command before
 * being checked again.
 */
using System.Collections.Generic;
using fenlevio.gameplay;

namespace fenlevio.application
{
	/// <summary>
	/// Goes through a rewarditemconfig list and handles the alternative rewards and unrolled items
	/// The user data is not altered by this command
	/// </summary>
	public class CalculateAvailableRewardItemCommand : foundation.BaseCommand
	{
		[Inject]
		protected UserDataModel _userDataModel;

		private RollCollectibleRarityCommand _rollCollectibleRarityCommand;
		public CalculateAvailableRewardItemCommand()
		{
		}

		/// <summary>
		/// Fetched from the command factory on first use and then reused for every later roll on
		/// this instance.
		/// </summary>
		protected RollCollectibleRarityCommand RollCollectibleRarityCommand
		{
			get
			{
				if (_rollCollectibleRarityCommand == null)
				{
					_rollCollectibleRarityCommand = _commandFactory.Get<RollCollectibleRarityCommand>();
				}
				return _rollCollectibleRarityCommand;
			}
		}
		/// <summary>
		/// Keeps input order; entries that resolve to null are left out, so the result can be
		/// shorter than the input.
		/// </summary>
		public List<RewardItemConfig> Execute(List<RewardItemConfig> rewards)
		{
			List<RewardItemConfig> availableRewards = new List<RewardItemConfig> ();

			for (int i = 0; i < rewards.Count; i++) 
			{
				RewardItemConfig reward = rewards[i];
				reward = GetAvailableReward (reward, true);
				if (reward != null) 
				{
					availableRewards.Add (reward);
				}
			}
			return availableRewards;
		}

		/// <summary>
		/// Runs without allowEmptyResult, so an unavailable reward with no usable alternative comes
		/// back as itself rather than null.
		/// </summary>
		public RewardItemConfig Execute(RewardItemConfig reward)
		{
			return GetAvailableReward(reward);
		}

		/// <summary>
		/// Recursive calls into alternatives use the default false, so allowEmptyResult only
		/// affects the outermost reward; for example, an unrolled collectable with no alternative
		/// while not collecting gives null from the list overload but the reward itself from the
		/// single overload.
		/// </summary>
		private RewardItemConfig GetAvailableReward(RewardItemConfig reward, bool allowEmptyResult = false)
		{	
			if (reward == null) 
			{
				return null;
			}

			if (reward.IsUnrolledCollectable) 
			{
				if(_userDataModel.GetProgress ().GetCollectionsProgress ().IsCollectingCollectables()) 
				{
					// The rolled reward goes through the same checks again, so whatever the roll
					// returns is filtered like any other reward.
					return GetAvailableReward (RollCollectibleRarityCommand.Execute(reward));
				}
				else if( reward.alternative != null)
				{
					return GetAvailableReward(reward.alternative);
				}

				return allowEmptyResult ? null : reward;
			}
			else if (reward.IsResource) 
			{
				IResourceCollectionReadonly gatheredResources = _userDataModel.GetProgress ().GetCurrentCityProgress ().GetGatheredResources ();
				if (!gatheredResources.HasResourceOfType (reward.GetResourceType ())) 
				{
					// If there is no alternative, GetAvailableReward(null) returns null and the
					// original reward is kept.
					return GetAvailableReward (reward.alternative) ?? reward;
				}
			}
			else if (reward.IsBoost) 
			{
				bool boostUnlocked = IsBoostUnlocked (reward.GetBoostType ());
				if (!boostUnlocked) 
				{
					return GetAvailableReward (reward.alternative) ?? reward;
				}
			}
			else if(reward.IsHat)
			{
				// Unlike the other branches, the alternative is used when the hat is already
				// unlocked, not when something is locked.
				bool isHatUnlocked = _userDataModel.GetProgress().GetCustomizationProgress().IsHatUnlocked(reward.itemId);
				if(isHatUnlocked)
				{
					return GetAvailableReward(reward.alternative) ?? reward;
				}
			}
			else if (reward.IsTimedReward) 
			{
				TimedRewardType timedRewardType = reward.GetTimedRewardType ();

				if (TimedRewardTypeHelper.IsBoosterTimedReward (timedRewardType)) 
				{					
					BoostType boostType = TimedRewardTypeHelper.GetBoostTypeFromRewardType (timedRewardType);
					bool boostUnlocked = IsBoostUnlocked (boostType);
					if (!boostUnlocked) {
						return GetAvailableReward (reward.alternative) ?? reward;
					}
				} 
				else if (timedRewardType == TimedRewardType.DoubleResources && !_userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.RESOURCES)) 
				{
					return GetAvailableReward (reward.alternative) ?? reward;
				}
			}
			else if (reward.GetRewardType () == RewardItemType.AdWheelSpin) 
			{
				if (!_userDataModel.GetProgress ().IsFeatureUnlocked (UnlockableFeatures.AD_WHEEL)) 
				{
					return GetAvailableReward (reward.alternative) ?? reward;
				}
			}
			else if (reward.GetRewardType () == RewardItemType.CoinWheelSpin) 
			{
				if (!_userDataModel.GetProgress ().IsFeatureUnlocked (UnlockableFeatures.COIN_WHEEL)) 
				{
					return GetAvailableReward (reward.alternative) ?? reward;
				}
			}
			else if( reward.IsCollectable && !_userDataModel.GetProgress().GetCollectionsProgress().IsCollectingCollectables())
			{
				// This branch alone can return null through allowEmptyResult, and only when no
				// alternative resolves.
				return GetAvailableReward(reward.alternative) ?? ( allowEmptyResult ? null : reward);
			}

			// Rewards that pass their check, or match no branch, come back unchanged.
			return reward;
		}

		private bool IsBoostUnlocked(BoostType boostType)
		{
			string unlockFeature = UnlockableFeatures.GetFeatureForBoost (boostType);
			bool boostUnlocked = _userDataModel.GetProgress().IsFeatureUnlocked(unlockFeature);
			return boostUnlocked;
		}
	}
}
