using System;

namespace Alsanor.RawContent
{
    /// <summary>
    /// Raised when raw content data breaks the pipeline's own rules (bad listing, bad URL, misuse).
    /// </summary>
    public class RawContentException : Exception
    {
        public RawContentException(string message) : base(message)
        {
        }
    }
}
