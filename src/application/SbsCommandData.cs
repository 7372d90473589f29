/*
 * Serializable record of one command: identity, name, raw argument, timestamps and outcome.
 */
using System;

namespace fenlevio.application
{
    [Serializable]
    public class SbsCommandData
    {
        public bool success;
        public string result;
        public int completed_at;

        public int created_at;
        public string name;
        public string id;
        public string argument;

        public SbsCommandType GetCommandType()
        {
            SbsCommandType result;
            // Names that do not parse map to SbsCommandType.None instead of throwing.
            return EnumUtils.TryParseEnum(name, out result) ? result : SbsCommandType.None;
        }

        public bool WasConsumed()
        {
            // A completed_at of zero or less counts as not yet consumed.
            return completed_at > 0;
        }
    }
}
