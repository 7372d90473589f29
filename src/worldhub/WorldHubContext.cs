/*
 * Builds the world hub's dependency context: after the base bindings it binds a new
 * miniature-loading model and a new modal dialog model, then creates the hub controller and the
 * miniature-loading controller, in that order.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.worldhub
{
	public class WorldHubContext : BaseControllerContext
	{
		public WorldHubContext(ContextView view, Context parent) : base(view, parent)
		{
		}

		protected override void MapBindings()
		{
			base.MapBindings();
			injector.Bind<MiniaturesLoadingModel>(new MiniaturesLoadingModel());
			injector.Bind<ModalDialogModel>(new ModalDialogModel());
		}

		protected override List<BaseController> CreateControllers()
		{
			List<BaseController> controllers = new List<BaseController>();
			controllers.Add(new WorldHubController());
			controllers.Add(new MiniaturesLoadingController());

			return controllers;
		}
	}
}
