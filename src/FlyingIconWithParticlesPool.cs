/*
 * Pool of FlyingIcon behaviours that adds nothing to its base BehaviourPool.
 */
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

public class FlyingIconWithParticlesPool : BehaviourPool<FlyingIcon>
{

}
