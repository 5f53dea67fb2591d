/*
 * Sends GET, POST, PUT and plain-text requests through one HttpClient and turns each reply into a
 * typed result or a typed KSeFException. Every request method hands its response to
 * ProcessResponse. On success it deserializes JSON with the shared options, or builds TResponse
 * from parsed CSV. On failure it builds TException by reflection from the service's error body.
 * The session token lives in the client's default headers, so SetSessionToken must run before
 * calls that need it, and it affects every later request on this client.
 */
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using KSeF.Link.KSeF.Exceptions;
using KSeF.Link.KSeF.REST.Responses;
using Microsoft.Extensions.Logging;
using System.Net.Http.Json;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace KSeF.Link.KSeF.Implementation
{
  /// <summary>
  /// Base client
  /// </summary>
  public abstract class ClientBase
  {
    /// <summary>
    /// Logging
    /// </summary>
    private readonly ILogger<KSeFClient> _logger;
    /// <summary>
    /// HttpClient
    /// </summary>
    private readonly HttpClient _httpClient;
    /// <summary>
    /// Json options
    /// </summary>
    private readonly JsonSerializerOptions _jsonOptions = new()
    {
      WriteIndented = true,
      PropertyNameCaseInsensitive = true,
      ReferenceHandler = ReferenceHandler.IgnoreCycles,
      PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
      DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
      Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
      TypeInfoResolver = JsonTypeInfoResolver
                              .Combine(KSeFContext.Default, new DefaultJsonTypeInfoResolver())
    };

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="logger"></param>
    /// <param name="httpClient"></param>
    internal ClientBase(ILogger<KSeFClient> logger, HttpClient httpClient)
    {
      _logger = logger;
      // The client is shared state: SetSessionToken changes its default headers, and
      // ProcessResponse reads its BaseAddress when reporting a missing reply.
      _httpClient = httpClient;
    }

    /// <summary>
    /// Setup auth token before action request
    /// </summary>
    /// <param name="sessionResponse"></param>
    protected void SetSessionToken(SessionResponse sessionResponse)
    {
      _logger.LogDebug($"SET SESSION TOKEN {sessionResponse}");
      // Removing the header first keeps a single value, because Add would otherwise append a
      // second token to the existing one.
      _httpClient.DefaultRequestHeaders.Remove("SessionToken");
      // A null or empty token leaves the header absent, so later requests go out without a session
      // token.
      if (!string.IsNullOrEmpty(sessionResponse.SessionToken))
      {
        _httpClient.DefaultRequestHeaders.Add("SessionToken", sessionResponse.SessionToken);
      }
    }

    /// <summary>
    /// Process GET request
    /// </summary>
    /// <typeparam name="TResponse"></typeparam>
    /// <typeparam name="TException"></typeparam>
    /// <param name="requestPath"></param>
    /// <returns></returns>
    /// <exception cref="ApiException"></exception>
    protected async Task<TResponse> ProcessGetJsonRequest<TResponse, TException>(string requestPath)
      where TException : KSeFException
    {
      // The using keeps the response alive until ProcessResponse has finished reading the body,
      // then disposes it.
      using var response = await _httpClient.GetAsync(requestPath);
      return await ProcessResponse<TResponse, TException>(response, requestPath);
    }

    /// <summary>
    /// Process POST request
    /// </summary>
    /// <typeparam name="TRequest"></typeparam>
    /// <typeparam name="TResponse"></typeparam>
    /// <typeparam name="TException"></typeparam>
    /// <param name="requestPath"></param>
    /// <param name="request"></param>
    /// <param name="mediaType"></param>
    /// <returns></returns>
    /// <exception cref="ApiException"></exception>
    protected async Task<TResponse> ProcessPostJsonRequest<TRequest, TResponse, TException>(string requestPath, TRequest request, string mediaType = "application/json")
        where TException : KSeFException
    {
      using var content = new StringContent(JsonSerializer.Serialize(request), System.Text.Encoding.UTF8, mediaType);
      // StringContent appends "; charset=utf-8" to the Content-Type, and clearing CharSet sends
      // the bare media type, e.g. "application/json".
      content.Headers.ContentType!.CharSet = null;
      // The content and the response are both disposed only after the awaited processing
      // completes.
      using var response = await _httpClient.PostAsync(requestPath, content);
      return await ProcessResponse<TResponse, TException>(response, requestPath);
    }

    /// <summary>
    /// Process PUT request
    /// </summary>
    /// <typeparam name="TRequest"></typeparam>
    /// <typeparam name="TResponse"></typeparam>
    /// <typeparam name="TException"></typeparam>
    /// <param name="requestPath"></param>
    /// <param name="request"></param>
    /// <param name="mediaType"></param>
    /// <returns></returns>
    /// <exception cref="ApiException"></exception>
    protected async Task<TResponse> ProcessPutJsonRequest<TRequest, TResponse, TException>(string requestPath, TRequest request, string mediaType = "application/json")
        where TException : KSeFException
    {
      using var content = new StringContent(JsonSerializer.Serialize(request), System.Text.Encoding.UTF8, mediaType);
      content.Headers.ContentType!.CharSet = null;
      // Mirrors the POST path step for step, changing only the HTTP verb.
      using var response = await _httpClient.PutAsync(requestPath, content);
      return await ProcessResponse<TResponse, TException>(response, requestPath);
    }

    /// <summary>
    /// Process XML request
    /// </summary>
    /// <typeparam name="TResponse"></typeparam>
    /// <typeparam name="TException"></typeparam>
    /// <param name="requestPath"></param>
    /// <param name="encryptedInvoice"></param>
    /// <returns></returns>
    /// <exception cref="ApiException"></exception>
    protected async Task<TResponse> ProcessXmlRequest<TResponse, TException>(string requestPath, string encryptedInvoice)
      where TException : KSeFException
    {
      using HttpContent content = new StringContent(encryptedInvoice);
      // The payload is sent as a raw string, and StringContent without a media type labels it
      // text/plain with a UTF-8 charset.
      using var response = await _httpClient.PostAsync(requestPath, content);
      return await ProcessResponse<TResponse, TException>(response, requestPath);
    }
    /// <summary>
    /// Process response
    /// </summary>
    /// <typeparam name="TResponse"></typeparam>
    /// <typeparam name="TException"></typeparam>
    /// <param name="response"></param>
    /// <param name="requestPath"></param>
    /// <returns></returns>
    /// <exception cref="ApiException"></exception>
    private async Task<TResponse> ProcessResponse<TResponse, TException>(HttpResponseMessage? response, string requestPath)
      where TException : KSeFException
    {
      _logger.LogDebug($"PROCESS {requestPath}");
      // A null response or a 405 skips typed handling and falls through to the ApiException at the
      // end.
      if (response != null && response.StatusCode != System.Net.HttpStatusCode.MethodNotAllowed)
      {
        if (response.IsSuccessStatusCode)
        {
          // CSV replies are not JSON, so they take a separate path through a TResponse
          // constructor.
          if (response.Content.Headers.ContentType!.MediaType == "text/csv")
          {
            var text = await response.Content.ReadAsStringAsync();
            // TResponse needs a public constructor taking an int and the ParseCsv result. The
            // status passed is the literal 200, whatever the actual 2xx code was.
            return (TResponse)Activator.CreateInstance(typeof(TResponse), 200, text.ParseCsv())!;
          }

          // Property names match case-insensitively. A body of JSON null still returns null
          // despite the null-forgiving operator.
          return (await response.Content.ReadFromJsonAsync<TResponse>(_jsonOptions))!;
        }
        else
        {
          // The error body is expected in the ExceptionResponse shape, and its Exception property
          // becomes the definition handed to TException.
          var exception = await response.Content.ReadFromJsonAsync<ExceptionResponse>(_jsonOptions);
          // Reflection looks up a (HttpStatusCode, ExceptionDefinition) constructor at runtime. A
          // TException without one fails with a missing-method error only when an error reply
          // arrives.
          throw (TException)Activator.CreateInstance(typeof(TException), response.StatusCode, exception!.Exception!)!;
        }
      }

      // For a 405, the base URI is reported as the service context, the request path as the
      // service name, and "No response" as the detail.
      throw new ApiException(response!.StatusCode, _httpClient.BaseAddress!.AbsoluteUri, requestPath, "No response");
    }
  }
}
