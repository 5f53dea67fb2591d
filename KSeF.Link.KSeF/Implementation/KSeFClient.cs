/*
 * Wraps a remote e-invoicing REST API behind IKSeFClient. Authentication comes first:
 * AuthorisationChallengeAsync obtains a challenge for an identifier, then InitSignedAsync or
 * InitTokenAsync posts a signed XML request and turns the reply into a SessionResponse. Every
 * other method takes that SessionResponse. It hands the session to SetSessionToken, maps the
 * caller's abstraction models into REST request objects, and passes them to a
 * ProcessGet/Post/Put/Xml helper from ClientBase. Each helper call names the exception type that
 * the operation raises on failure. Only GenerateTokenAsync post-processes the reply, and
 * AuthorisationChallengeAsync also adds a validation step.
 */
using KSeF.Link.Abstraction;
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.KSeF.Models.Invoice;
using KSeF.Link.Abstraction.KSeF.Models.Requests;
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using KSeF.Link.KSeF.Exceptions;
using KSeF.Link.KSeF.REST.Models;
using KSeF.Link.KSeF.REST.Requests;
using KSeF.Link.KSeF.REST.Responses;
using KSeF.Link.Common;
using Microsoft.Extensions.Logging;
using Role = KSeF.Link.Abstraction.KSeF.Models.Role;

namespace KSeF.Link.KSeF.Implementation;

/// <summary>
/// Klient KSeF
/// </summary>
public sealed class KSeFClient : ClientBase, IKSeFClient
{
    /// <summary>
    /// Kept separately even though the same logger is also handed to ClientBase, so this class can
    /// write its own per-method entries.
    /// </summary>
    private readonly ILogger<KSeFClient> _logger;

    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="logger"></param>
    /// <param name="httpClient"></param>
    public KSeFClient(ILogger<KSeFClient> logger, HttpClient httpClient) : base(logger, httpClient)
    {
        _logger = logger;
    }

    /// <summary>
    /// Status pełnomocnictwa
    /// </summary>
    /// <param name="sessionData">Dane sesji</param>
    /// <param name="referenceNumber">Numer referencyjny</param>
    /// <returns></returns>
    /// <exception cref="SessionException">Wyjątek w przypadku niepowodzenia</exception>
    public async Task<ResponseBase> CredentialsStatusAsync(SessionResponse sessionData, string referenceNumber)
    {
        // The session object is interpolated directly, so what appears in the log is whatever its
        // ToString produces.
        _logger.LogInformation($"Metoda: {nameof(CredentialsStatusAsync)}, Dane sesji: {sessionData}, Numer sesji: {referenceNumber}");
        // Called before the request helper so the session's token is set on the client before the
        // GET is issued. The same pattern appears in every session-bound method below.
        SetSessionToken(sessionData);

        // The reference number is inserted into the path as given, e.g. "abc" gives
        // "{Session}/Ref/abc". A failed call surfaces as SessionException through the second type
        // argument.
        return await ProcessGetJsonRequest<ResponseBase, SessionException>(
            $"{AppRoutes.Session}/Ref/{referenceNumber}");
    }

    /// <summary>
    /// Status sesji interaktywnej
    /// </summary>
    /// <param name="sessionData">Dane sesji</param>
    /// <returns></returns>
    /// <exception cref="SessionException">Wyjątek w przypadku niepowodzenia</exception>
    public async Task<ResponseBase> SessionStatusAsync(SessionResponse sessionData)
    {
        _logger.LogInformation($"Metoda: {nameof(SessionStatusAsync)}, Dane sesji: {sessionData}");
        SetSessionToken(sessionData);

        // Unlike CredentialsStatusAsync, no reference number is needed: the status route alone
        // identifies the session whose token was just set.
        return await ProcessGetJsonRequest<ResponseBase, SessionException>(
            AppRoutes.SessionStatus);
    }

    /// <summary>
    /// Zakończenie bieżącej sesji uwierzytelnienia
    /// </summary>
    /// <param name="sessionData">Dane sesji</param>
    /// <returns></returns>
    /// <exception cref="SessionException">Wyjątek w przypadku niepowodzenia</exception>
    public async Task<ResponseBase> SessionTerminateAsync(SessionResponse sessionData)
    {
        _logger.LogInformation($"Metoda: {nameof(SessionTerminateAsync)}, Dane sesji: {sessionData}");
        SetSessionToken(sessionData);

        // Targets the bare Session route with a GET. Failures, like the other session calls, are
        // reported as SessionException.
        return await ProcessGetJsonRequest<ResponseBase, SessionException>(
            $"{AppRoutes.Session}");
    }

