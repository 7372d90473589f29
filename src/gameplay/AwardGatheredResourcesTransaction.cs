/*
 * Adds one resource to the gathered resources of the city given by index. The base class resolves
 * that writable city and invalidates its cached resources afterwards.
 */
namespace fenlevio.gameplay
{
	using fenlevio.application;
	using fenlevio.city;

	public class AwardGatheredResourcesTransaction : BaseCityProgressTransaction
	{
		private readonly int _cityIndex;
		private readonly Resource _resource;

		public AwardGatheredResourcesTransaction( int cityIndex, Resource resource  )
		{
			_resource = resource;
			_cityIndex = cityIndex;
		}
		
		public override void Execute(CityProgress progress)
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
