using System.Collections.Generic;

namespace fenlevio.foundation
{
	/// <summary>
	/// A context with controllers. The constructor maps the context's own bindings
	/// (MapBindings); Start injects everything bound, then creates the controllers, injects each
	/// and calls their OnPostConstruct. Tearing the context down calls their OnDeconstruct.
	/// </summary>
	public class BaseControllerContext : Context
	{
		private List<BaseController> _controllers = new List<BaseController>();

		public BaseControllerContext(ContextView view, Context parent = null) : base(view, parent)
		{
			MapBindings();
		}

		/// <summary>
		/// Binds the context's own models and signals. Subclasses call base.MapBindings().
		/// </summary>
		protected virtual void MapBindings()
		{
		}

		/// <summary>
		/// A new list of new controllers; Start calls it once.
		/// </summary>
		protected virtual List<BaseController> CreateControllers()
		{
			return new List<BaseController>();
		}

		protected override void OnStart()
		{
			List<BaseController> controllers = CreateControllers() ?? new List<BaseController>();
			_controllers = controllers;
			for (int i = 0; i < controllers.Count; i++)
			{
				injector.Inject(controllers[i]);
			}
			for (int i = 0; i < controllers.Count; i++)
			{
				controllers[i].PostConstruct();
			}
		}

		protected override void OnRemove()
		{
			for (int i = 0; i < _controllers.Count; i++)
			{
				_controllers[i].Deconstruct();
			}
			_controllers.Clear();
		}
	}
}
