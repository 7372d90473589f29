/*
 * Creates breakable bouncers from prefabs assigned in the inspector. It picks one of four prefab
 * fields by the configured bouncer type and clones it with Unity's Instantiate.
 */
using UnityEngine;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
    public class BreakableBouncersPrefabs : MonoBehaviour {

        public BreakableBouncerBehaviour roundBouncerPrefab;
        public BreakableBouncerBehaviour roundBigBouncerPrefab;
        public BreakableBouncerBehaviour rectBouncerPrefab;
        public BreakableBouncerBehaviour squareBouncerPrefab;

        public BreakableBouncerBehaviour InstantiateBouncer(BreakableBouncerConfig.Type bouncerType) {
            var bouncerPrefab = (BreakableBouncerBehaviour) null;
            switch (bouncerType) {
                case BreakableBouncerConfig.Type.Round: bouncerPrefab = roundBouncerPrefab; break;
                case BreakableBouncerConfig.Type.RoundBig: bouncerPrefab = roundBigBouncerPrefab; break;
                case BreakableBouncerConfig.Type.Rect: bouncerPrefab = rectBouncerPrefab; break;
                case BreakableBouncerConfig.Type.Square: bouncerPrefab = squareBouncerPrefab; break;
            }
            // A type the switch does not match, or a matched type whose prefab field was left
            // unassigned, leaves the prefab null and throws instead of instantiating.
            if (bouncerPrefab == null) throw new UnityException($"Wrong bouncer type in breakable bouncer engine: {bouncerType}");
            return Instantiate(bouncerPrefab);
        }
    }
}
