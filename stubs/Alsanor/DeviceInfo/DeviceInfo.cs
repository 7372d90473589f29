// Stand-in for the maker's device info (Alsanor.Core.DeviceInfo): a phone with an id kept in PlayerPrefs.
using UnityEngine;

namespace Alsanor.Core.DeviceInfo
{
    public static class DeviceInfo
    {
        public enum DeviceType
        {
            Phone,
            Tablet
        }

        public static DeviceType type
        {
            get { return DeviceType.Phone; }
        }
    }

    public static class DeviceId
    {
        private const string Key = "ALSANOR_DEVICE_ID";

        /// <summary>
        /// A numeric id made on first use and kept.
        /// </summary>
        public static string uniqueIdentifier
        {
            get
            {
                var id = PlayerPrefs.GetString(Key, string.Empty);
                if (string.IsNullOrEmpty(id))
                {
                    id = ((long) (new System.Random().NextDouble() * long.MaxValue)).ToString();
                    PlayerPrefs.SetString(Key, id);
                    PlayerPrefs.Save();
                }
                return id;
            }
        }
    }
}
