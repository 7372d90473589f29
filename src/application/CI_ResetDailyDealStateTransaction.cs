/*
 * Groups test-only transactions that force daily deal, coffee rush and level state into known
 * positions. Each one leaves the normal Execute empty and does its work in CI_Execute. Because
 * CI_Execute carries the Conditional attribute, calls to it are dropped wherever the
 * SPIRIT_BUBBLES_CI symbol is not defined. Running one of these through Execute changes nothing,
 * so callers must invoke CI_Execute directly with the progress to alter.
 */
namespace fenlevio.application
{
	using System;
	using System.Diagnostics;
	using fenlevio.city;

	public class CI_ResetDailyDealStateTransaction : BaseProgressTransaction
	{
		public CI_ResetDailyDealStateTransaction()
		{
		}

		public override void Execute( UserProgress progress ) { }

		[Conditional( "SPIRIT_BUBBLES_CI" )]
		public void CI_Execute( UserProgress progress ) 
		{
			// Sets all three timestamps to DateTime.MinValue, so each compares earlier than any
			// real time, then clears the purchases and zeroes the city visits.
			var dailyDealProgress = progress.dailyDealProgress;
			dailyDealProgress.lastTimeDailyDealPopupSeen = DateTime.MinValue;
			dailyDealProgress.lastTimeDailyDealSeen = DateTime.MinValue;
			dailyDealProgress.lastTimeOfPurchase = DateTime.MinValue;
			dailyDealProgress.dailyDealPurchases.Clear();
			dailyDealProgress.cityVisits = 0;
		}
	}

	public class CI_SetToCoffeeRushQualificationTransaction : BaseProgressTransaction
	{
		private readonly IDateTimeService _dateTimeService;
		private readonly CoffeeRushConfig _coffeeRushConfig;

		public CI_SetToCoffeeRushQualificationTransaction( IDateTimeService dateTimeService, 
		                                                   CoffeeRushConfig coffeeRushConfig )
		{
			_dateTimeService = dateTimeService;
			_coffeeRushConfig = coffeeRushConfig;
		}

		public override void Execute( UserProgress progress ) { }

		[Conditional( "SPIRIT_BUBBLES_CI" )]
		public void CI_Execute( UserProgress progress )
		{
			var coffeeRushProgress = progress.coffeeRushProgress;

			// Timestamp for when the current qualification will end
			var monotonicNow = _dateTimeService.Now( DateTimeType.Monotonic );
			// Example: with coffeeQualificationDuration 30, the qualification ends 30 minutes
			// after the monotonic now.
			var newQualificationEndTime = monotonicNow.AddMinutes( _coffeeRushConfig.coffeeQualificationDuration );

			// Set coffe rush to qualification state
			coffeeRushProgress.hasClaimedQualificationReward = false;
			coffeeRushProgress.timeOfCoffeeRushQualificationEnd = newQualificationEndTime;

			// Increment the coffee rush id to invalidate the current coffee rush progress
			coffeeRushProgress.coffeeRushId++;

			// At start of the qualification set the timeOfCoffeeRushEnd to 
			// coffeeRushConfig.coffeeRushCooldown in the past so that 
			// there is no cooldown when the player has claimed the qualification
			// and tries to collect the energy
			coffeeRushProgress.hasCoffeeRush = false;
			coffeeRushProgress.timeOfCoffeeRushEnd = monotonicNow.AddMinutes( -1 * _coffeeRushConfig.coffeeRushCooldown );
			// The beaten level count, its last seen count and the at risk flag are also reset
			// here, unlike in CreateNewCoffeeRushQualificationTransaction.
			coffeeRushProgress.coffeeRushBeatenLevels = 0;
			coffeeRushProgress.lastSeenCoffeeRushBeatenLevelsProgress = 0;
			coffeeRushProgress.isCoffeeRushAtRisk = false;
		}
	}

	public class CI_SetToCoffeeRushTransaction : BaseProgressTransaction
	{
		private readonly IDateTimeService _dateTimeService;
		private readonly CoffeeRushConfig _coffeeRushConfig;

		public CI_SetToCoffeeRushTransaction( IDateTimeService dateTimeService, 
		                                      CoffeeRushConfig coffeeRushConfig )
		{
			_dateTimeService = dateTimeService;
			_coffeeRushConfig = coffeeRushConfig;
		}

		public override void Execute( UserProgress progress ) { }

		[Conditional( "SPIRIT_BUBBLES_CI" )]
		public void CI_Execute( UserProgress progress )
		{
			var coffeeRushProgress = progress.coffeeRushProgress;

			// Timestamp for when the current coffee rush will end
			var monotonicNow = _dateTimeService.Now( DateTimeType.Monotonic );
			// Example: with coffeeDuration 45, the rush ends 45 minutes after the monotonic now.
			var newCoffeeRushEndTime = monotonicNow.AddMinutes( _coffeeRushConfig.coffeeDuration );

			// Set coffe rush to coffee state
			coffeeRushProgress.hasClaimedQualificationReward = true;
			coffeeRushProgress.timeOfCoffeeRushEnd = newCoffeeRushEndTime;
			coffeeRushProgress.coffeeRushBeatenLevels = 0;
			coffeeRushProgress.lastSeenCoffeeRushBeatenLevelsProgress = 0;
			coffeeRushProgress.hasCoffeeRush = true;
			// CreateNewCoffeeRushTransaction sets the qualification end to now; this places it one
			// hour ahead of now instead.
			coffeeRushProgress.timeOfCoffeeRushQualificationEnd = monotonicNow.AddHours( 1 );
			coffeeRushProgress.isCoffeeRushAtRisk = false;
		}
	}

	public class CI_UnlockTierPathTransaction : BaseProgressTransaction
	{
		private readonly TierPath _tierPath;

		public CI_UnlockTierPathTransaction( TierPath path )
		{
			_tierPath = path;
		}

		public override void Execute( UserProgress progress ) { }

		[Conditional( "SPIRIT_BUBBLES_CI" )]
		public void CI_Execute( UserProgress progress )
		{
			var worldProgress = progress.worldProgress;
			// Overwrites citiesUnlocked with the path's City value, even if the stored value was
			// higher.
			worldProgress.citiesUnlocked = _tierPath.City;

			var city = _tierPath.City;
			var tier = _tierPath.tier;

			var cityProgress = progress.GetCityProgress( city );

			// Walks every level from 1 up to and including the path's Level on the same branch. A
			// Level below 1 runs no iteration.
			for ( int level = 1; level <= _tierPath.Level; ++level ) // Levels start at 1
			{
				var path = new NodePath( city, _tierPath.Branch, level );
				ILevelProgressReadonly levelProgress = cityProgress.GetLevelProgress( path );
				
				// Levels with no stored progress start from an empty LevelProgress, so Merge
				// always receives two instances.
				if ( levelProgress == null )
				{
					levelProgress = new LevelProgress();
				}
				
				var targetLevelProgress = new LevelProgress( tier, 1 );

				// The merged result is written back through UserProgress, not through the
				// read-only view returned above.
				var mergedProgress = LevelProgress.Merge( levelProgress, targetLevelProgress );

				progress.SetLevelProgress( path, mergedProgress );
			}
		}
	}
}
