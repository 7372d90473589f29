/*
 * Raises the frame rate while a UI drag is in progress. It asks the required FrameRateToggle for a
 * high rate when a drag begins and releases the request when the drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace fenlevio
{
	[RequireComponent(typeof(FrameRateToggle))]
	public class UITouchFrameRateBooster : MonoBehaviour, IBeginDragHandler, IEndDragHandler{

		private FrameRateToggle _frameRateToggle;

		public void Awake()
		{
			_frameRateToggle = GetComponent<FrameRateToggle>();
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			_frameRateToggle.SetHighFrameRateRequest(true);
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			_frameRateToggle.SetHighFrameRateRequest(false);
		}
	}
}
