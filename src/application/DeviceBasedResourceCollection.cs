using System;
using System.Collections.Generic;
using Alsanor.Core.DeviceInfo;

namespace fenlevio.application
{
	/// <summary>
	/// Holds one ResourceCollection per device, and GetResources sums them all.
	/// </summary>
	[Serializable]
	public class DeviceBasedResourceCollection
	{
		/// <summary>
		/// This is a dictionary that maps a device id to the ResourceCollection which this device collected.
		/// See DeviceId.uniqueIdentifier for more details on how the id is generated.
		/// </summary>
		public Dictionary<string, ResourceCollection> _resourceCollections =
			new Dictionary<string, ResourceCollection>(StringComparer.Ordinal);

		/// <summary>
		/// The cache is cleared only by AddResource, so edits made straight to the dictionary or to
		/// the collections it returns are not reflected.
		/// </summary>
		private ResourceCollection _cachedResources;

		public DeviceBasedResourceCollection()
		{
		}

		public ResourceCollection GetResources()
		{
			if (_cachedResources == null)
			{
				// The sum is built into a fresh collection, so the per-device collections are not
				// changed.
				_cachedResources = new ResourceCollection();
				foreach (KeyValuePair<string, ResourceCollection> item in _resourceCollections)
				{
					_cachedResources.AddResourceCollection(item.Value);
				}
			}

			return _cachedResources;
		}

		public void AddResource(Resource resource)
		{
			string deviceId = DeviceId.uniqueIdentifier;
			// Creates this device's bucket on its first add.
			if (!_resourceCollections.ContainsKey(deviceId))
			{
				_resourceCollections[deviceId] = new ResourceCollection();
			}
			_resourceCollections[deviceId].AddResource(resource);
			
			InvalidateCachedResources();
		}

		/// <summary>
		/// Merges the DeviceBasedResourceCollection of other devices. If in both DeviceBasedResourceCollection the resource collections for the same
		/// device id exists the bigger one is taken.
		/// </summary>
		public static DeviceBasedResourceCollection Merge(DeviceBasedResourceCollection dbrc1, DeviceBasedResourceCollection dbrc2)
		{
			DeviceBasedResourceCollection mergedResult = new DeviceBasedResourceCollection();
			HashSet<string> allDeviceIds = new HashSet<string>();

			foreach (var key in dbrc1._resourceCollections.Keys)
			{
				allDeviceIds.Add(key);
			}

			foreach (var key in dbrc2._resourceCollections.Keys)
			{
				allDeviceIds.Add(key);
			}

			foreach (var deviceId in allDeviceIds)
			{
				ResourceCollection resourceCollection1;
				dbrc1._resourceCollections.TryGetValue(deviceId, out resourceCollection1);
				ResourceCollection resourceCollection2;
				dbrc2._resourceCollections.TryGetValue(deviceId, out resourceCollection2);

				ResourceCollection mergedResourceCollection;

				if (resourceCollection1 == null)
				{
					mergedResourceCollection = resourceCollection2;
				}
				else if(resourceCollection2 == null)
				{
					mergedResourceCollection = resourceCollection1;
				}
				else
				{
					mergedResourceCollection = ResourceCollection.MergeWithMaximum(resourceCollection1, resourceCollection2);
				}
			
				mergedResult._resourceCollections[deviceId] = mergedResourceCollection;
			}
			
			return mergedResult;
		}

		private void InvalidateCachedResources()
		{
			_cachedResources = null;
		}
	}
}
