/*
 * Registers each listed sounds collection with the audio engine once the engine instance exists,
 * and unregisters them on destroy unless a quality option keeps them.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

using fenlevio.application;

namespace fenlevio
{
    public class SoundsCollectionLifecycle : MonoBehaviour
    {
        public List<SoundsCollection> collections = new List<SoundsCollection>();

        /// <summary>
        /// Start runs as a coroutine that polls once per frame, so registration can happen several
        /// frames after the object starts.
        /// </summary>
        IEnumerator Start()
        {
            //wait to make sure audio engine has been initialized
            while (AudioEngine.Instance == null )
            {
                yield return null;
            }

            foreach(var s in collections )
            {
                AudioEngine.Instance.RegisterSoundsCollection( s );
            }
        }

        void OnDestroy()
        {
            // While this flag is set, the collections stay registered after this object is
            // destroyed.
            if ( QualityOptions.neverDiscardSoundCollections )
            {
                return;
            }

            if( AudioEngine.Instance != null )
            {
                foreach (var s in collections)
                {
                    AudioEngine.Instance.UnregisterSoundsCollection( s );
                }
            }
        }
    }
}
