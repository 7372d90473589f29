/*
 * Settings a start-level dialog uses to choose what to highlight: a sequence of resource types
 * plus three boolean toggles.
 */
using System.Collections.Generic;

namespace fenlevio.city
{
    public struct StartLevelDialogHighlightData
    {
        /// <summary>
        /// As a struct field left unset this is null rather than empty, so readers should check for
        /// null before enumerating.
        /// </summary>
        public IEnumerable<Resource.Type> resources;
        public bool builders;
        public bool dailyChallenge;
        public bool competitionResourceMultiplier;
    }
}