    /// <summary>
    /// Wysyłanie faktury
    /// </summary>
    /// <param name="sessionData">Dane sesji</param>
    /// <param name="invoice">Wysyłana faktura</param>
    /// <returns></returns>
    /// <exception cref="InvoiceSendException">Wyjątek w przypadku niepowodzenia</exception>
    public async Task<ResponseBase> InvoiceSendAsync(SessionResponse sessionData, string invoice)
    {
        _logger.LogInformation($"Metoda: {nameof(InvoiceSendAsync)}, Dane sesji: {sessionData}");
        // The full invoice text goes only to the debug level; the information entry above omits
        // it.
        _logger.LogDebug($"Invoice: [{invoice}]");

        SetSessionToken(sessionData);
        // The session's Encryption travels with the invoice into the request. Only InitTokenAsync
        // fills Encryption, so sessions created by InitSignedAsync pass it unset.
        var request = new InvoiceSendRequest(invoice, sessionData.Encryption);

        // This is the only call in the class sent through the PUT helper. The last argument
        // selects the Interactive request mode that most write operations here use.
        return await ProcessPutJsonRequest<InvoiceSendRequest, ResponseBase, InvoiceSendException>(AppRoutes.Invoice, request, 
            HttpMethodRequest.Interactive);
    }

    /// <summary>
    /// Zapytanie o faktury
    /// </summary>
    /// <param name="sessionData">Dane sesji</param>
    /// <param name="invoice">Wysyłana faktura</param>
    /// <returns></returns>
    /// <exception cref="InvoiceQueryException">Wyjątek w przypadku niepowodzenia</exception>
    public async Task<InvoiceQueryResponse> InvoiceQueryAsync(SessionResponse sessionData, InvoiceQueryRequests invoice)
    {
        _logger.LogInformation($"Metoda: {nameof(InvoiceQueryAsync)}, Dane sesji: {sessionData}, Invoice: {invoice}");

        SetSessionToken(sessionData);

        // Stays null if invoice.Query matches none of the three cases below, in which case the
        // request is sent with a null QueryCriteria.
        InvoiceQueryCriteriaBase? invoiceQueryRequest = null;

        // Stays an empty string when the subject value is not one of the four mapped members.
        var subjectType = string.Empty;

        // Translates the abstraction's subject enum into the string constants the REST request
        // expects.
        switch (invoice.QueryParams.Subject)
        {
            case InvoiceSubject.Subject1:
                subjectType = InvoiceTypeRequest.Subject1;
                break;

            case InvoiceSubject.Subject2:
                subjectType = InvoiceTypeRequest.Subject2;
                break;

            case InvoiceSubject.Subject3:
                subjectType = InvoiceTypeRequest.Subject3;
                break;

            case InvoiceSubject.SubjectAuthorized:
                subjectType = InvoiceTypeRequest.SubjectAuthorized;
                break;
        }

        switch (invoice.Query)
        {
            // Metadane faktury
            case InvoiceQuery.Detail:
                // The "as" cast requires QueryParams to be the detail subtype whenever Query is
                // Detail. Otherwise the cast yields null and the property reads below throw
                // NullReferenceException.
                var invoiceQueryParamsDetail = invoice.QueryParams as InvoiceQueryParamsDetail;

                // When AmountType is NotSpecified, all three amount fields are sent as null.
                // Otherwise the enum name is sent in lower case. Currency codes and invoice types
                // are de-duplicated and turned into strings, and a null list stays null. Empty
                // invoice numbers, reference numbers and subject identifiers become null instead
                // of empty strings. A non-empty SubjectBy or SubjectTo is wrapped in its nested
                // identifier object.
                invoiceQueryRequest = new InvoiceQueryCriteriaDetail
                {
                    SubjectType = subjectType,
                    AmountFrom = invoiceQueryParamsDetail.AmountType == Abstraction.KSeF.Models.Invoice.AmountType.NotSpecified ? null : invoiceQueryParamsDetail.AmountFrom,
                    AmountTo = invoiceQueryParamsDetail.AmountType == Abstraction.KSeF.Models.Invoice.AmountType.NotSpecified ? null : invoiceQueryParamsDetail.AmountTo,
                    AmountType = invoiceQueryParamsDetail.AmountType == Abstraction.KSeF.Models.Invoice.AmountType.NotSpecified ? null : invoiceQueryParamsDetail.AmountType.ToString().ToLower(),
                    CurrencyCodes = invoiceQueryParamsDetail.CurrencyCodes == null ? null : invoiceQueryParamsDetail.CurrencyCodes.Distinct().Select(x => x.ToString()).ToArray(),
                    FaP17Annotation = invoiceQueryParamsDetail.FaP17Annotation,
                    InvoiceNumber = string.IsNullOrEmpty(invoiceQueryParamsDetail.InvoiceNumber) ? null : invoiceQueryParamsDetail.InvoiceNumber,
                    InvoicingDateFrom = invoiceQueryParamsDetail.InvoicingDateFrom,
                    InvoicingDateTo = invoiceQueryParamsDetail.InvoicingDateTo,
                    InvoiceTypes = invoiceQueryParamsDetail.InvoiceTypes == null ? null : invoiceQueryParamsDetail.InvoiceTypes.Distinct().Select(x => x.ToString()).ToArray(),
                    KsefReferenceNumber = string.IsNullOrEmpty(invoiceQueryParamsDetail.KsefReferenceNumber) ? null : invoiceQueryParamsDetail.KsefReferenceNumber,
                    SubjectByIdentifier = string.IsNullOrEmpty(invoiceQueryParamsDetail.SubjectBy) ? null : new SubjectByDefinition
                    {
                        IssuedByIdentifier = new IdentifierDefinition
                        {
                            Identifier = invoiceQueryParamsDetail.SubjectBy
                        }
                    },
                    SubjectToIdentifier = string.IsNullOrEmpty(invoiceQueryParamsDetail.SubjectTo) ? null : new SubjectToDefinition
                    {
                        IssuedToIdentifier = new IdentifierDefinition
                        {
                            Identifier = invoiceQueryParamsDetail.SubjectTo
                        }
                    }
                };
                // Leaving the switch with invoiceQueryRequest set lets all three query kinds share
                // the single POST below.
                break;

            // Przyrostowe odpytanie MDI
            case InvoiceQuery.Incremental:
                // Same precondition as the detail case: QueryParams must be the incremental
                // subtype here. Only the subject type and the two acquisition timestamps are sent.
                var invoiceQueryParamsIncremental = invoice.QueryParams as InvoiceQueryParamsIncremental;
                invoiceQueryRequest = new InvoiceQueryCriteriaIncremental
                {
                    SubjectType = subjectType,
                    AcquisitionTimestampThresholdFrom = invoiceQueryParamsIncremental.AcquisitionTimestampThresholdFrom,
                    AcquisitionTimestampThresholdTo = invoiceQueryParamsIncremental.AcquisitionTimestampThresholdTo
                };
                break;

            // Granularne odpytanie MDI
            case InvoiceQuery.Range:
                // QueryParams must be the range subtype. Only the subject type and the invoicing
                // date window are sent.
                var invoiceQueryParamsRange = invoice.QueryParams as InvoiceQueryParamsRange;
                invoiceQueryRequest = new InvoiceQueryCriteriaRange
                {
                    SubjectType = subjectType,
                    InvoicingDateFrom = invoiceQueryParamsRange.InvoicingDateFrom,
                    InvoicingDateTo = invoiceQueryParamsRange.InvoicingDateTo
                };
                break;
        }

        // Whichever criteria subtype was built is placed in the common request wrapper.
        var request = new InvoiceQueryRequest
        {
            QueryCriteria = invoiceQueryRequest
        };

        // Paging goes into the query string, not the body. For example, PageSize 10 and PageOffset
        // 0 give "{Invoice}/Query?PageSize=10&PageOffset=0". This call uses the Query request mode
        // rather than Interactive.
        return await ProcessPostJsonRequest<InvoiceQueryRequest, InvoiceQueryResponse, InvoiceQueryException>(
            $"{AppRoutes.Invoice}/Query?PageSize={invoice.PageSize}&PageOffset={invoice.PageOffset}", request,
            HttpMethodRequest.Query);
    }

