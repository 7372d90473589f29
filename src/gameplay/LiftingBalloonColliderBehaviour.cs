/*
 * Links a collider's game object back to the lifting balloon it belongs to.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
    public class LiftingBalloonColliderBehaviour : MonoBehaviour
    {
        public LiftingBalloonBehaviour liftingBalloon;
    }
}
