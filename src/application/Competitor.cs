/*
 * A serializable struct that pairs a competitor's name with a nested Gender enum of three
 * single-letter members, where B is 0.
 */
using System;

namespace fenlevio.application
{
    [Serializable]
    public struct Competitor
    {
        public enum Gender
        {
            B,
            G,
            U
        }

        public string name;
        public Gender gender;
    }
}
