/*
 * Keeps the attached GameObject alive across scene loads from Awake onward.
 */
using UnityEngine;

namespace fenlevio.applicationlauncher
{
    public class DontEverDestroy : MonoBehaviour {

        private void Awake()  {
            DontDestroyOnLoad(gameObject);
        }
    }

}
