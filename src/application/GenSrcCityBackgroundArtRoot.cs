/*
 * A SceneRoot subclass with no members of its own beyond an empty constructor.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class GenSrcCityBackgroundArtRoot : SceneRoot
	{
		public GenSrcCityBackgroundArtRoot():base()
		{
		}
	}
}
