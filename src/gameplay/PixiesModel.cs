/*
 * Injectable pixie state: build percentage, starting pixie count, and the list of active pixie
 * data.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using fenlevio.foundation;
using UnityEngine;

namespace fenlevio.gameplay {
    public class PixiesModel : IInjectable {
        public float pixieBuildPercent;
        public int amountOfStartPixies;

        public List<PixieData> activePixies = new List<PixieData>();
    }
}
