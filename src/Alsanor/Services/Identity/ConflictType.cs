

/*
 * Enumerates three kinds of conflict, each pairing an old identity or state against a new one.
 */
namespace Alsanor.Services.Identity {
    public enum ConflictType {
        OldIdStateVsNewIdState,
        OldIdStateVsNewId,
        OldStateVsNewIdState
    }
};
