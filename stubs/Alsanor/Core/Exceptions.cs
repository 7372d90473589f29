// Stand-in for Alsanor.Core.Exceptions (the maker's backend SDK): the errors its networking raises.
using System;

namespace Alsanor.Core.Exceptions
{
    /// <summary>
    /// A response whose signature did not match its content.
    /// </summary>
    public class SbsInvalidSignatureException : Exception
    {
        public readonly string fileName;
        public readonly string content;
        public readonly string failedSignature;

        public SbsInvalidSignatureException(string fileName, string content, string failedSignature)
            : base("Invalid signature for " + fileName)
        {
            this.fileName = fileName;
            this.content = content;
            this.failedSignature = failedSignature;
        }
    }
}

namespace Alsanor.Core.Exceptions.Network
{
    /// <summary>
    /// A request that got no answer (no connection, timeout, no server).
    /// </summary>
    public class SbsNetworkingRequestFailedException : Exception
    {
        public SbsNetworkingRequestFailedException(string message) : base(message)
        {
        }
    }
}
