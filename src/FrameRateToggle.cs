/*
 * Holds at most one high frame rate request with the frame rate service. It takes a token when
 * asked to go high, and returns it when asked to go low or when the object is destroyed.
 */
using UnityEngine;

namespace fenlevio
{
	public class FrameRateToggle : MonoBehaviour {
		private FrameRateToken _highFrameRateToken = null;

		void OnDestroy()
		{
			if(_highFrameRateToken != null)
			{
				FrameRateService frameRateService = FrameRateService.Instance;
				if(frameRateService != null)
				{
					frameRateService.PopRequestHighFrameRate(_highFrameRateToken);
				}

				_highFrameRateToken = null;
			}
		}

		/// <summary>
		/// Repeated calls with the same value do nothing, so a second true pushes no second
		/// request.
		/// </summary>
		public void SetHighFrameRateRequest(bool shouldBeHighFrameRate)
		{
			if(shouldBeHighFrameRate == true && _highFrameRateToken == null)
			{
				_highFrameRateToken = FrameRateService.Instance.PushRequestHighFrameRate();
				
			}else if(shouldBeHighFrameRate == false && _highFrameRateToken != null)
			{
				FrameRateService.Instance.PopRequestHighFrameRate(_highFrameRateToken);
				_highFrameRateToken = null;
			}
		}
	}
}
