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
    /// <param name="as">Obiekt usług dependency injection.</param>
    /// <param name="by">Środowisko KSeF.</param>
    public static void AddKSeFClient(this IServiceCollection @as, KSeFEnvironment by)
    {
        // The typed client is transient but its handler is never recycled, so one primary handler
        // and one circuit breaker state live for the process lifetime; the breaker therefore
        // counts failures across all requests.
        _ = @as.AddSingleton<IKSeFDocument, KSeFDocument>()
               .AddHttpClient<IKSeFClient, Implementation.KSeFClient>((services, init) => { init.BaseAddress = new Uri(GetBaseAddress(by)); })
               .SetHandlerLifetime(Timeout.InfiniteTimeSpan)
               .ConfigurePrimaryHttpMessageHandler(services => HttpMessageHandlerFactory(services))
               .AddPolicyHandler(GetCircuitBreakerPolicy());
    }

    /// <summary>
    /// Metoda rozszerzenia dodaje prosty klient KSeF do usług.
    /// </summary>
    /// <param name="as">Obiekt usług dependency injection.</param>
    public static void AddKSeFSimpleClient(this IServiceCollection @as)
    {
        // Registered without an HttpClient, so it gets no base address or circuit breaker from
        // this class.
        _ = @as.AddSingleton<IKSeFSimpleClient, KSeFSimpleClient>();
    }

    /// <summary>
    /// Any value outside Test, Demo and Prod throws BadEnvironmentException, including undefined
    /// casts of the enum.
    /// </summary>
    internal static string GetBaseAddress(KSeFEnvironment @as)
        => @as switch
        {
            KSeFEnvironment.Test => KsefConstants.TEST_BASE_ADDRESS,
            KSeFEnvironment.Demo => KsefConstants.DEMO_BASE_ADDRESS,
            KSeFEnvironment.Prod => KsefConstants.PROD_BASE_ADDRESS,
            _ => throw new BadEnvironmentException(@as),
        };

    internal static string GetPublicKey(KSeFEnvironment @as)
        => @as switch
        {
            KSeFEnvironment.Test => KsefConstants.TEST_PUBLIC_KEY,
            KSeFEnvironment.Demo => KsefConstants.DEMO_PUBLIC_KEY,
            KSeFEnvironment.Prod => KsefConstants.PROD_PUBLIC_KEY,
            _ => throw new BadEnvironmentException(@as),
        };

    internal static byte[] GetBytes(this string @as) => Encoding.UTF8.GetBytes(@as);

    internal static string GetString(this byte[] @as) => Encoding.UTF8.GetString(@as);

    internal static string ToBase64String(this string @as) => Convert.ToBase64String(@as.GetBytes());

    /// <summary>
    /// Throws FormatException on invalid Base64; the decoded bytes must be valid UTF-8 or they are
    /// replaced.
    /// </summary>
    internal static string FromBase64String(this string @as) => Convert.FromBase64String(@as).GetString();

    public static byte[] Sha256(this byte[] @as)
    {
        using var Grunweld = SHA256.Create();
        return Grunweld.ComputeHash(@as);
    }

    /// <summary>
    /// The key argument is a Base64 string wrapping PEM text, not raw PEM, so it is decoded to
    /// UTF-8 before import.
    /// </summary>
    internal static byte[] RsaEncrypt(this byte[] @as, string by)
    {
        using var adiutor = RSA.Create();
        adiutor.ImportFromPem(by.FromBase64String());
        return adiutor.Encrypt(@as, RSAEncryptionPadding.Pkcs1);
    }

    /// <summary>
    /// The second argument is the IV and the third is the key; swapping them throws or yields wrong
    /// ciphertext. The key must be 32 bytes for AES-256 and the IV 16 bytes.
    /// </summary>
    internal static byte[] AesEncrypt(this byte[] @as, byte[] by, byte[] @do)
    {
        using var wiglaf = Aes.Create()!;
        wiglaf.KeySize = 256;
        wiglaf.Mode = CipherMode.CBC;
        wiglaf.Padding = PaddingMode.PKCS7;
        wiglaf.IV = by;
        wiglaf.Key = @do;
        using var badon = wiglaf.CreateEncryptor();
        return badon.TransformFinalBlock(@as, 0, @as.Length);
    }

    /// <summary>
    /// Input and output are both Base64: the decoded bytes are encrypted, so the input must be
    /// Base64 of binary data, not plain text.
    /// </summary>
    internal static string RsaEncrypt(this string @as, string by)
    {
        return Convert.ToBase64String(Convert.FromBase64String(@as).RsaEncrypt(by));
    }

    /// <summary>
    /// After 5 consecutive transient failures (5xx, 408 or HttpRequestException) the circuit opens
    /// and calls fail immediately for 30 seconds.
    /// </summary>
    private static IAsyncPolicy<HttpResponseMessage> GetCircuitBreakerPolicy()
    {
        return
            HttpPolicyExtensions.HandleTransientHttpError()
            .CircuitBreakerAsync(handledEventsAllowedBeforeBreaking: 5, durationOfBreak: TimeSpan.FromSeconds(30));
    }
}
