/*
 * Pool of CollectablePiece instances; all its behaviour comes from NotifyingBehaviourPool.
 */
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CollectablePiecePool : NotifyingBehaviourPool<CollectablePiece>
    {

    };
}
