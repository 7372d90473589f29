/*
 * Holds the bouncer prefabs and clones them on request for BouncersEngine. Clones are returned
 * without a parent; the caller parents and positions them.
 */
using DG.Tweening;
using UnityEngine;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
    public class BouncersPrefabs : MonoBehaviour {

        [Header("Enum bouncers")]
        public BouncerBehaviour rectBouncerPrefab;
        public BouncerBehaviour roundBouncerPrefab;
        public BouncerBehaviour squareBouncerPrefab;
        public BouncerBehaviour triangleBouncerPrefab;


        [Header("String bouncers")]
        public StringBouncerBehaviour stringBouncerPinPrefab;
        public StringBouncerConnectionBehaviour stringBouncerConnectionPrefab;

        public BouncerBehaviour Instantiate(BouncerConfig.Type type) {

            // Types with no prefab mapping (Invalid, RoundRect, Reactive) and any undefined value
            // leave origin null, and a UnityException naming the type is raised.
            BouncerBehaviour origin = null;
			switch (type) {
				case BouncerConfig.Type.Rect:
                    origin = rectBouncerPrefab;
                    break;
				case BouncerConfig.Type.Round:
                    origin = roundBouncerPrefab;
                    break;
				case BouncerConfig.Type.RoundRect:
                    break;
				case BouncerConfig.Type.Square:
                    origin = squareBouncerPrefab;
                    break;
				case BouncerConfig.Type.Triangle:
                    origin = triangleBouncerPrefab;
                    break;
			}

			if (origin == null) {
				throw new UnityException("Unsupported bouncer type "+type);
			}

			// origin is a BouncerBehaviour, so this call resolves to
			// UnityEngine.Object.Instantiate and not to this method.
			var instance = Instantiate(origin);

			return instance;
        }

        public StringBouncerBehaviour InstantiateStringBouncerPin() {
            var instance = Instantiate(stringBouncerPinPrefab);

            return instance;
        }

        public StringBouncerConnectionBehaviour InstantiateStringBouncerConnection() {
            var instance = Instantiate(stringBouncerConnectionPrefab);

            return instance;
        }
    }
}
