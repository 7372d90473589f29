/*
 * Contract for attaching an identity to a passbook as primary or secondary; each call yields
 * either an identity result or a conflict with a continuation.
 */
using Alsanor.Foundation.Json;
using Alsanor.Lambda.Control.Monad;

namespace Alsanor.Services.Identity {
    public interface IStateProvider {
        Either<IdentityResult, IdentityConflictWithContinuation> AssociatePrimaryIdentity(PassBook passbook, Identity identity);
        Either<IdentityResult, IdentityConflictWithContinuation> AssociateSecondaryIdentity(PassBook passbook, Identity identity);
    }
}
