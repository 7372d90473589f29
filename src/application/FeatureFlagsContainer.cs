using UnityEngine;

namespace fenlevio.application
{
	/// <summary>
	/// Scene holder of the live feature flags; Instance reaches them from code that is not
	/// injected.
	/// </summary>
	public class FeatureFlagsContainer : MonoBehaviour
	{
		public FeatureFlags featureFlags = new FeatureFlags();

		private static FeatureFlagsContainer _instance;

		public static FeatureFlags Instance
		{
			get { return _instance != null ? _instance.featureFlags : null; }
		}

		private void Awake()
		{
			_instance = this;
		}

		private void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}
	}
}
