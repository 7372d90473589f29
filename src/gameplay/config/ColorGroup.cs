/*
 * Names five colour groups, Group_0 through Group_4, valued 0 to 4.
 */
using UnityEngine;

namespace fenlevio.gameplay.config
{
	public enum ColorGroup
	{
		Group_0,
		Group_1,
		Group_2,
		Group_3,
		Group_4
	}
}