    /// <summary>
    /// Pobieranie statusu złozonej faktury
    /// </summary>
    /// <param name="sessionData">Dane sesji</param>
    /// <param name="elementReferenceNumber">Numer elementu (faktury) referencyjny wygenerowany przez system Api KSeF</param>
    /// <returns></returns>
    /// <exception cref="InvoiceStatusException">Wyjątek w przypadku niepowodzenia</exception>
    public async Task<InvoiceStatusResponse> InvoiceStatusAsync(SessionResponse sessionData, string elementReferenceNumber)
    {
        _logger.LogInformation($"Metoda: {nameof(InvoiceStatusAsync)}, Dane sesji: {sessionData}, Numer elementu (faktury) referencyjny: {elementReferenceNumber}");

        SetSessionToken(sessionData);

        // The element reference number is inserted into the status path unchanged.
        return await ProcessGetJsonRequest<InvoiceStatusResponse, InvoiceStatusException>(
            $"{AppRoutes.Invoice}/Status/{elementReferenceNumber}");
    }

    /// <summary>
    /// Pobieranie faktury
    /// </summary>
    /// <param name="sessionData">Dane sesji</param>
    /// <param name="ksefReferenceNumber">KSeF numer referencyjny faktury.</param>
    /// <returns></returns>
    /// <exception cref="InvoiceGetException">Wyjątek w przypadku niepowodzenia</exception>
    public async Task<ResponseBase> InvoiceGetAsync(SessionResponse sessionData, string ksefReferenceNumber)
    {
        _logger.LogInformation($"Metoda: {nameof(InvoiceGetAsync)}, Dane sesji: {sessionData}, KSeF numer referencyjny faktury: {ksefReferenceNumber}");

        SetSessionToken(sessionData);

        // Fetches by the KSeF reference number; the response is read into the base response type.
        return await ProcessGetJsonRequest<ResponseBase, InvoiceGetException>(
            $"{AppRoutes.Invoice}/Get/{ksefReferenceNumber}");
    }

