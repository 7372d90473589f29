using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.foundation
{
	/// <summary>
	/// The scene object that owns contexts. When it is destroyed (its scene unloads) its
	/// contexts are torn down, which deconstructs their controllers.
	/// </summary>
	public class ContextView : MonoBehaviour
	{
		private readonly List<Context> _contexts = new List<Context>();

		internal void RegisterContext(Context context)
		{
			if (!_contexts.Contains(context))
			{
				_contexts.Add(context);
			}
		}

		protected virtual void OnDestroy()
		{
			for (int i = 0; i < _contexts.Count; i++)
			{
				_contexts[i].Remove();
			}
			_contexts.Clear();
		}
	}
}
