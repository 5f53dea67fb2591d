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
    public static JobLifecycle InvoiceSend = new(CallbackStatus.SendInvoiceStarted, CallbackStatus.SendInvoiceDuring, CallbackStatus.SendInvoiceFinishedSuccess, CallbackStatus.SendInvoiceFinishedError);
    public static JobLifecycle InvoiceCheckStatus = new(CallbackStatus.CheckInvoiceStatusStarted, CallbackStatus.CheckInvoiceStatusDuring, CallbackStatus.CheckInvoiceStatusFinishedSuccess, CallbackStatus.CheckInvoiceStatusFinishedError);
    public static JobLifecycle InvoiceGet = new(CallbackStatus.GetInvoiceStarted, CallbackStatus.GetInvoiceDuring, CallbackStatus.GetInvoiceFinishedSuccess, CallbackStatus.GetInvoiceFinishedError);
    public static JobLifecycle InvoiceVisibility = new(CallbackStatus.RequestInvoiceVisibilityStarted, CallbackStatus.RequestInvoiceVisibilityDuring, CallbackStatus.RequestInvoiceVisibilityFinishedSuccess, CallbackStatus.RequestInvoiceVisibilityFinishedError);
    /// <summary>
    /// The metadata query is split into start, page and done jobs. The start job reports "during"
    /// for its first three states, so the caller sees success only once the done job ends.
    /// </summary>
    public static JobLifecycle InvoiceQueryStart = new(CallbackStatus.QueryInvoiceMetadataDuring, CallbackStatus.QueryInvoiceMetadataDuring, CallbackStatus.QueryInvoiceMetadataDuring, CallbackStatus.QueryInvoiceMetadataFinishedError);
    /// <summary>
    /// Each page job reports only the channel status, so paging never signals completion; a failed
    /// page still reports the query error.
    /// </summary>
    public static JobLifecycle InvoiceQueryPage = new(CallbackStatus.QueryInvoiceMetadataChannel, CallbackStatus.QueryInvoiceMetadataChannel, CallbackStatus.QueryInvoiceMetadataChannel, CallbackStatus.QueryInvoiceMetadataFinishedError);
    /// <summary>
    /// Only this stage turns a successful query into FinishedSuccess, so it must run last.
    /// </summary>
    public static JobLifecycle InvoiceQueryDone = new(CallbackStatus.QueryInvoiceMetadataChannel, CallbackStatus.QueryInvoiceMetadataChannel, CallbackStatus.QueryInvoiceMetadataFinishedSuccess, CallbackStatus.QueryInvoiceMetadataFinishedError);
    public static JobLifecycle PaymentIdentifierRequest = new(CallbackStatus.PaymentIdentifierRequestStarted, CallbackStatus.PaymentIdentifierRequestDuring, CallbackStatus.PaymentIdentifierRequestFinishedSuccess, CallbackStatus.PaymentIdentifierRequestFinishedError);
    public static JobLifecycle PaymentGetReferenceNumbers = new(CallbackStatus.PaymentGetReferenceNumbersStarted, CallbackStatus.PaymentGetReferenceNumbersDuring, CallbackStatus.PaymentGetReferenceNumbersFinishedSuccess, CallbackStatus.PaymentGetReferenceNumbersFinishedError);
    public static JobLifecycle CredentialGrant = new(CallbackStatus.CredentialGrantStarted, CallbackStatus.CredentialGrantDuring, CallbackStatus.CredentialGrantFinishedSuccess, CallbackStatus.CredentialGrantFinishedError);
    public static JobLifecycle CredentialRevoke = new(CallbackStatus.CredentialRevokeStarted, CallbackStatus.CredentialRevokeDuring, CallbackStatus.CredentialRevokeFinishedSuccess, CallbackStatus.CredentialRevokeFinishedError);
    public static JobLifecycle CredentialsStatus = new(CallbackStatus.CredentialCheckStatusStarted, CallbackStatus.CredentialCheckStatusDuring, CallbackStatus.CredentialCheckStatusFinishedSuccess, CallbackStatus.CredentialCheckStatusFinishedError );
    public static JobLifecycle CredentialQuery = new(CallbackStatus.CredentialQueryStarted, CallbackStatus.CredentialQueryDuring, CallbackStatus.CredentialQueryFinishedSuccess, CallbackStatus.CredentialQueryFinishedError );
    public static JobLifecycle OtherInternalId = new(CallbackStatus.OtherInternalIdStarted, CallbackStatus.OtherInternalIdDuring, CallbackStatus.OtherInternalIdFinishedSuccess, CallbackStatus.OtherInternalIdFinishedError);
    public static JobLifecycle OtherUPO = new(CallbackStatus.OtherUPOStarted, CallbackStatus.OtherUPODuring, CallbackStatus.OtherUPOFinishedSuccess, CallbackStatus.OtherUPOFinishedError);
}
