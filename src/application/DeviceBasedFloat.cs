using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Core.DeviceInfo;

namespace fenlevio.application
{
	/// <summary>
	/// Keeps one value per device, and the cross-device value is their sum. This lets devices merge
	/// without counting a value twice.
	/// </summary>
	public class DeviceBasedFloat : IDeviceBasedFloatReadonly
	{
		/// <summary>
		/// This is a dictionary that maps a device id to the value of this device.
		/// See DeviceId.uniqueIdentifier for more details on how the id is generated.
		/// </summary>
		public Dictionary<string, float> _floats =
			new Dictionary<string, float>(StringComparer.Ordinal);

		public DeviceBasedFloat()
		{
		}

		public float GetCrossDeviceValue()
		{
			// The cache is invalidated only by SetValue, so direct writes to _floats leave a stale
			// sum.
			if (!_isCachedValueUpToDate)
			{
				float dbf = 0f;
				foreach (var item in _floats)
				{
					// Devices at 2.5 and 4 give 6.5.
					dbf += item.Value;
				}

				_cachedValue = dbf;
				_isCachedValueUpToDate = true;
			}

			return _cachedValue;
		}

		/// <summary>
		/// Overwrites only this device's slot. Other devices' values stay untouched.
		/// </summary>
		public void SetValue(float value)
		{
			string deviceId = DeviceId.uniqueIdentifier;
			_floats[deviceId] = value;
			InvalidateCachedValue();
		}

		/// <summary>
		/// Merges the DeviceBasedFloat of other devices. If in both DeviceBasedFloats the values for the same
		/// device id exists the bigger one is taken.
		/// </summary>
		public static DeviceBasedFloat Merge(DeviceBasedFloat dbf1, DeviceBasedFloat dbf2)
		{
			DeviceBasedFloat result = new DeviceBasedFloat();
			HashSet<string> allDeviceIds = new HashSet<string>();

			foreach (var key in dbf1._floats.Keys)
			{
				allDeviceIds.Add(key);
			}

			foreach (var key in dbf2._floats.Keys)
			{
				allDeviceIds.Add(key);
			}

			foreach (var deviceId in allDeviceIds)
			{
				float xp1;
				dbf1._floats.TryGetValue(deviceId, out xp1);
				float xp2;
				dbf2._floats.TryGetValue(deviceId, out xp2);
				// Per device the larger value wins, which assumes each device's value only grows.
				float newValue = Mathf.Max(xp1, xp2);
				result._floats[deviceId] = newValue;
			}

			return result;
		}

		private void InvalidateCachedValue()
		{
			_isCachedValueUpToDate = false;
		}

		private bool _isCachedValueUpToDate;
		private float _cachedValue;
	}
}
