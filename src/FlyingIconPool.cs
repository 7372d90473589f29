/*
 * Pool of FlyingIcon behaviours, with no members beyond its base BehaviourPool.
 */
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

public class FlyingIconPool : BehaviourPool<FlyingIcon>
{

}
