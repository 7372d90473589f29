/*
 * Serializable transformable config that adds only an integer index.
 */
using System;
using fenlevio.application;

namespace fenlevio.gameplay.config {

	[Serializable]
	public class MineCartWaypointConfig : BaseTransformableConfig {
		public int index;
	}
}
