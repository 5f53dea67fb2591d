/*
 * Exposes KSeF session operations per environment (Test, Demo or Prod) by keeping one service
 * provider per environment, built once in the constructor. Each public method picks the provider
 * for the given environment, resolves IKSeFClient and, for the XML-producing methods,
 * IKSeFDocument. It makes one client call and reduces the response to a string or tuple. Every
 * operation runs inside ExecuteFunctionWithKSeFHandling, so callers see only plain Exception
 * objects with Polish messages, while KSeF and unexpected errors are logged first.
 */
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.KSeF.Models.Responses;
using KSeF.Link.KSeF.Exceptions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace KSeF.Link.KSeF.Implementation
{
    /// <summary>
    /// Implementacja interfejsu IKSeFSimpleClient
    /// </summary>
    public class KSeFSimpleClient : IKSeFSimpleClient
    {
        private readonly ILogger<KSeFSimpleClient> _logger;
        /// <summary>
        /// Filled only by the constructor, so any environment value other than the three registered
        /// makes the indexer throw KeyNotFoundException. That lookup happens inside the wrapped
        /// lambda, so it surfaces as the generic error message.
        /// </summary>
        private readonly ConcurrentDictionary<KSeFEnvironment, IServiceProvider> servicesProviders = new ConcurrentDictionary<KSeFEnvironment, IServiceProvider>();
        public KSeFSimpleClient(ILogger<KSeFSimpleClient> logger)
        {
            _logger = logger;
            AddEnvironmentService(KSeFEnvironment.Test);
            AddEnvironmentService(KSeFEnvironment.Demo);
            AddEnvironmentService(KSeFEnvironment.Prod);
        }

        private void AddEnvironmentService(KSeFEnvironment environment)
        {
            // Both the add and the update branch build a fresh provider, so registering an
            // environment twice replaces its provider instead of keeping the existing one.
            servicesProviders.AddOrUpdate(environment,
                (environment) => KSeFServicesProvider.GetServiceProvider(environment),
                (environment, existingProvider) => KSeFServicesProvider.GetServiceProvider(environment));
        }

        /// <summary>
        /// Implementacja metody pozwalającej na inicjalizację sesji tokenem KSeF
        /// </summary>
        /// <param name="tokenKsef">Token KSeF</param>
        /// <param name="nip">Numer NIP sesji</param>
        public async Task<(string sessionToken, int rolesMask)> KSeFInitTokenAsync(KSeFEnvironment environment, string nip, string tokenKsef)
        {
            return await ExecuteFunctionWithKSeFHandling(async () =>
            {
                var initTokenResult = await servicesProviders[environment].GetRequiredService<IKSeFClient>().InitTokenAsync(tokenKsef, null);

                return (initTokenResult.SessionToken, initTokenResult.RolesMask);
            });
        }

        public async Task<string> AuthorisationChallengeAsync(KSeFEnvironment environment, string nip)
        {
            return await ExecuteFunctionWithKSeFHandling(async () =>
            {
                var serviceProvider = servicesProviders[environment];
                var client = serviceProvider.GetRequiredService<IKSeFClient>();
                var documentService = serviceProvider.GetRequiredService<IKSeFDocument>();

                // The challenge response is not returned as is; the document service turns it into
                // the XML returned to the caller.
                var result = await client.AuthorisationChallengeAsync(nip);

                return documentService.GetInitSignedXml(result);
            });
        }

        public async Task<(string sessionToken, int rolesMask)> InitSignedAsync(KSeFEnvironment environment, string nip, string signedData)
        {
            return await ExecuteFunctionWithKSeFHandling(async () =>
            {
                var initSignedResult = await servicesProviders[environment].GetRequiredService<IKSeFClient>().InitSignedAsync(signedData);
                return (initSignedResult.SessionToken, initSignedResult.RolesMask);
            });
        }

        public async Task<string> KSeFInitTokenGetDataAsync(KSeFEnvironment environment, string nip, string tokenKsef)
        {
            return await ExecuteFunctionWithKSeFHandling(async () =>
            {
                var serviceProvider = servicesProviders[environment];
                var client = serviceProvider.GetRequiredService<IKSeFClient>();
                var documentService = serviceProvider.GetRequiredService<IKSeFDocument>();

                var result = await client.AuthorisationChallengeAsync(nip);

                // Uses the same challenge step as AuthorisationChallengeAsync but builds the
                // token-based init XML from the challenge, the token and the environment.
                return documentService.GetInitTokenXml(result, tokenKsef, environment, null);
            });
        }

        /// <summary>
        /// Implementacja metody sprawdzającej status uwierzytelnienia
        /// </summary>
        /// <param name="ksefToken">Numer tokena KSeF</param>
        /// <param name="referenceNumber">Numer referencyjny uwierzytelnienia</param>
        /// <returns>Status uwierzytelnienia</returns>
        public async Task<(int processingCode, string processingDescription)> CredentialsStatusAsync(KSeFEnvironment environment, string ksefToken, string referenceNumber)
        {
            return await ExecuteFunctionWithKSeFHandling(async () =>
            {
                // The session token is passed by wrapping it in a SessionResponse with only
                // SessionToken set; the same pattern is used for token generation and session
                // termination.
                var credentialsStatus = await servicesProviders[environment].GetRequiredService<IKSeFClient>().CredentialsStatusAsync(new SessionResponse { SessionToken = ksefToken }, referenceNumber);
                // ProcessingCode is nullable; GetValueOrDefault returns 0 when the response
                // carries no code.
                return (credentialsStatus.ProcessingCode.GetValueOrDefault(), credentialsStatus.ProcessingDescription);
            });
        }

        /// <summary>
        /// Implementacja metody generującej token KSeF
        /// </summary>
        /// <param name="ksefToken">Token sesji KSeF</param>
        /// <param name="operationDescription">Opis generowanego tokena</param>
        /// <param name="tokenPermissions">Uprawnienia generowanego tokena</param>
        /// <returns>Token autoryzacyjny, maska ról i numer referencyjny wygenerowanego tokena</returns>
        public async Task<(string sessionToken, int rolesMask, string ksefGeneratedToken)> KSeFGenerateTokenAsync(KSeFEnvironment environment, string ksefToken, string operationDescription, int tokenPermissions)
        {
            return await ExecuteFunctionWithKSeFHandling(async () =>
            {
                var tokenResponse = await servicesProviders[environment].GetRequiredService<IKSeFClient>().GenerateTokenAsync(new SessionResponse { SessionToken = ksefToken }, operationDescription, tokenPermissions);

                // The third tuple element, named ksefGeneratedToken, is taken from
                // ElementReferenceNumber.
                return (tokenResponse.AuthorisationToken, tokenResponse.RolesMask, tokenResponse.ElementReferenceNumber);
            });
        }

        /// <summary>
        /// Implementacja metody kończącej sesję KSeF
        /// </summary>
        /// <returns>Opis zakończenia sesji</returns>
        public async Task<string> KSeFSessionTerminateAsync(KSeFEnvironment environment, string ksefToken)
        {
            return await ExecuteFunctionWithKSeFHandling(async () =>
            {
                var ksefResponse = await servicesProviders[environment].GetRequiredService<IKSeFClient>().SessionTerminateAsync(new SessionResponse { SessionToken = ksefToken });

                return ksefResponse.ProcessingDescription;
            });
        }

        /// <summary>
        /// Implementacja metody wykonującej daną funkcję z obsługą KSeF
        /// </summary>
        /// <typeparam name="T">Typ zwracany przez funkcję</typeparam>
        /// <param name="function">Zadanie asynchroniczne określające wykonywaną operację</param>
        /// <returns>Zadanie asynchroniczne określające zwracaną operację</returns>
        private async Task<T> ExecuteFunctionWithKSeFHandling<T>(Func<Task<T>> function)
        {
            try
            {
                // Awaiting inside the try makes exceptions thrown synchronously by the lambda and
                // faults of its task both reach the catch clauses below.
                return await function();
            }
            catch (AuthChallengeException e) when (e.Details.Any(x => x.Code == 21121))
            {
                throw new Exception($"Brak uprawnień uwierzytelniających wskazane dla użytego certyfikatu.");
            }
            catch (KSeFException e)
            {
                _logger.LogError(e, e.Message);
                // Only the first detail is reported. For example, details [{Description "X", Code
                // 21170}, …] give "Wystąpił kod X - kod 21170", while empty details make
                // FirstOrDefault yield null and the message ends after "kod ".
                throw new Exception($"Wystąpił kod {e.Details.Select(x => $"{x.Description} - kod {x.Code}").FirstOrDefault()}");
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                // Any other failure, such as an unknown environment key, is logged and rethrown
                // with only its message text; the original exception is not set as the inner
                // exception.
                throw new Exception($"Wystąpił błąd {e.Message}, przejdź do dokumentacji projektu aby uzyskać więcej informacji");
            }
        }
    }
}
