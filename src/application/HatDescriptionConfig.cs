/*
 * Hat content: an atlas sprite marked for deferred loading, plus an ears-hiding flag.
 */
using UnityEngine;
using Alsanor.RawContent;

namespace fenlevio.application
{
	public class HatDescriptionConfig : ILoadable
	{
		[DeferredLoad("TextureAtlas.png")]
		public Sprite texture;
		public bool shouldDisableEars = false;
	}
}
