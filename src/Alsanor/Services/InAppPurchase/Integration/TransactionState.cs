namespace Alsanor.Services.InAppPurchase.Integration
{
    /// <summary>
    /// List of the possible states a transaction can have.
    /// All except VALID and INVALID are deferred
    /// states that depend on the ServerSideValidation.
    /// </summary>
    public enum TransactionState 
    { 
        /// <summary>
        /// The receipt has been retrieved after a successful purchase. It is currently being validated by our server.
        /// </summary>
        RECEIVED, 
        /// <summary>
        /// Validation has started and no result has come back yet.
        /// </summary>
        VALIDATING, 
        /// <summary>
        /// The validation was successful or the transaction has already been validated previously. It can be included in a profile.
        /// </summary>
        VALID, 
        /// <summary>
        /// Validation rejected the receipt.
        /// </summary>
        INVALID, 
        COMPLETED, 
        /// <summary>
        /// The transaction has been included in a user's bios profile. It won't be sent to our server again.
        /// </summary>
        FINALIZED, 
        UNKNOWN, 
        /// <summary>
        /// The transaction has been validated but has not been included in a user's profile (Following a crash or weird profile update behaviour).
        /// </summary>
        UNEXPECTED_REVALIDATION, 
        /// <summary>
        /// Validation could not give a result, so the state is still undecided.
        /// </summary>
        VALIDATION_UNKNOWN
    }

    /// <summary>
    /// List of possible validation results of a receipt
    /// </summary>
    public enum TransactionValidationResult 
    { 
        VALID,
        INVALID,
        /// <summary>
        /// The receipt has not been changed, does not need a new revalidation and can be added to the profile.
        /// </summary>
        REVALIDATED,
        /// <summary>
        /// No validation result could be reached.
        /// </summary>
        UNKNOWN 
    }
}