    /// <summary>
    /// Ukrywa fakturę
    /// </summary>
    /// <param name="sessionData">Dane sesji</param>
    /// <param name="ksefReferenceNumber">KSeF numer referencyjny faktury.</param>
    /// <param name="hidingReason">Powód operacji ukrywania.</param>
    /// <returns></returns>
    /// <exception cref="InvoiceVisibilityRequestException">Wyjątek w przypadku niepowodzenia</exception>
    public async Task<InvoiceVisibilityResponse> InvoiceHideAsync(SessionResponse sessionData, string hidingReason, string ksefReferenceNumber)
    {
        // The parameter order is reason first, then reference number. The log line follows the
        // same order.
        _logger.LogInformation($"Metoda: {nameof(InvoiceHideAsync)}, Dane sesji: {sessionData}, Powód operacji ukrywania: {hidingReason}, KSeF numer referencyjny faktury: {ksefReferenceNumber}");

        SetSessionToken(sessionData);
        // The hide data is nested inside HideRequest, so the serialized body holds a wrapper
        // object around the reason and reference number.
        var request = new InvoiceVisibilityHideRequest
        {
            HideRequest = new InvoiceHideRequest
            {
                HidingReason = hidingReason,
                KsefReferenceNumber = ksefReferenceNumber
            }
        };

        // Posts to "{Invoice}/Hide"; failures raise InvoiceVisibilityRequestException, the same
        // type as InvoiceShowAsync.
        return await ProcessPostJsonRequest<InvoiceVisibilityHideRequest, InvoiceVisibilityResponse, InvoiceVisibilityRequestException>(
            $"{AppRoutes.Invoice}/Hide", request,
            HttpMethodRequest.Interactive);
    }

    /// <summary>
    /// Anuluje flagę ukrywania faktury
    /// </summary>
    /// <param name="sessionData">Dane sesji</param>
    /// <param name="ksefReferenceNumber">KSeF numer referencyjny faktury.</param>
    /// <param name="hidingCancelationReason">Powód operacji anulowania ukrywania faktury.</param>
    /// <returns></returns>
    /// <exception cref="InvoiceVisibilityRequestException">Wyjątek w przypadku niepowodzenia</exception>
    public async Task<InvoiceVisibilityResponse> InvoiceShowAsync(SessionResponse sessionData, string hidingCancelationReason, string ksefReferenceNumber)
    {
        _logger.LogInformation($"Metoda: {nameof(InvoiceShowAsync)}, Dane sesji: {sessionData}, Powód operacji anulowania ukrywania faktury: {hidingCancelationReason}, KSeF numer referencyjny faktury: {ksefReferenceNumber}");

        SetSessionToken(sessionData);
        // Mirrors InvoiceHideAsync but wraps a cancellation reason in ShowRequest, which undoes a
        // previous hide.
        var request = new InvoiceVisibilityShowRequest
        {
            ShowRequest = new InvoiceHideCancelationRequest
            {
                HidingCancelationReason = hidingCancelationReason,
                KsefReferenceNumber = ksefReferenceNumber
            }
        };

        // Posts to "{Invoice}/Show" and shares the response and exception types with the hide
        // call.
        return await ProcessPostJsonRequest<InvoiceVisibilityShowRequest, InvoiceVisibilityResponse, InvoiceVisibilityRequestException>(
            $"{AppRoutes.Invoice}/Show", request,
            HttpMethodRequest.Interactive);
    }

    /// <summary>
    /// Wystawienie żądania identyfikatorów faktur
    /// </summary>
    /// <param name="sessionData">Dane sesji</param>
    /// <param name="ksefReferenceNumbers">Lista numerów faktur</param>
    /// <returns></returns>
    /// <exception cref="PaymentIdentifierRequestException">Wyjątek w przypadku niepowodzenia</exception>
    public async Task<PaymentIdentifierResponse> PaymentIdentifierRequestAsync(SessionResponse sessionData, string[] ksefReferenceNumbers)
    {
        // string.Join requires a non-null array; a null ksefReferenceNumbers throws
        // ArgumentNullException here, before any request is built.
        _logger.LogInformation($"Metoda: {nameof(PaymentIdentifierRequestAsync)}, Dane sesji: {sessionData}, Lista numerów faktur: {string.Join(',', ksefReferenceNumbers)}");

        SetSessionToken(sessionData);

        // The caller's array is sent as the reference number list without filtering or
        // de-duplication.
        var request = new PaymentIdentifierRequest
        {
            KsefReferenceNumberList = ksefReferenceNumbers
        };

        return await ProcessPostJsonRequest<PaymentIdentifierRequest, PaymentIdentifierResponse, PaymentIdentifierRequestException>(
            AppRoutes.PaymentIdentifier, request,
            HttpMethodRequest.Interactive);
    }

    /// <summary>
    /// Weryfikacja statusu żądania uzyskania identyfikatorów faktur
    /// </summary>
    /// <param name="sessionData">Dane sesji</param>
    /// <param name="referenceNumber">Numer referencyjny zlecenia</param>
    /// <returns></returns>
    /// <exception cref="PaymentGetReferenceNumbersException">Wyjątek w przypadku niepowodzenia</exception>
    public async Task<PaymentGetReferenceNumbersResponse> PaymentGetReferenceNumbersAsync(SessionResponse sessionData, string referenceNumber)
    {
        _logger.LogInformation($"Metoda: {nameof(PaymentGetReferenceNumbersAsync)}, Dane sesji: {sessionData}, Numer referencyjny zlecenia: {referenceNumber}");

        SetSessionToken(sessionData);

        // Polls the status of an earlier PaymentIdentifierRequestAsync using the reference number
        // that call returned.
        return await ProcessGetJsonRequest<PaymentGetReferenceNumbersResponse, PaymentGetReferenceNumbersException>(
            $"{AppRoutes.PaymentIdentifier}/Status/{referenceNumber}");
    }

