/*
 * Holds config objects keyed by their type, alongside the abTestGroups string.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
    internal class PendingConfigsHolder
    {
        public Dictionary<Type, object> configs;
        public string abTestGroups;
    }
}
