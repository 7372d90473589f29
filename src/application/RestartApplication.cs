/*
 * Restarts by creating a helper object that survives scene loads, showing the loading screen and
 * attaching this component. Its Start coroutine loads Empty and then the Application scene, then
 * destroys the helper.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace fenlevio.application
{
    public class RestartApplication : MonoBehaviour
    {
        public static void Restart()
        {
            GameObject restartHelperObject = new GameObject("RestartApplication");
            // The helper must outlive the Empty load, which replaces the current scene; otherwise
            // its coroutine would stop.
            DontDestroyOnLoad(restartHelperObject);
            LoadingRoot.Show();
            restartHelperObject.AddComponent<RestartApplication>();
        }
        
        private IEnumerator Start()
        {
            yield return SceneManager.LoadSceneAsync("Empty");
            yield return SceneManager.LoadSceneAsync("Application");
            
            Destroy(gameObject);
        }
    }
}
