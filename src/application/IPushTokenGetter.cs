/*
 * Requests a push token and takes an Action<string> callback that receives the token value.
 */
namespace fenlevio.application
{
    using System;

    public interface IPushTokenGetter
    {
        void RequestToken( Action<string> updateTokenAction );
    }
}
