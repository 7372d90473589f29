/*
 * Identifies a collectable by set id plus collection and collectable indices, compares by all
 * three fields, and offers a shared NotFound value.
 */
using System;

namespace fenlevio.application {
  public struct CollectableSlotPath {
    /// <summary>
    /// Both indices keep their default of zero.
    /// </summary>
    static CollectableSlotPath _notFound = new CollectableSlotPath () {
      setId = string.Empty
    };

    public static CollectableSlotPath NotFound () {
      return _notFound;
    }

    public string setId;
    public int collectionIndex;
    public int collectableIndex;

    public override bool Equals (object other) {
      if (!( other is CollectableSlotPath )) {
        return false;
      }
      var that = (CollectableSlotPath)other;
      return setId == that.setId && collectionIndex == that.collectionIndex && collectableIndex == that.collectableIndex;
    }

    public override int GetHashCode () {
      // Equal paths build the same string, so their hashes match; ("a",1,23) and ("a",12,3) both
      // give "a123".
      return ( setId + collectionIndex + collectableIndex ).GetHashCode ();
    }

    public static bool operator == (CollectableSlotPath a, CollectableSlotPath b) {
      // Delegates to Equals, so both operators follow the three-field rule.
      return a.Equals (b);
    }

    public static bool operator != (CollectableSlotPath a, CollectableSlotPath b) {
      return !( a == b );
    }
  }
}
