/*
 * Scene root exposing the cloud and cloud shadow materials.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class CityCloudEffectRoot : SceneRoot
	{
		public Material cloudMaterial;
		public Material cloudShadowMaterial;
	}
}
