/*
 * Stages of each asynchronous operation family as numeric codes. Each family owns a block of a
 * thousand, and the last digit gives the stage: 0 Created, 1 Queued, 2 Processing, 3 Failed, 4
 * Success. For example, 5003 lies in the 5000 block and ends in 3, so it is
 * PaymentIdentifierRequest_Failed. The number, not the declaration order, identifies a member, so
 * existing numbers should stay unchanged.
 */
namespace KSeF.Link.Common.Models.Callback;

public enum CallbackStatus
{
    /// <summary>
    /// Zero, so a Callback whose Status is never set reads as Unknown.
    /// </summary>
    Unknown = 0,

    InvoiceSend_Created = 1000,
    InvoiceSend_Queued = 1001,
    InvoiceSend_Processing = 1002,
    InvoiceSend_Failed = 1003,
    InvoiceSend_Success = 1004,

    /// <summary>
    /// This family and CredentialsStatus have no Created member, so their codes start at Queued
    /// (2001 and 9001).
    /// </summary>
    InvoiceCheckStatus_Queued = 2001,
    InvoiceCheckStatus_Processing = 2002,
    InvoiceCheckStatus_Failed = 2003,
    InvoiceCheckStatus_Success = 2004,

    InvoiceGet_Created = 3000,
    InvoiceGet_Queued = 3001,
    InvoiceGet_Processing = 3002,
    InvoiceGet_Failed = 3003,
    InvoiceGet_Success = 3004,

    /// <summary>
    /// Declared out of numeric order: its 13000 block comes after OtherUPO's 12000 block.
    /// </summary>
    InvoiceVisibility_Created = 13000,
    InvoiceVisibility_Queued = 13001,
    InvoiceVisibility_Processing = 13002,
    InvoiceVisibility_Failed = 13003,
    InvoiceVisibility_Success = 13004,

    InvoiceQuery_Created = 4000,
    InvoiceQuery_Queued = 4001,
    InvoiceQuery_Processing = 4002,
    InvoiceQuery_Failed = 4003,
    InvoiceQuery_Success = 4004,

    PaymentIdentifierRequest_Created = 5000,
    PaymentIdentifierRequest_Queued = 5001,
    PaymentIdentifierRequest_Processing = 5002,
    PaymentIdentifierRequest_Failed = 5003,
    PaymentIdentifierRequest_Success = 5004,

    PaymentGetReferenceNumbers_Created = 6000,
    PaymentGetReferenceNumbers_Queued = 6001,
    PaymentGetReferenceNumbers_Processing = 6002,
    PaymentGetReferenceNumbers_Failed = 6003,
    PaymentGetReferenceNumbers_Success = 6004,

    CredentialGrant_Created = 7000,
    CredentialGrant_Queued = 7001,
    CredentialGrant_Processing = 7002,
    CredentialGrant_Failed = 7003,
    CredentialGrant_Success = 7004,

    CredentialRevoke_Created = 8000,
    CredentialRevoke_Queued = 8001,
    CredentialRevoke_Processing = 8002,
    CredentialRevoke_Failed = 8003,
    CredentialRevoke_Success = 8004,

    CredentialsStatus_Queued = 9001,
    CredentialsStatus_Processing = 9002,
    CredentialsStatus_Failed = 9003,
    CredentialsStatus_Success = 9004,

    CredentialQuery_Created = 10000,
    CredentialQuery_Queued = 10001,
    CredentialQuery_Processing = 10002,
    CredentialQuery_Failed = 10003,
    CredentialQuery_Success = 10004,

    OtherInternalId_Created = 11000,
    OtherInternalId_Queued = 11001,
    OtherInternalId_Processing = 11002,
    OtherInternalId_Failed = 11003,
    OtherInternalId_Success = 11004,

    OtherUPO_Created = 12000,
    OtherUPO_Queued = 12001,
    OtherUPO_Processing = 12002,
    OtherUPO_Failed = 12003,
    OtherUPO_Success = 12004
}
