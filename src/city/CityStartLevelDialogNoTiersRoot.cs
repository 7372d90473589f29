/*
 * Declares a subclass of CityStartLevelDialogRoot that adds no members of its own.
 */
using UnityEngine;

namespace fenlevio.city
{
	public class CityStartLevelDialogNoTiersRoot : CityStartLevelDialogRoot
	{
	}
}
