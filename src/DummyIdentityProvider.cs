/*
 * Identity provider with no real login: it builds one identity from the given user id, used as
 * both id and name, and passes it wrapped in a Maybe straight to each Authenticate handler.
 */
using Alsanor.Services.Identity;

namespace fenlevio
{
    public class DummyIdentityProvider : IIdentityProvider
    {

        private Identity _identity;

        public DummyIdentityProvider(string userId)
        {
            _identity = new Identity { IdentityProvider = this, Passport = new Passport { UserId = userId, UserName = userId, ProviderId = Id } };
        }

        public string Id
        {
            get { return "dummy"; }
        }

        public void Authenticate(AuthenticationResultHandler resultHandler)
        {
            resultHandler.Invoke(Maybe.Return(_identity));
        }
    }
}
