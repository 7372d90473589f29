using UnityEngine;

namespace fenlevio.application
{
	/// <summary>
	/// Mapping between a cachedImage sprite an its respective hashcode.
	/// </summary>
	public class CachedImage
	{
		/// <summary>
		/// The hash identifies which source this sprite was cached for.
		/// </summary>
		public Sprite sprite;
		public int hash;
	}
}
