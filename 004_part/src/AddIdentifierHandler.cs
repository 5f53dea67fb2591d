using Microsoft.Extensions.Logging;
using KSeF.Link.Abstraction.Link;
using KSeF.Link.Abstraction.Link.Models;
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Common.Models.Settings;
using KSeF.Link.Daemon.Models.Requests;
using Rebus.Handlers;
using KSeF.Link.Daemon.Models;

/// <summary>
/// Handler for <see cref="AddIdentifierRequest"/> messages.
/// </summary>
/// <param name="logger">Logger for logging messages.</param>
/// <param name="_bus">The bus for handling messages.</param>
/// <param name="credentials">Credentials settings</param>
/// <param name="_simpleClient">Client of the e-invoicing service</param>
public sealed class AddIdentifierHandler(ILogger<AddIdentifierHandler> logger, Bus _bus, IWritableOptions<Credentials> credentials, IKSeFSimpleClient _simpleClient) : IHandleMessages<AddIdentifierRequest>
{
    private readonly ILogger<AddIdentifierHandler> _logger = logger;
    private readonly Bus _bus = _bus;
    private readonly IWritableOptions<Credentials> _credentials = credentials;
    private readonly IKSeFSimpleClient _simpleClient = _simpleClient;

    /// <summary>
    /// Handles the AddIdentifierRequest by adding a new identifier and sending
    /// a response.
    /// </summary>
    /// <param name="message">The AddIdentifierRequest message.</param>
    /// <returns>A task that completes when the request is handled.</returns>
    public async Task Handle(AddIdentifierRequest message)
    {
        _logger.LogInformation($"{DateTime.Now.ToString(LogMessages.DateFormat)} Bus {_bus.GetBus()} - on request");

        // A missing credentials list means nothing is added and no reply is sent.
        var keyValue = _credentials.Value.KsefCredentials;
        // A taxpayer already listed is skipped without any reply, so the caller gets no answer for
        // a duplicate.
        if (keyValue == null || keyValue.Exists(p => p.TaxIdNumber.Equals(message.TaxIdNumber)))
            return;
        // The token and encryption key are fetched before anything is stored; if either call
        // throws, no credential is saved and no reply is sent.
        var token = await _simpleClient.GetAuthorizationTokenByCredential(message.TaxIdNumber, message.AuthToken, message.KSeFEnvironment);
        var keyValueKsef = await _simpleClient.GetEncriptionKeyByCredentials(message.KSeFEnvironment);
        // The list read from the current settings is changed in place, then written back whole
        // below.
        keyValue.Add(new KsefCredential
        {
            Key = keyValueKsef.Key,
            Salt = keyValueKsef.Salt,
            IV = keyValueKsef.IV,
            KsefToken = token.Item1,
            TokenValidDate = token.Item2,
            AuthToken = message.AuthToken,
            TaxIdNumber = message.TaxIdNumber,
            KSeFEnvironment = message.KSeFEnvironment.ToString()
        });
        // Persists the extended list through the writable options.
        _credentials.Update(cred =>
        {
            cred.KsefCredentials = keyValue;
        });
        // Success is replied only on this path; the early returns above reply nothing.
        await _bus.GetBus().Reply(new OperationResultResponse { Success = true, ErrorMessage = null });
    }
}
