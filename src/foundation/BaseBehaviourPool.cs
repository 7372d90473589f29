/*
 * Keeps a stack of inactive prefab instances for reuse. Awake creates the stack, and Start then
 * preloads preloadNumberOfInstances copies under the pool's transform, despawning each one.
 * Spawning pops a stored instance and reparents it, or instantiates a new one when the stack is
 * empty, then activates it. Despawn deactivates the instance and pushes it back.
 */
namespace fenlevio.foundation {
	using UnityEngine;
	using System.Collections.Generic;

	/// <summary>
	/// Base design pattern class for preallocating and pulling instances of MonoBehaviours from a collection
	/// </summary>
	public abstract class BaseBehaviourPool<T> : MonoBehaviour where T : MonoBehaviour {
		public int preloadNumberOfInstances;

		public T prefab;

		/// <summary>
		/// Sets only the stack's starting capacity; the stack grows past it.
		/// </summary>
		public int defaultSize = 1024;

		private Stack<T> _pool;

		private void Awake() {
			_pool = new Stack<T>(defaultSize);
		}

		protected virtual void Start() {
			PreloadInstances();
		}

		private void PreloadInstances() {
			for( int i = 0; i < preloadNumberOfInstances; i++ ) {
				var instance = Instantiate<T>( prefab, transform );
				Despawn( instance );
			}
		}

		private T DequeueOrSpawnInstance(Transform parent) {
			T instance = default(T);
			if( _pool.Count > 0 ) {
				instance = _pool.Pop();
				instance.transform.SetParent( parent );
			} else {
				instance = Instantiate<T>( prefab, parent );
			}

			instance.gameObject.SetActive( true );

			return instance;
		}

		protected T SpawnInternal(Transform parent) {
			if( parent == null ) {
				parent = transform;
			}

			T instance = DequeueOrSpawnInstance( parent );

			return instance;
		}

		public void Despawn (T target)
		{
			target.gameObject.SetActive (false);
			_pool.Push (target);
		}
	}
}
