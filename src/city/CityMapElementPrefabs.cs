/*
 * Holds prefab references for city map elements. CityMapBehaviour passes this component to
 * BuildingNodeButtonBuilder when it creates building buttons.
 */
using UnityEngine;

namespace fenlevio.city
{
	public class CityMapElementPrefabs : MonoBehaviour
	{
		public ConstructionSite constructionSite;
		public CrimeScene crimeScene;
		public ConstructionSiteBalloons constructionSiteBalloons;
		public ResourceProgressBar resourceProgressBar;
		public TraderShop traderShop;
		public ParticleSystem readyToBuildParticles;
	}
}
