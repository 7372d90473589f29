/*
 * Customization window content holding one background sprite marked for deferred loading.
 */
using UnityEngine;
using Alsanor.RawContent;

namespace fenlevio.application
{
	public class HatWindowUIDescriptionConfig : ILoadable
	{
		[DeferredLoad("CustomizationBackground.jpg")]
		public Sprite windowBackground;
	}
}