    /// <summary>
    /// Nadawane pełnomocnictwa
    /// </summary>
    /// <param name="sessionData">Dane sesji</param>
    /// <param name="permissions">Pełnomocnictwo</param>
    /// <returns></returns>
    /// <exception cref="CredentialGrantException">Wyjątek w przypadku niepowodzenia</exception>
    public async Task<ResponseBase> CredentialGrantAsync(SessionResponse sessionData, CredentialPermissionRequests permissions)
    {
        _logger.LogInformation($"Metoda: {nameof(CredentialGrantAsync)}, Dane sesji: {sessionData}, Pełnomocnictwo: {permissions}");

        SetSessionToken(sessionData);

        // The identifier type is chosen in two steps. ByIdentifier picks the individual or
        // non-individual person type from IsIndividual; every other permission value uses the
        // token type. The roles bitmask is expanded into a role list and converted with
        // isMainAdded set to true. The revoke call below passes false.
        var request = new CredentialGrantRequest
        {
            GrantCredentials = new CredentialAlter
            {
                CredentialsIdentifier = new IdentifierDefinition
                {
                    Type = permissions.Permission == Abstraction.KSeF.Models.Credential.CredentialPermission.ByIdentifier ? 
                        (permissions.PermissionParams.IsIndividual ? AppSettings.IdentifierDefinition.PersonIdentifierFizycznej :
                            AppSettings.IdentifierDefinition.PersonIdentifierNiefizycznej) :
                            AppSettings.IdentifierDefinition.IdentifierToken,
                    Identifier = permissions.PermissionParams.Identifier
                },
                CredentialsRoleList = permissions.PermissionParams.RolesMask.ToRoleList().ToRoleDefinitionList(isMainAdded: true).ToArray()
            }
        };

        // Posted in Interactive mode to the grant route; failures surface as
        // CredentialGrantException.
        return await ProcessPostJsonRequest<CredentialGrantRequest, ResponseBase, CredentialGrantException>(
            AppRoutes.CredentialGrant, request,
            HttpMethodRequest.Interactive);
    }

    /// <summary>
    /// Odbieranie pełnomocnictw
    /// </summary>
    /// <param name="sessionData">Dane sesji</param>
    /// <param name="permissions">Pełnomocnictwo</param>
    /// <returns></returns>
    /// <exception cref="CredentialRevokeException">Wyjątek w przypadku niepowodzenia</exception>
    public async Task<ResponseBase> CredentialRevokeAsync(SessionResponse sessionData, CredentialPermissionRequests permissions)
    {
        _logger.LogInformation($"Metoda: {nameof(CredentialRevokeAsync)}, Dane sesji: {sessionData}, Pełnomocnictwo: {permissions}");

        SetSessionToken(sessionData);


        // The default label appears first, but C# matches case labels regardless of their order.
        // Context reaches its own branch, and every other permission value takes the default
        // branch.
        switch (permissions.Permission)
        {
            default:
                // Builds the same identifier as CredentialGrantAsync. The only difference is that
                // the role definitions are produced with isMainAdded set to false.
                var requestCredentialSimple = new CredentialRevokeRequest
                {
                    RevokeCredentials = new CredentialAlter
                    {
                        CredentialsIdentifier = new IdentifierDefinition
                        {
                            Type = permissions.Permission == Abstraction.KSeF.Models.Credential.CredentialPermission.ByIdentifier ?
                            (permissions.PermissionParams.IsIndividual ? AppSettings.IdentifierDefinition.PersonIdentifierFizycznej :
                                AppSettings.IdentifierDefinition.PersonIdentifierNiefizycznej) :
                                AppSettings.IdentifierDefinition.IdentifierToken,
                            Identifier = permissions.PermissionParams.Identifier
                        },
                        CredentialsRoleList = permissions.PermissionParams.RolesMask.ToRoleList().ToRoleDefinitionList(isMainAdded:false).ToArray()
                    }
                };

                return await ProcessPostJsonRequest<CredentialRevokeRequest, ResponseBase, CredentialRevokeException>(
                AppRoutes.CredentialRevoke, requestCredentialSimple,
                HttpMethodRequest.Interactive);
            // For Context, the identifier is treated as a token number. No roles are sent, and the
            // request goes to a separate token-revocation route in Query mode.
            case Abstraction.KSeF.Models.Credential.CredentialPermission.Context:
                var requestCredential = new CredentialRevokeTokenRequest()
                {
                    RevokeToken = new TokenDetails
                    {
                        TokenNumber = permissions.PermissionParams.Identifier
                    }
                };

                return await ProcessPostJsonRequest<CredentialRevokeTokenRequest, ResponseBase, CredentialRevokeException>(
                AppRoutes.CredentialRevokeToken, requestCredential,
                HttpMethodRequest.Query);
        }
    }

