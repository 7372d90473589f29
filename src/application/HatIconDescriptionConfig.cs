/*
 * Hat icon content holding one sprite marked for deferred loading.
 */
using UnityEngine;
using Alsanor.RawContent;

namespace fenlevio.application
{
	public class HatIconDescriptionConfig : ILoadable
	{
		[DeferredLoad("Icon.png")]
		public Sprite icon;
	}
}
