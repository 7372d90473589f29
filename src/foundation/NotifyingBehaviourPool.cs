/*
 * Pool whose Spawn calls OnSpawned on the instance after it has been taken or created, reparented
 * and activated.
 */
using UnityEngine;

namespace fenlevio.foundation{

  public class NotifyingBehaviourPool<T> : BaseBehaviourPool<T> where T : MonoBehaviour, INotifiablePooledBehaviour {

    public T Spawn(Transform parent = null) {
      T instance = SpawnInternal( parent );
      instance.OnSpawned();
      return instance;
    }
  }
}
