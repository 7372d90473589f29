/*
 * Adds one resource to a city's gathered resources. The base class picks the writable city by
 * CityIndex and invalidates its cached resources afterwards.
 */
namespace fenlevio.application
{
	public class GatherCityResourceTransaction : BaseCityProgressTransaction
	{
		private readonly int _cityIndex;
		private readonly Resource _resource;

		public GatherCityResourceTransaction( int cityIndex, Resource resource )
		{
			_cityIndex = cityIndex;
			_resource = resource;
		}

		public override void Execute( CityProgress progress )
		{
			progress.gatheredResources.AddResource( _resource );
		}

		public override int CityIndex
		{
			get
			{
				return _cityIndex;
			}
		}
	}
}
