/*
 * Keeps a static registry of live scene root components, keyed by their concrete type and by each
 * ancestor type below SceneRoot, so GetInstance returns the first registered root for a type or
 * base type. Awake rejects a second root of the same concrete type, registers, and attaches helper
 * components. It wires an ObjectDestroyedReporter so that destruction runs HandleDestroy and then
 * unregisters. Subclasses hook in through HandleAwake and HandleDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.foundation
{
	public abstract class SceneRoot : MonoBehaviour
	{
		private static Dictionary<Type, List<SceneRoot>> _sceneRootRegistry = new Dictionary<Type, List<SceneRoot>>();

		public static T GetInstance<T>() where T : SceneRoot
		{
			SceneRoot instance = GetInstance(typeof(T));
			return instance as T;
		}

		public static SceneRoot GetInstance(Type type)
		{
			List<SceneRoot> instances = GetOrLazyCreateListForType(type);
			if (instances.Count > 0)
			{
				return instances[0];
			}

			return null;
		}

		public static void ClearRegistry() {
			_sceneRootRegistry.Clear ();
		}

		public virtual void OnPostConstruct() {}

		protected virtual void HandleAwake() {}

		protected virtual bool HasLabelFontsLocalization
		{
			get
			{
				return true;
			}
		}

		public void Awake()
		{
			Type type = GetType();

			// Subclasses also register under their base types, so an existing root of any subclass
			// of this type triggers the exception too.
			if (GetInstance(type) != null)
			{
				throw new UnityException("Multiple scene roots of type \"" + type + "\" were loaded");
			}

			Register();

			ObjectDestroyedReporter reporter = gameObject.GetComponent<ObjectDestroyedReporter>();
			if (reporter == null)
			{
				reporter = gameObject.AddComponent<ObjectDestroyedReporter>();
			}
			// Assigning replaces any handler already set on a reused reporter.
			reporter.handler = new ObjectDestroyedReporter.OnDestroyHandler(DestroyReported);

			if (gameObject.GetComponent<ButtonSoundInitializer>() == null)
			{
				gameObject.AddComponent<ButtonSoundInitializer>();
			}

			if (this.HasLabelFontsLocalization && gameObject.GetComponent<LabelFontsLocalizer>() == null)
			{
				gameObject.AddComponent<LabelFontsLocalizer>();
			}

			HandleAwake();
		}

		private static List<SceneRoot> GetOrLazyCreateListForType(Type type)
		{
			List<SceneRoot> instances = null;
			if (!_sceneRootRegistry.TryGetValue(type, out instances))
			{
				instances = new List<SceneRoot>();
				_sceneRootRegistry[type] = instances;
			}

			return instances;
		}

		private void Register()
		{
			Type type = GetType();

			List<SceneRoot> list = GetOrLazyCreateListForType(type);
			list.Add(this);

			// Stops before SceneRoot itself, so SceneRoot never gets a list; for example, C : B :
			// SceneRoot adds this to the lists for C and B.
			for (Type currentType = type.BaseType; currentType != typeof(SceneRoot); currentType = currentType.BaseType)
			{
				List<SceneRoot> parentList = GetOrLazyCreateListForType(currentType);
				parentList.Add(this);
			}
		}

		private void Unregister()
		{
			Type type = GetType();

			List<SceneRoot> list = GetOrLazyCreateListForType(type);
			list.Remove(this);

			for (Type currentType = type.BaseType; currentType != typeof(SceneRoot); currentType = currentType.BaseType)
			{
				List<SceneRoot> parentList = GetOrLazyCreateListForType(currentType);
				parentList.Remove(this);
			}
		}

		public void ForceUnregister()
		{
			Unregister();
		}

		private void DestroyReported()
		{
			Type type = GetType();

			try
			{
				HandleDestroy();
			}
			catch (Exception e)
			{
				SBDebug.LogError(e, "Internal error in HandleDestroy for " + type);
			}

			// Runs even if HandleDestroy throws, so the type's slot frees up for a later Awake.
			Unregister();
		}

		protected virtual void HandleDestroy() {}
	}
}
