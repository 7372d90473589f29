using System.Collections.Generic;

namespace fenlevio.foundation
{
	/// <summary>
	/// A scope of bindings. Its injector falls back to the parent context's injector. The context
	/// binds its Injector and CommandFactory, so what it injects receives the ones of this scope.
	/// Start injects every instance bound so far; bindings made after Start are not injected.
	/// When its ContextView is destroyed (its scene unloads) the context is torn down.
	/// </summary>
	public class Context
	{
		public Injector injector;

		protected readonly ContextView view;
		protected readonly Context parent;
		protected readonly CommandFactory commandFactory;

		private bool _isStarted;
		private bool _isRemoved;

		public Context(ContextView view, Context parent)
		{
			this.view = view;
			this.parent = parent;
			injector = new Injector(parent != null ? parent.injector : null);
			commandFactory = new CommandFactory(injector);
			injector.Bind<Injector>(injector);
			injector.Bind<CommandFactory>(commandFactory);

			if (view != null)
			{
				view.RegisterContext(this);
			}
		}

		public bool IsStarted
		{
			get { return _isStarted; }
		}

		public void Start()
		{
			if (_isStarted)
			{
				return;
			}
			_isStarted = true;
			InjectBoundInstances();
			OnStart();
		}

		/// <summary>
		/// Called by the ContextView when it is destroyed.
		/// </summary>
		public void Remove()
		{
			if (_isRemoved)
			{
				return;
			}
			_isRemoved = true;
			OnRemove();
		}

		protected virtual void OnStart()
		{
		}

		protected virtual void OnRemove()
		{
		}

		private void InjectBoundInstances()
		{
			// An instance bound under several types is injected once.
			HashSet<object> injected = new HashSet<object>(ReferenceEqualityComparer.Instance);
			List<object> instances = injector.GetOwnBoundInstances();
			for (int i = 0; i < instances.Count; i++)
			{
				object instance = instances[i];
				if (IsMissing(instance) || instance == injector || instance == commandFactory)
				{
					continue;
				}
				if (injected.Add(instance))
				{
					injector.Inject(instance);
				}
			}
		}

		/// <summary>
		/// Unassigned inspector fields bind null, and a destroyed Unity object counts as null.
		/// </summary>
		private static bool IsMissing(object instance)
		{
			if (instance == null)
			{
				return true;
			}
			UnityEngine.Object unityObject = instance as UnityEngine.Object;
			return !ReferenceEquals(unityObject, null) && unityObject == null;
		}
	}
}
