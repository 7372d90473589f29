/*
 * ScriptableObject wrapping a ContentListing so it can exist as a Unity asset.
 */
namespace fenlevio.application
{
	using UnityEngine;

	public class ContentListingWrapper : ScriptableObject
	{
		public ContentListing contentListing;
	}
}
