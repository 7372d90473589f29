/*
 * Holds the pin and connection prefabs and returns a fresh, unparented instance of either on
 * request; the string bouncers engine parents and binds them.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
    public class StringBouncersPrefabs : MonoBehaviour
    {
        public StringBouncerBehaviour stringBouncerPinPrefab;
        public StringBouncerConnectionBehaviour stringBouncerConnectionPrefab;

        public StringBouncerBehaviour InstantiatePin()
        {
            return Instantiate(stringBouncerPinPrefab);
        }

        public StringBouncerConnectionBehaviour InstantiateConnection()
        {
            return Instantiate(stringBouncerConnectionPrefab);
        }
    }
}