    /// <summary>
    /// Sprawdzanie pełnomocnictw
    /// </summary>
    /// <param name="sessionData">Dane sesji</param>
    /// <param name="permissions">Pełnomocnictwo</param>
    /// <returns></returns>
    /// <exception cref="CredentialQueryException">Wyjątek w przypadku niepowodzenia</exception>
    public async Task<CredentialQueryResponse> CredentialQueryAsync(SessionResponse sessionData, CredentialPermissionRequests permissions)
    {
        _logger.LogInformation($"Metoda: {nameof(CredentialQueryAsync)}, Dane sesji: {sessionData}, Pełnomocnictwo: {permissions}");

        SetSessionToken(sessionData);

        // Remains null for any permission value other than All, ByIdentifier or Token, and is then
        // sent as a null QueryCriteria.
        CredentialQueryCriteriaBase? criteria = null;
        
        switch (permissions.Permission)
        {
            // All sends no identifier, only the requested result type.
            case Abstraction.KSeF.Models.Credential.CredentialPermission.All:
                criteria = new CredentialQueryCriteriaAll
                {
                    QueryCredentialsTypeResultType = permissions.CredentialTypeResultType
                };
                break;
            case Abstraction.KSeF.Models.Credential.CredentialPermission.ByIdentifier:
                // Unlike the grant and revoke methods, ByIdentifier here always uses one of the
                // two person types. The token type is reserved for the Token case below.
                criteria = new CredentialQueryCriteriaId
                {
                    CredentialsIdentifier = new IdentifierDefinition
                    {
                        Type = permissions.PermissionParams.IsIndividual ? AppSettings.IdentifierDefinition.PersonIdentifierFizycznej :
                            AppSettings.IdentifierDefinition.PersonIdentifierNiefizycznej,
                        Identifier = permissions.PermissionParams.Identifier
                    },
                    QueryCredentialsTypeResultType = permissions.CredentialTypeResultType
                };
                break;
            case Abstraction.KSeF.Models.Credential.CredentialPermission.Token:
                // Uses the same criteria class as ByIdentifier, but with the token identifier
                // type, so the identifier is read as a token number.
                criteria = new CredentialQueryCriteriaId
                {
                    CredentialsIdentifier = new IdentifierDefinition
                    {
                        Type = AppSettings.IdentifierDefinition.IdentifierToken,
                        Identifier = permissions.PermissionParams.Identifier
                    },
                    QueryCredentialsTypeResultType = permissions.CredentialTypeResultType
                };
                break;
        }
        // Whichever criteria were chosen go into one request. All three permission kinds share the
        // same route and exception type.
        var query = new CredentialQueryRequest { QueryCriteria = criteria };
        return await ProcessPostJsonRequest<CredentialQueryRequest, CredentialQueryResponse, CredentialQueryException>(
            AppRoutes.CredentialQuery, query,
            HttpMethodRequest.Interactive);
    }

    /// <summary>
    /// Wyliczanie jednorazowego wewnętrznego identyfikatora faktury na podstawie identyfikatora KSeF
    /// </summary>
    /// <param name="sessionData">Dane sesji</param>
    /// <param name="ksefReferenceNumber">KSeF numer referencyjny faktury.</param>
    /// <returns></returns>
    /// <exception cref="OtherInternalIdException">Wyjątek w przypadku niepowodzenia</exception>
    public async Task<ResponseBase> GenerateInternalIdAsync(SessionResponse sessionData, string ksefReferenceNumber)
    {
        _logger.LogInformation($"Metoda: {nameof(GenerateInternalIdAsync)}, Dane sesji: {sessionData}, KSeF numer referencyjny faktury: {ksefReferenceNumber}");

        SetSessionToken(sessionData);

        // The invoice's reference number is appended to the internal-id route unchanged.
        return await ProcessGetJsonRequest<ResponseBase, OtherInternalIdException>(
            $"{AppRoutes.InternalId}/{ksefReferenceNumber}");
    }

    /// <summary>
    /// Pobieranie UPO potwierdzenia złożenia faktury w wersji XML.
    /// </summary>
    /// <param name="sessionData">Dane sesji</param>
    /// <param name="ksefReferenceNumber">KSeF numer referencyjny faktury.</param>
    /// <returns></returns>
    /// <exception cref="OtherUPOException">Wyjątek w przypadku niepowodzenia</exception>
    public async Task<ResponseBase> GetUpoAsync(SessionResponse sessionData, string ksefReferenceNumber)
    {
        _logger.LogInformation($"Metoda: {nameof(GetUpoAsync)}, Dane sesji: {sessionData}, KSeF numer referencyjny faktury: {ksefReferenceNumber}");

        SetSessionToken(sessionData);

        // Fetches the UPO receipt for one invoice through a GET on the GetUpo route. Failures
        // become OtherUPOException.
        return await ProcessGetJsonRequest<ResponseBase, OtherUPOException>(
            $"{AppRoutes.GetUpo}/{ksefReferenceNumber}");
    }

