using KSeF.Link.Common.Models.Callback;

namespace KSeF.Link.Agent.Models.Jobs;

/// <summary>
/// Maps one job kind to the four callback statuses it reports: when queued, while processing, and
/// on success or failure.
/// </summary>
public record JobLifecycle(CallbackStatus Queued, CallbackStatus Processing, CallbackStatus Success, CallbackStatus Failed)
{
    /// <summary>
    /// These are public static fields, not readonly, so assigning one changes the statuses for
    /// every job of that kind.
    /// </summary>
    public static JobLifecycle InvoiceSend = new(CallbackStatus.InvoiceSend_Queued, CallbackStatus.InvoiceSend_Processing, CallbackStatus.InvoiceSend_Success, CallbackStatus.InvoiceSend_Failed);
    public static JobLifecycle InvoiceCheckStatus = new(CallbackStatus.InvoiceCheckStatus_Queued, CallbackStatus.InvoiceCheckStatus_Processing, CallbackStatus.InvoiceCheckStatus_Success, CallbackStatus.InvoiceCheckStatus_Failed);
    public static JobLifecycle InvoiceGet = new(CallbackStatus.InvoiceGet_Queued, CallbackStatus.InvoiceGet_Processing, CallbackStatus.InvoiceGet_Success, CallbackStatus.InvoiceGet_Failed);
    public static JobLifecycle InvoiceVisibility = new(CallbackStatus.InvoiceVisibility_Queued, CallbackStatus.InvoiceVisibility_Processing, CallbackStatus.InvoiceVisibility_Success, CallbackStatus.InvoiceVisibility_Failed);
    /// <summary>
    /// The metadata query is split into start, page and done jobs. The start job reports "processing"
    /// for its first three states, so the caller sees success only once the done job ends.
    /// </summary>
    public static JobLifecycle InvoiceQueryStart = new(CallbackStatus.InvoiceQuery_Processing, CallbackStatus.InvoiceQuery_Processing, CallbackStatus.InvoiceQuery_Processing, CallbackStatus.InvoiceQuery_Failed);
    /// <summary>
    /// Each page job reports only the processing status, so paging never signals completion; a failed
    /// page still reports the query error.
    /// </summary>
    public static JobLifecycle InvoiceQueryPage = new(CallbackStatus.InvoiceQuery_Processing, CallbackStatus.InvoiceQuery_Processing, CallbackStatus.InvoiceQuery_Processing, CallbackStatus.InvoiceQuery_Failed);
    /// <summary>
    /// Only this stage turns a successful query into InvoiceQuery_Success, so it must run last.
    /// </summary>
    public static JobLifecycle InvoiceQueryDone = new(CallbackStatus.InvoiceQuery_Processing, CallbackStatus.InvoiceQuery_Processing, CallbackStatus.InvoiceQuery_Success, CallbackStatus.InvoiceQuery_Failed);
    public static JobLifecycle PaymentIdentifierRequest = new(CallbackStatus.PaymentIdentifierRequest_Queued, CallbackStatus.PaymentIdentifierRequest_Processing, CallbackStatus.PaymentIdentifierRequest_Success, CallbackStatus.PaymentIdentifierRequest_Failed);
    public static JobLifecycle PaymentGetReferenceNumbers = new(CallbackStatus.PaymentGetReferenceNumbers_Queued, CallbackStatus.PaymentGetReferenceNumbers_Processing, CallbackStatus.PaymentGetReferenceNumbers_Success, CallbackStatus.PaymentGetReferenceNumbers_Failed);
    public static JobLifecycle CredentialGrant = new(CallbackStatus.CredentialGrant_Queued, CallbackStatus.CredentialGrant_Processing, CallbackStatus.CredentialGrant_Success, CallbackStatus.CredentialGrant_Failed);
    public static JobLifecycle CredentialRevoke = new(CallbackStatus.CredentialRevoke_Queued, CallbackStatus.CredentialRevoke_Processing, CallbackStatus.CredentialRevoke_Success, CallbackStatus.CredentialRevoke_Failed);
    public static JobLifecycle CredentialsStatus = new(CallbackStatus.CredentialsStatus_Queued, CallbackStatus.CredentialsStatus_Processing, CallbackStatus.CredentialsStatus_Success, CallbackStatus.CredentialsStatus_Failed );
    public static JobLifecycle CredentialQuery = new(CallbackStatus.CredentialQuery_Queued, CallbackStatus.CredentialQuery_Processing, CallbackStatus.CredentialQuery_Success, CallbackStatus.CredentialQuery_Failed );
    public static JobLifecycle OtherInternalId = new(CallbackStatus.OtherInternalId_Queued, CallbackStatus.OtherInternalId_Processing, CallbackStatus.OtherInternalId_Success, CallbackStatus.OtherInternalId_Failed);
    public static JobLifecycle OtherUPO = new(CallbackStatus.OtherUPO_Queued, CallbackStatus.OtherUPO_Processing, CallbackStatus.OtherUPO_Success, CallbackStatus.OtherUPO_Failed);
}
