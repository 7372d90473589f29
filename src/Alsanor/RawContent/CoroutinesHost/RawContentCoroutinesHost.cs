/*
 * Runs coroutines for code that is not a MonoBehaviour through one component on a GameObject that
 * survives scene loads, created on first access to Instance and reached only as ICoroutinesHost.
 */
using System.Collections;
using UnityEngine;

namespace Alsanor.RawContent.CoroutinesHost
{
    public class RawContentCoroutinesHost : MonoBehaviour, ICoroutinesHost
    {
        private static RawContentCoroutinesHost _instance;

        public static ICoroutinesHost Instance
        {
            get
            {
                // Unity's bool test treats a destroyed component as false, so a destroyed host is
                // recreated instead of returned.
                if (!_instance)
                {
                    var go = new GameObject("LoaderHost");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<RawContentCoroutinesHost>();
                }

                return _instance;
            }
        }

        Coroutine ICoroutinesHost.StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine);
        }

        void ICoroutinesHost.StopCoroutine(Coroutine routine)
        {
            StopCoroutine(routine);
        }
    }
}
