/*
 * Read-only time-locked level progress: the last revealed monument NodePath and the last server
 * time checked.
 */
namespace fenlevio.application
{
	using System;
	using city;

	public interface ITimeLockedLevelsProgressReadonly
	{
		NodePath GetLastRevealedMonument();
		DateTime GetLastServerTimeCheckedForTimeLockedMonuments();
	}
}
