using UnityEngine;

namespace Alsanor.Services.InAppPurchase.Stores
{
    /// <summary>
    /// The companion object's receiver for the App Store bridge.
    /// </summary>
    public class AppleStoreBehaviour : MonoBehaviour
    {
        public AppleStore store;

        private void Awake()
        {
            Object.DontDestroyOnLoad(transform.gameObject);
        }
    }
}
