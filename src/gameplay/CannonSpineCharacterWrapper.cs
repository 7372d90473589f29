/*
 * Extends SpineCharacterWrapper with one extra inspector-assigned Transform, handOffset.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
  public class CannonSpineCharacterWrapper : SpineCharacterWrapper
  {
    public Transform handOffset;
  }
}