    /// <summary>
    /// Uwierzytelnienie - etap 1 - weryfikacja identyfikatora i generowanie challenge
    /// </summary>
    /// <param name="identifier">Identyfikator</param>
    /// <returns></returns>
    /// <exception cref="AuthChallengeException">Wyjątek w przypadku niepowodzenia</exception>
    public async Task<AuthChallengeResponse> AuthorisationChallengeAsync(string identifier)
    {
        _logger.LogInformation($"Metoda: {nameof(AuthorisationChallengeAsync)}, Identyfikator: {identifier}");

        // This step runs without a session, so there is no SetSessionToken call. The identifier
        // type comes from AppSettings, and only the identifier itself comes from the caller.
        var challengeRequest = new AuthorisationChallengeRequest
        {
            ContextIdentifier = new IdentifierDefinition
            {
                Type = AppSettings.IdentifierDefinition.IdentifierType,
                Identifier = identifier
            }
        };

        var authChallengeResponse = await ProcessPostJsonRequest<AuthorisationChallengeRequest, AuthChallengeResponse, AuthChallengeException>(AppRoutes.AuthorisationChallenge, challengeRequest,
            HttpMethodRequest.Interactive);

        // The response does not carry the identifier back, so it is copied onto the result;
        // callers then get it together with the challenge.
        authChallengeResponse.Identifier = identifier;

        // A null or empty challenge counts as a failure even though the HTTP call succeeded. That
        // is why the exception is built with HttpStatusCode.OK and a fixed error code instead of a
        // server status.
        if(string.IsNullOrEmpty(authChallengeResponse.Challenge))
        {
            throw new AuthChallengeException(System.Net.HttpStatusCode.OK, new ExceptionDefinition
            {
                ExceptionDetailList = new List<ExceptionDetail>
                {
                    new ExceptionDetail
                    {
                        ExceptionDescription = ExceptionErrors.StatusChallengeEmpty,
                        ExceptionCode = -666,
                    }
                }
            });
        }

        _logger.LogInformation($"Uzyskano dane sesji dla identyfikator: [{identifier}]");
        // Challenge and timestamp are written only at the debug level; the information entry above
        // logs just the identifier.
        _logger.LogDebug($"Uzyskano dane sesji dla identyfikator: [{identifier}], Challenge [{authChallengeResponse.Challenge}], Timestamp: [{authChallengeResponse.Timestamp}]");

        return authChallengeResponse;
    }

    /// <summary>
    /// Uwierzytelnienie - etap 2 - wygenerowanie pliku InitSessionTokenRequest.xml, 
    /// podpisanie pliku podpisem XAdES za pomocą certyfikatu kwalifikowanego pieczęci elektronicznej (lub podpisu osobistego) 
    /// zaszyfrowanie podpisu zgodnie z algorytmem RSAES-PKCS1-v1_5
    /// </summary>
    /// <param name="signedinitRequest">Podpisany XML (plik InitSessionTokenRequest.xml) za pomocą certyfikatu kwalifikowanego pieczęci elektronicznej</param>
    /// <returns></returns>
    /// <exception cref="SessionException">Wyjątek w przypadku niepowodzenia</exception>
    public async Task<SessionResponse> InitSignedAsync(string signedinitRequest)
    {
        // Reading Length means a null signedinitRequest throws NullReferenceException here, before
        // any request is sent.
        _logger.LogInformation($"Metoda: {nameof(InitSignedAsync)}, Length signedinitRequest: {signedinitRequest.Length}");

        // The signed XML string is passed to the XML helper as is; this method neither signs nor
        // encrypts anything itself.
        var authSessionInitResponse = await ProcessXmlRequest<InitSessionResponse, SessionException>(
             $"{AppRoutes.AuthorisationSigned}", signedinitRequest);

        // Flattens the nested reply into SessionResponse: the token text, the context identifier,
        // and the credential role list folded into a bitmask by ToRolesMask. Encryption is not
        // set, so InvoiceSendAsync receives it unset for these sessions.
        var sessionData = new SessionResponse
        {
            Timestamp = authSessionInitResponse.Timestamp,
            ReferenceNumber = authSessionInitResponse.ReferenceNumber,
            SessionToken = authSessionInitResponse.SessionToken.Token,
            Identifier = authSessionInitResponse.SessionToken.Context.ContextIdentifier.Identifier,
            RolesMask = authSessionInitResponse.SessionToken.Context.CredentialsRoleList.ToRolesMask()
        };
        _logger.LogInformation($"Uzyskano dane sesji dla identyfikator: [{sessionData.Identifier}]");
        // The debug entry includes the entire signed request, Base64-encoded through ToBase64.
        _logger.LogDebug($"Uzyskano dane sesji dla identyfikator: [{sessionData.Identifier}], Timestamp [{sessionData.Timestamp}], ReferenceNumber [{sessionData.ReferenceNumber}], RolesMask [{sessionData.RolesMask}], SignedinitRequest [{signedinitRequest.ToBase64()}]");

        return sessionData;
    }

