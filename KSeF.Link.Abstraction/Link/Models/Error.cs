/*
 * Assigns explicit numeric codes to errors, grouped by their prefix.
 */
namespace KSeF.Link.Abstraction.Link.Models
{
    // agent 1xxx-2xxx
    // ksef 3xxx

    public enum Error
    {
        /// <summary>
        /// Agent codes run one after another from 1000 to 1005 with no gaps.
        /// </summary>
        Agent_Unhandled = 1000,
        Agent_InsufficientPrivileges = 1001,
        Agent_MissingCredentials = 1002,
        Agent_BadEnvironment = 1003,
        Agent_Retry = 1004,
        Agent_Timeout = 1005,
        /// <summary>
        /// KSeF codes start at 3000. Code 3015 is declared between 3006 and 3007, which does not
        /// matter because every value is set explicitly.
        /// </summary>
        KSeF_Api = 3000,
        KSeF_Session = 3001,
        KSeF_GenerateToken = 3002,
        KSeF_AuthChallenge = 3003,
        KSeF_InvoiceSend = 3004,
        KSeF_InvoiceStatus = 3005,
        KSeF_InvoiceGet = 3006,
        KSeF_InvoiceVisibility = 3015,
        KSeF_InvoiceQuery = 3007,
        KSeF_PaymentIdentifierRequest = 3008,
        KSeF_PaymentGetReferenceNumbers = 3009,
        KSeF_CredentialGrant = 3010,
        KSeF_CredentialRevoke = 3011,
        KSeF_CredentialQuery = 3012,
        KSeF_OtherInternalId = 3013,
        KSeF_OtherUPO = 3014,
    }
}
