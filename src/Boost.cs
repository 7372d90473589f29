/*
 * A serializable pairing of a boost type with a count, plus a helper that reads one type's count
 * from a list of such pairs.
 */
using System;
using System.Collections.Generic;

using fenlevio.gameplay;


[Serializable]
public class Boost {
    public BoostType boostType;
    public int amount;

    public Boost() {
    }

    public Boost(BoostType boostType, int amount) {
        this.boostType = boostType;
        this.amount = amount;
    }

    public static int GetNumberOfBoostInAList(List<Boost> boosts, BoostType boostType)
    {
        // Only the first matching entry counts, and a type missing from the list gives 0.
        var boost = boosts.Find(b => b.boostType == boostType);
        if (boost != null)
        {
            return boost.amount;
        }

        return 0;
    }
}
