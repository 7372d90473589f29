/*
 * Holds the serializable piggy bank state and reconciles two copies of it. The getters expose the
 * fields through the read-only interface, while transactions write the public fields directly.
 * Merge decides which copy is newer by piggyBankNumber and then by timeOfLastPurchase. Only when
 * both keys tie does it build a field-wise union.
 */
using System;
using UnityEngine;

namespace fenlevio.application
{
	[Serializable]
	public class PiggyBankProgress : IPiggyBankProgressReadonly
	{
		/// <summary>
		/// Starts at -1. CreateNewPiggyBankTransaction increments it, so the first bank created is
		/// number 0.
		/// </summary>
		public int piggyBankNumber = -1;

		public bool hasPiggyBank;
		public int piggyBankAmount;
		public int lastSeenPiggyBankAmount;

		public bool isInProgressOfOpeningPiggyBank;
		public int boughtAmountOfPiggyBankOpeningInProgress;
		public bool hasToShowFirstAutoOpenForNewPiggyBank;

		/// <summary>
		/// Set from server time by ConsumePiggyBankRewardTransaction; this is the second key Merge
		/// compares.
		/// </summary>
		public DateTime timeOfLastPurchase;
		public DateTime timeOfLastAutoOpen;
		public bool hasShownMaxedOutAutoOpen;
		public DateTime timeOfMaxThreshold;

		/// <summary>
		/// Whenever the numbers or the purchase times differ, this returns one of the input
		/// instances itself, not a copy. Example: local number 3 and remote number 2 return local,
		/// even if remote holds a larger amount.
		/// </summary>
		public static PiggyBankProgress Merge( PiggyBankProgress localProgress
			                                 , PiggyBankProgress remoteProgress )
		{
			if ( localProgress.piggyBankNumber > remoteProgress.piggyBankNumber )
			{
				return localProgress;
			}

			if ( remoteProgress.piggyBankNumber > localProgress.piggyBankNumber )
			{
				return remoteProgress;
			}

			// Both sides hold the same bank here, so the copy with the later purchase wins whole.
			if ( localProgress.timeOfLastPurchase > remoteProgress.timeOfLastPurchase )
			{
				return localProgress;
			}

			if ( remoteProgress.timeOfLastPurchase > localProgress.timeOfLastPurchase )
			{
				return remoteProgress;
			}

			// Both keys tie here. Each boolean is ORed and each number and time takes the larger
			// value, so a flag set on either side stays set. Example: amounts 120 and 150 merge to
			// 150.
			PiggyBankProgress newProgress = new PiggyBankProgress();

			newProgress.hasPiggyBank = localProgress.hasPiggyBank || remoteProgress.hasPiggyBank;

			newProgress.piggyBankAmount = localProgress.piggyBankAmount > remoteProgress.piggyBankAmount
			                              ? localProgress.piggyBankAmount
			                              : remoteProgress.piggyBankAmount;

			newProgress.lastSeenPiggyBankAmount =
				localProgress.lastSeenPiggyBankAmount > remoteProgress.lastSeenPiggyBankAmount
					? localProgress.lastSeenPiggyBankAmount
					: remoteProgress.lastSeenPiggyBankAmount;

			newProgress.isInProgressOfOpeningPiggyBank = localProgress.isInProgressOfOpeningPiggyBank ||
			                                             remoteProgress.isInProgressOfOpeningPiggyBank;

			newProgress.boughtAmountOfPiggyBankOpeningInProgress =
				localProgress.boughtAmountOfPiggyBankOpeningInProgress >
				remoteProgress.boughtAmountOfPiggyBankOpeningInProgress
					? localProgress.boughtAmountOfPiggyBankOpeningInProgress
					: remoteProgress.boughtAmountOfPiggyBankOpeningInProgress;

			// The checks above guarantee this value is equal on both sides, as is piggyBankNumber
			// below, so these picks just copy the shared value.
			newProgress.timeOfLastPurchase = localProgress.timeOfLastPurchase > remoteProgress.timeOfLastPurchase
			                                 ? localProgress.timeOfLastPurchase
			                                 : remoteProgress.timeOfLastPurchase;

			newProgress.timeOfLastAutoOpen = localProgress.timeOfLastAutoOpen > remoteProgress.timeOfLastAutoOpen
			                                 ? localProgress.timeOfLastAutoOpen
			                                 : remoteProgress.timeOfLastAutoOpen;

			newProgress.hasShownMaxedOutAutoOpen = localProgress.hasShownMaxedOutAutoOpen ||
			                                       remoteProgress.hasShownMaxedOutAutoOpen;

			newProgress.piggyBankNumber = Mathf.Max( localProgress.piggyBankNumber
			                                       , remoteProgress.piggyBankNumber );

			newProgress.hasToShowFirstAutoOpenForNewPiggyBank = localProgress.hasToShowFirstAutoOpenForNewPiggyBank ||
			                                                    remoteProgress.hasToShowFirstAutoOpenForNewPiggyBank;

			newProgress.timeOfMaxThreshold = localProgress.timeOfMaxThreshold > remoteProgress.timeOfMaxThreshold
			                                 ? localProgress.timeOfMaxThreshold
			                                 : remoteProgress.timeOfMaxThreshold;

			return newProgress;
		}

		/// <summary>
		/// Read-only accessors for IPiggyBankProgressReadonly; each returns its field unchanged.
		/// </summary>
		public bool HasPiggyBank()
		{
			return hasPiggyBank;
		}

		public int GetPiggyBankAmount()
		{
			return piggyBankAmount;
		}

		public int GetLastSeenPiggyBankAmount()
		{
			return lastSeenPiggyBankAmount;
		}

		public bool IsInProgressOfOpeningPiggyBank()
		{
			return isInProgressOfOpeningPiggyBank;
		}

		public int GetBoughtAmountOfPiggyBankOpeningInProgress()
		{
			return boughtAmountOfPiggyBankOpeningInProgress;
		}

		public bool HasToShowFirstAutoOpenOfNewPiggyBank()
		{
			return hasToShowFirstAutoOpenForNewPiggyBank;
		}

		public DateTime GetTimeOfLastPurchase()
		{
			return timeOfLastPurchase;
		}

		public DateTime GetTimeOfLastAutoOpen()
		{
			return timeOfLastAutoOpen;
		}

		public bool HasShownMaxedOutAutoOpen()
		{
			return hasShownMaxedOutAutoOpen;
		}

		public int GetPiggyBankNumber()
		{
			return piggyBankNumber;
		}

		public DateTime GetTimeOfMaxThreshold()
		{
			return timeOfMaxThreshold;
		}
	}
}