    /// <summary>
    /// Uwierzytelnienie - etap 2 - alternatywna metoda do 2a - signed
    /// </summary>
    /// <param name="signedinitRequest">Podpisany XML (plik InitSessionAuthorisationTokenRequest.xml) za pomocą certyfikatu kwalifikowanego pieczęci elektronicznej</param>
    /// <param name="encryption">Szyfrowanie danych do API</param>
    /// <returns></returns>
    /// <exception cref="SessionException">Wyjątek w przypadku niepowodzenia</exception>
    public async Task<SessionResponse> InitTokenAsync(string signedinitRequest, Abstraction.KSeF.Models.Encryption? encryption = null)
    {
        _logger.LogInformation($"Metoda: {nameof(InitTokenAsync)}, Length signedinitRequest: {signedinitRequest.Length}");

        // Same XML flow as InitSignedAsync, but sent to the token authorisation route.
        var authSessionInitResponse = await ProcessXmlRequest<InitSessionResponse, SessionException>(
             $"{AppRoutes.AuthorisationToken}", signedinitRequest);

        // Identical mapping to InitSignedAsync, plus the optional encryption argument, which
        // defaults to null and is later read by InvoiceSendAsync.
        var sessionData = new SessionResponse
        {
            Timestamp = authSessionInitResponse.Timestamp,
            ReferenceNumber = authSessionInitResponse.ReferenceNumber,
            SessionToken = authSessionInitResponse.SessionToken.Token,
            Identifier = authSessionInitResponse.SessionToken.Context.ContextIdentifier.Identifier,
            RolesMask = authSessionInitResponse.SessionToken.Context.CredentialsRoleList.ToRolesMask(),
            Encryption = encryption
        };
        _logger.LogInformation($"Uzyskano dane sesji tokenem dla identyfikator: [{sessionData.Identifier}]");
        // As in InitSignedAsync, the debug entry includes the whole request, Base64-encoded.
        _logger.LogDebug($"Uzyskano dane sesji tokenem dla identyfikator: [{sessionData.Identifier}], Timestamp [{sessionData.Timestamp}], ReferenceNumber [{sessionData.ReferenceNumber}], RolesMask [{sessionData.RolesMask}], InitTokenRequest [{signedinitRequest.ToBase64()}]");

        return sessionData;
    }

    /// <summary>
    /// Uwierzytelnienie - etap 3 - generowanie tokenu
    /// </summary>
    /// <param name="sessionData">Dane sesji</param>
    /// <param name="description">Opis tokenów wygenerowanych w ramach danej sesji</param>
    /// <param name="rule">Szczegółowe role sesji lub użytkownika</param>
    /// <returns></returns>
    /// <exception cref="GenerateTokenException">Wyjątek w przypadku niepowodzenia</exception>
    public async Task<TokenResponse> GenerateTokenAsync(SessionResponse sessionData, string description, int rule)
    {
        _logger.LogInformation($"Metoda: {nameof(GenerateTokenAsync)}, Dane sesji: {sessionData}, Opis tokenów wygenerowanych: {description}, Szczegółowe role sesji: {rule}");

        // Token generation requires an existing session, so its token is set before the request is
        // built.
        SetSessionToken(sessionData);

        // Collects the detailed roles to request, built by expanding the rule bitmask below.
        var roles = new List<Role>();
        // ToRoleList expands the integer mask into individual roles. Any role without a case below
        // is silently dropped.
        foreach (var role in rule.ToRoleList())
        {
            switch (role)
            {
                // CredentialsManage is not requested itself; it is replaced by the five detailed
                // roles. These adds skip the Contains check, so a role already in the list from an
                // earlier iteration ends up in it twice.
                case Role.CredentialsManage:
                    roles.Add(Role.CredentialRead);
                    roles.Add(Role.InvoiceWrite);
                    roles.Add(Role.InvoiceRead);
                    roles.Add(Role.PaymentConfirmationWrite);
                    roles.Add(Role.Introspection);
                    break;

                case Role.CredentialRead:
                case Role.InvoiceWrite:
                case Role.InvoiceRead:
                case Role.PaymentConfirmationWrite:
                case Role.Introspection:
                    // Single roles are added only once, so the same role arriving from more than
                    // one source does not repeat here.
                    if (!roles.Contains(role))
                    {
                        roles.Add(role);
                    }
                    break;
            }
        }

        // Logs the final role list joined with " | ", e.g. two roles appear as "A | B".
        _logger.LogDebug($"Szczegółowe prawa sesji: [{string.Join(" | ", roles.Select(x => x.ToString()))}]");

        var request = new GenerateTokenRequest
        {
            GenerateToken = new GenerateToken
            {
                Description = $"{sessionData.Identifier}{description}{roles.ToRolesMask()}",
                CredentialsRoleList = roles.ToRoleDefinitionList(true)
            }
        };

        // Posted in Interactive mode to the token route; failures raise GenerateTokenException.
        var response = await ProcessPostJsonRequest<GenerateTokenRequest, TokenResponse, GenerateTokenException>(AppRoutes.GenerateToken, request,
            HttpMethodRequest.Interactive);

        // RolesMask is computed from the role list that was sent, not read from the reply, so it
        // reflects what was requested.
        response.RolesMask = request.GenerateToken.CredentialsRoleList.ToRolesMask();

        // The element reference number from the reply is logged together with the computed mask.
        _logger.LogInformation($"Uzyskano dane sesji dla issue: [{response.ElementReferenceNumber}], Szczegółowe role sesji: {response.RolesMask}]");

        return response;
    }
}
