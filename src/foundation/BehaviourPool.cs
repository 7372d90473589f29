namespace fenlevio.foundation {
	using UnityEngine;
	
	/// <summary>
	/// Design pattern class for preallocating and pulling instances of MonoBehaviours from a collection.
	/// </summary>
	public class BehaviourPool<T> : BaseBehaviourPool<T> where T : MonoBehaviour {
		public T Spawn(Transform parent = null) {
			return SpawnInternal( parent );
		}
	}
}
