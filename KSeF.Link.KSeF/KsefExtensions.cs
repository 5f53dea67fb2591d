/*
 * Registers the KSeF client services in a dependency injection container and supplies the helpers
 * they share: base addresses and public keys for each environment, UTF-8 and Base64 conversion,
 * SHA-256 hashing, and RSA and AES encryption. AddKSeFClient wires up a typed HttpClient that
 * takes its base address from GetBaseAddress and sends its requests through a circuit breaker. The
 * string overload of RsaEncrypt decodes Base64 input, encrypts it with a public key that is itself
 * Base64-encoded PEM text, and returns Base64 again.
 */
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.KSeF.Exceptions;
using KSeF.Link.KSeF.Implementation;
using Microsoft.Extensions.DependencyInjection;
using Polly;
using Polly.Extensions.Http;
using System.Security.Cryptography;
using System.Text;

namespace KSeF.Link.KSeF;

/// <summary>
/// Klasa rozszerzenia dla usług KSeF.
/// </summary>
public static partial class KsefExtensions
{
    /// <summary>
    /// Czy szyfrować komunikację z KSeF.
    /// <para>Wartość stała - true</para>
    /// </summary>
    public static readonly bool UseEncryption = true;

    /// <summary>
    /// Metoda rozszerzenia dodaje klienta KSeF do usług.
    /// </summary>
    /// <param name="services">Obiekt usług dependency injection.</param>
    /// <param name="environment">Środowisko KSeF.</param>
    public static void AddKSeFClient(this IServiceCollection services, KSeFEnvironment environment)
    {
        // GetBaseAddress runs inside the configuration callback, so an unknown environment throws
        // when the client is created, not when it is registered. The infinite handler lifetime
        // stops the factory from rotating the primary handler.
        _ = services.AddSingleton<IKSeFDocument, KSeFDocument>()
               .AddHttpClient<IKSeFClient, Implementation.KSeFClient>((services, client) => { client.BaseAddress = new Uri(GetBaseAddress(environment)); })
               .SetHandlerLifetime(Timeout.InfiniteTimeSpan)
               .ConfigurePrimaryHttpMessageHandler(services => HttpMessageHandlerFactory(services))
               .AddPolicyHandler(GetCircuitBreakerPolicy());
    }

    /// <summary>
    /// Metoda rozszerzenia dodaje prosty klient KSeF do usług.
    /// </summary>
    /// <param name="services">Obiekt usług dependency injection.</param>
    public static void AddKSeFSimpleClient(this IServiceCollection services)
    {
        _ = services.AddSingleton<IKSeFSimpleClient, KSeFSimpleClient>();
    }

    /// <summary>
    /// Any value outside the three listed environments, such as an integer cast to the enum, throws
    /// BadEnvironmentException instead of falling back to a default.
    /// </summary>
    internal static string GetBaseAddress(KSeFEnvironment environment)
        => environment switch
        {
            KSeFEnvironment.Test => KsefConstants.TEST_BASE_ADDRESS,
            KSeFEnvironment.Demo => KsefConstants.DEMO_BASE_ADDRESS,
            KSeFEnvironment.Prod => KsefConstants.PROD_BASE_ADDRESS,
            _ => throw new BadEnvironmentException(environment),
        };

    /// <summary>
    /// Each key is a Base64 string of PEM text, and RsaEncrypt decodes it before importing it.
    /// </summary>
    internal static string GetPublicKey(KSeFEnvironment environment)
        => environment switch
        {
            KSeFEnvironment.Test => KsefConstants.TEST_PUBLIC_KEY,
            KSeFEnvironment.Demo => KsefConstants.DEMO_PUBLIC_KEY,
            KSeFEnvironment.Prod => KsefConstants.PROD_PUBLIC_KEY,
            _ => throw new BadEnvironmentException(environment),
        };

    internal static byte[] GetBytes(this string text) => Encoding.UTF8.GetBytes(text);

    internal static string GetString(this byte[] bytes) => Encoding.UTF8.GetString(bytes);

    internal static string ToBase64String(this string text) => Convert.ToBase64String(text.GetBytes());

    internal static string FromBase64String(this string base64) => Convert.FromBase64String(base64).GetString();

    public static byte[] Sha256(this byte[] data)
    {
        using var sha256 = SHA256.Create();
        return sha256.ComputeHash(data);
    }

    internal static byte[] RsaEncrypt(this byte[] data, string publicKey)
    {
        using var rsa = RSA.Create();
        rsa.ImportFromPem(publicKey.FromBase64String());
        // PKCS#1 v1.5 padding limits the input to the key size in bytes minus 11, for example 245
        // bytes for a 2048-bit key, and longer data throws a CryptographicException.
        return rsa.Encrypt(data, RSAEncryptionPadding.Pkcs1);
    }

    internal static byte[] AesEncrypt(this byte[] data, byte[] iv, byte[] key)
    {
        using var aes = Aes.Create()!;
        aes.KeySize = 256;
        // CBC with PKCS7 always adds padding, so the output rounds up to the next 16-byte block:
        // 20 bytes give 32, and 32 bytes give 48. The iv must be 16 bytes.
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.IV = iv;
        aes.Key = key;
        using var encryptor = aes.CreateEncryptor();
        return encryptor.TransformFinalBlock(data, 0, data.Length);
    }

    internal static string RsaEncrypt(this string base64, string publicKey)
    {
        return Convert.ToBase64String(Convert.FromBase64String(base64).RsaEncrypt(publicKey));
    }

    /// <summary>
    /// Five handled failures in a row (5xx, 408 or HttpRequestException) open the circuit for 30
    /// seconds, and during that time calls fail with BrokenCircuitException without being sent.
    /// </summary>
    private static IAsyncPolicy<HttpResponseMessage> GetCircuitBreakerPolicy()
    {
        return
            HttpPolicyExtensions.HandleTransientHttpError()
            .CircuitBreakerAsync(handledEventsAllowedBeforeBreaking: 5, durationOfBreak: TimeSpan.FromSeconds(30));
    }
}
