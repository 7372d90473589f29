/*
 * Holds a fixed, read-only list of the usable boost kinds.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

// ReSharper disable InconsistentNaming

namespace fenlevio.gameplay
{
  public static class BoostTypeHelper
  {
    /// <summary>
    /// Leaves out None, so iterating it visits only the three real boosts.
    /// </summary>
    public static readonly ReadOnlyCollection<BoostType> BOOST_TYPES = new List<BoostType>
    {
      BoostType.RemoveHinge,
      BoostType.Fireball,
      BoostType.BombRush,
    }.AsReadOnly();
  }
}
