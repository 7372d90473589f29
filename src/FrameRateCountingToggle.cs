using UnityEngine;

namespace fenlevio
{
	// We use this instead of the regular Toggle because toggles might fight with each other
	// The regular Toggle overwrites the last set state whereas this one just counts up or down and sets itself to TRUE or FALSE if nessesary
	public class FrameRateCountingToggle : MonoBehaviour{
		
		/// <summary>
		/// Held only while the counter is above zero; one token per component no matter how many
		/// pushes are outstanding.
		/// </summary>
		private FrameRateToken _highFrameRateToken = null;
		private int _highFrameRateCounter = 0;

		/// <summary>
		/// Releases any held token on destroy so the service is not left requesting high frame
		/// rate; the service may already be gone during teardown.
		/// </summary>
		void OnDestroy()
		{
			if(_highFrameRateToken != null)
			{	FrameRateService frameRateService = FrameRateService.Instance;
				if(frameRateService != null)
				{	frameRateService.PopRequestHighFrameRate(_highFrameRateToken);
				}

				_highFrameRateToken = null;
				_highFrameRateCounter = 0;
			}
		}

		public void PushHighFrameRate()	// turn on
		{
			_highFrameRateCounter++;

			if(_highFrameRateCounter > 0 && _highFrameRateToken == null)
			{	_highFrameRateToken = FrameRateService.Instance.PushRequestHighFrameRate();
			}
		}

		public void PopHighFrameRate() // turn off
		{
			_highFrameRateCounter = Mathf.Max(0, _highFrameRateCounter - 1);

			// Extra pops clamp the counter back to zero, so an unmatched pop cannot make later
			// pushes ineffective.
			if(_highFrameRateCounter <= 0 && _highFrameRateToken != null)
			{	FrameRateService.Instance.PopRequestHighFrameRate(_highFrameRateToken);
				_highFrameRateToken = null;
				_highFrameRateCounter = 0;
			}
		}
	}
}
