/*
 * Builds color portals from a creation value object and signals recolored bubbles together with
 * the applied BubbleColor.
 */
using Alsanor.Signals;
using UnityEngine;

namespace fenlevio.gameplay
{
	public interface IColorPortalEngine
	{
		Signal<BubbleData, BubbleColor> BubbleColoredByPortalSignal { get; }

		void CreateColorPortal(ColorPortalEngine.ColorPortalCreationVo creationVo);
		void SetLevelBottomTransform (Transform levelBottomTransform);
	}
}
