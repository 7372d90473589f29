/*
 * Holds two PigeonShipPath references, intro and outro, and has no behaviour of its own.
 */
using UnityEngine;

namespace fenlevio.city
{
    public class PigeonShipGizmos : MonoBehaviour
    {
        public PigeonShipPath pigeonShipIntroPath;
        public PigeonShipPath pigeonShipOutroPath;
    }
}
