/*
 * Reuses hash sets, last in, first out. When the pool is empty, Spawn first creates 16 new sets.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay {
	public class HashSetPool<T> where T : class {

		private const int INITIAL_POOL_SIZE = 16;

		private List<HashSet<T>> _pool = new List<HashSet<T>>(INITIAL_POOL_SIZE);

		public HashSet<T> Spawn() {
			if (_pool.Count == 0) {
				for (var i = 0; i < INITIAL_POOL_SIZE; i++) {
					_pool.Add(new HashSet<T>());
				}
			}
			var lastIndex = _pool.Count-1;
			var set = _pool[lastIndex];
			_pool.RemoveAt(lastIndex);
			return set;
		}

		public void Despawn(HashSet<T> hashSet){
			// Cleared on return so that the next Spawn hands out an empty set.
			hashSet.Clear();
			_pool.Add(hashSet);
		}

	}

}
