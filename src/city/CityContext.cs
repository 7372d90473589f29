/*
 * Supplies the city context's controllers to the base context. Each call builds a new list of five
 * controllers: map, UI, identity-change listener, daily challenge and gift link, in the order they
 * are added.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class CityContext : BaseControllerContext
	{
		public CityContext(ContextView view, Context parent) : base(view, parent)
		{
		}


		protected override List<BaseController> CreateControllers()
		{
			List<BaseController> controllers = new List<BaseController>();
			controllers.Add(new CityMapController());
			controllers.Add(new CityUIController());
			controllers.Add(new IdentityChangeListenerController());
			controllers.Add(new DailyChallengeController());
			controllers.Add(new GiftLinkCityController());

			return controllers;
		}
	}
}
