/*
 * Drains the command bucket. Execute walks a copy of the command list, skips null and already
 * consumed entries, and hands each remaining one to Consume, which takes a consume command for its
 * type from the command factory. A consumer that throws is caught and its command is stamped as
 * failed with the exception message, so one bad command does not stop the rest. The bucket is
 * saved through the local service only when at least one command was handled.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.application
{
	/// <summary>
	/// Runs every pending command of the command bucket through the consume command of its
	/// type, then saves the bucket with the results. Commands of unknown type are marked failed,
	/// so they do not come back on every sync.
	/// </summary>
	public class ConsumeCommandBucketCommand : BaseCommand
	{
		[Inject]
		protected CommandBucketModel _commandBucketModel;

		[Inject]
		protected LocalCommandBucketService _localCommandBucketService;

		public void Execute()
		{
			// A bucket with nothing loaded is left alone and is not saved.
			if (_commandBucketModel.commands == null || _commandBucketModel.commands.commands == null)
			{
				return;
			}
			bool consumedAny = false;
			// Looping over a copy means consumers that add to or remove from the bucket's list
			// cannot break the enumeration.
			foreach (SbsCommandData command in new List<SbsCommandData>(_commandBucketModel.commands.commands))
			{
				if (command == null || command.WasConsumed())
				{
					continue;
				}
				SBDebug.AddBreadcrumb("Consuming SBS command " + command.name + " " + command.id);
				try
				{
					Consume(command);
				}
				catch (System.Exception e)
				{
					SBDebug.LogError(e, "Error consuming SBS command " + command.name);
					// This stamp matches the one in Consume's default branch: Unix time cast to
					// int, the exception message as result, and success false.
					command.completed_at = (int)DateTimeHelper.DateTimeToUnixTimeStamp(System.DateTime.UtcNow);
					command.result = e.Message;
					command.success = false;
				}
				// This is set for failures too, because a failed command has also changed and must
				// be saved.
				consumedAny = true;
			}
			if (consumedAny)
			{
				// A single save after the loop covers every command handled in this run.
				_localCommandBucketService.SaveCommands();
			}
		}

		private void Consume(SbsCommandData command)
		{
			// A new SBS command type needs its own case here; without one it falls to the default
			// branch.
			switch (command.GetCommandType())
			{
				case SbsCommandType.AddMessage:
					_commandFactory.Get<ConsumeAddMessageSbsCommand>().Execute(command);
					break;
				case SbsCommandType.AddCoins:
					_commandFactory.Get<ConsumeAddCoinsSbsCommand>().Execute(command);
					break;
				case SbsCommandType.SetLives:
					_commandFactory.Get<ConsumeSetLivesSbsCommand>().Execute(command);
					break;
				case SbsCommandType.TriggerRateScreen:
					_commandFactory.Get<ConsumeTriggerRateScreenSbsCommand>().Execute(command);
					break;
				case SbsCommandType.AddBoosts:
					_commandFactory.Get<ConsumeAddBoostsCommand>().Execute(command);
					break;
				case SbsCommandType.AddUnlimitedLivesMinutes:
					_commandFactory.Get<ConsumeAddUnlimitedLivesCommand>().Execute(command);
					break;
				case SbsCommandType.UnlockHat:
					_commandFactory.Get<ConsumeUnlockHatSbsCommand>().Execute(command);
					break;
				case SbsCommandType.ResetTimedEventProgress:
					_commandFactory.Get<ConsumeResetTimedEventProgressSbsCommand>().Execute(command);
					break;
				case SbsCommandType.OverrideFeatureFlag:
					_commandFactory.Get<ConsumeOverrideFeatureFlagSbsCommand>().Execute(command);
					break;
				case SbsCommandType.AddResourcePackForTesting:
					_commandFactory.Get<ConsumeAddTestingResourcePackSbsCommand>().Execute(command);
					break;
				case SbsCommandType.SetDailyBonusDay:
					_commandFactory.Get<ConsumeSetDailyBonusDaySbsCommand>().Execute(command);
					break;
				case SbsCommandType.ResetDailyBonusClaimTime:
					_commandFactory.Get<ConsumeResetDailyBonusClaimTimeSbsCommand>().Execute(command);
					break;
				case SbsCommandType.AddCoinWheelSpinTicket:
					_commandFactory.Get<ConsumeAddCoinWheelSpinTicketSbsCommand>().Execute(command);
					break;
				case SbsCommandType.AddMinutesToCoffeeRush:
					_commandFactory.Get<AddMinutesToActiveCoffeeRushCommand>().Execute(command);
					break;
				case SbsCommandType.SetBeatenLevelsOfCoffeeRush:
					_commandFactory.Get<SetBeatenLevelsOfCoffeeRushCommand>().Execute(command);
					break;
				case SbsCommandType.AddExtraShotPackages:
					_commandFactory.Get<AddExtraShotPackagesCommand>().Execute(command);
					break;
				case SbsCommandType.AddQuestCollectibles:
					_commandFactory.Get<ConsumeAddQuestCollectiblesSbsCommand>().Execute(command);
					break;
				case SbsCommandType.AddUnclaimedCollectable:
					_commandFactory.Get<ConsumeAddUnclaimedCollectablesSbsCommand>().Execute(command);
					break;
				case SbsCommandType.AddCollectableToSet:
					_commandFactory.Get<ConsumeAddCollectableToSetSbsCommand>().Execute(command);
					break;
				case SbsCommandType.UnlockExtendedLives:
					_commandFactory.Get<ConsumeUnlockExtendedLivesSbsCommand>().Execute(command);
					break;
				default:
					SBDebug.LogWarning("No consumer for SBS command", command.name);
					// Unknown types are stamped here rather than thrown, so Execute's catch is
					// never reached and only a warning is logged.
					command.completed_at = (int)DateTimeHelper.DateTimeToUnixTimeStamp(System.DateTime.UtcNow);
					command.result = "Unsupported command";
					command.success = false;
					break;
			}
		}
	}
}
