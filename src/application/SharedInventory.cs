/*
 * Holds inventory state kept for the user across devices: an extended-lives unlock flag and a
 * device-based spending value, with Merge combining a local and a remote copy into a new instance.
 */
using System;


namespace fenlevio.application {
	[Serializable]
	public class SharedInventory : ISharedInventoryReadonly {
		public DeviceBasedFloat deviceBasedPlayerSpending = new DeviceBasedFloat();
		public bool hasUnlockedExtendedLives;

		public SharedInventory ()
		{
			
		}

		public void UpdateDeviceBasedPlayerSpending() {
			// Reads the spent-dollar total from the LocalHistory singleton and hands it to
			// SetValue on the device-based float.
			deviceBasedPlayerSpending.SetValue(LocalHistory.Instance.amountOfSpentDollars);
		}

		#region FriendlyMergeSupport
		public static SharedInventory Merge(SharedInventory localSharedInventory, SharedInventory remoteSharedInventory) {

			var mergedInventory = new SharedInventory();

			// An unlock on either side stays unlocked after merging.
			mergedInventory.hasUnlockedExtendedLives = localSharedInventory.hasUnlockedExtendedLives || remoteSharedInventory.hasUnlockedExtendedLives;
			mergedInventory.deviceBasedPlayerSpending = DeviceBasedFloat.Merge (localSharedInventory.deviceBasedPlayerSpending, remoteSharedInventory.deviceBasedPlayerSpending);

			return mergedInventory;
		}
		#endregion

		#region ISharedInventoryReadonlyImplementation
		public bool HasUnlockedExtendedLives ()
		{
			return hasUnlockedExtendedLives;
		}

		public IDeviceBasedFloatReadonly GetDeviceBasedPlayerSpending ()
		{
			return deviceBasedPlayerSpending;
		}

		#endregion

	}
}
