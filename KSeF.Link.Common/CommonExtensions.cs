/*
 * Provides the helpers that the link payload chains together: UTF-8 and base64 conversion, Brotli
 * compression, SHA-256 hashing and AES in CBC mode with PKCS7 padding. The KsefLinkEncrypt and
 * KsefLinkDecrypt variants take their IV and key from CommonConstants for the given environment,
 * which defaults to Prod. It also registers writable options for dependency injection and sets
 * shared System.Text.Json options.
 */
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Common.Implementation;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace KSeF.Link.Common;
public static class CommonExtensions
{
    /// <summary>
    /// The factory resolves IOptionsMonitor&lt;T&gt; from the provider, and GetRequiredService
    /// throws when none is registered.
    /// </summary>
    public static void ConfigureWritable<T>(this IServiceCollection services, string section, IConfiguration configuration) where T : class, new()
        => services.AddSingleton<Abstraction.Link.IWritableOptions<T>>(provider => new WritableOptions<T>(configuration, provider.GetRequiredService<Microsoft.Extensions.Options.IOptionsMonitor<T>>(), section));
    #region COMPRESSION
    public static byte[] KsefLinkCompress(this byte[] bytes)
    {
        using var memoryStream = new MemoryStream();
        // The inner using block disposes the BrotliStream before ToArray, which flushes its final
        // compressed bytes into memoryStream; reading earlier would return truncated output.
        using (var brotliStream = new BrotliStream(memoryStream, CompressionLevel.SmallestSize))
            brotliStream.Write(bytes, 0, bytes.Length);

        return memoryStream.ToArray();
    }

    public static byte[] KsefLinkDecompress(this byte[] compressedBytes)
    {
        using var compressedStream = new MemoryStream(compressedBytes);
        using var decompressedStream = new MemoryStream();
        using (var brotliStream = new BrotliStream(compressedStream, CompressionMode.Decompress))
            brotliStream.CopyTo(decompressedStream);

        return decompressedStream.ToArray();
    }
    #endregion

    #region STRING ENCONDING/DECODING
    public static byte[] ToUtf8Bytes(this string s) => Encoding.UTF8.GetBytes(s);
    public static string FromUtf8Bytes(this byte[] b) => Encoding.UTF8.GetString(b);

    public static string ToBase64(this string s) => Convert.ToBase64String(s.ToUtf8Bytes());
    public static string FromBase64(this string s) => Convert.FromBase64String(s).FromUtf8Bytes();
    #endregion

    #region SHA256 AND DATA MASSAGING
    public static byte[] Sha256(this byte[] value)
    {
        using var sha256 = SHA256.Create();
        return sha256.ComputeHash(value);
    }

    /// <summary>
    /// Returns the digest as uppercase hexadecimal, 64 characters for the 32 bytes.
    /// </summary>
    public static string Sha256(this string value) => Convert.ToHexString(value.ToUtf8Bytes().Sha256());
    #endregion

    #region AES
    public static byte[] AesEncrypt(this byte[] value, byte[] iv, byte[] key)
    {
        using var aes = Aes.Create();
        // PKCS7 pads the ciphertext to a multiple of 16 bytes; for example, 20 input bytes give 32
        // cipher bytes, and an exact 16-byte input gains a whole extra block.
        aes.KeySize = 256;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.IV = iv; // Wektor inicjalizacji, ZMIENIC W KAZDYM WYWOLANIU!
        aes.Key = key;

        using var encryptor = aes.CreateEncryptor();
        return encryptor.TransformFinalBlock(value, 0, value.Length);
    }

    public static byte[] AesDecrypt(this byte[] encryptedBytes, byte[] iv, byte[] key)
    {
        using var aes = Aes.Create();
        aes.KeySize = 256;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.IV = iv; // Wektor inicjalizacji, ZMIENIC W KAZDYM WYWOLANIU!
        aes.Key = key;
        using var decryptor = aes.CreateDecryptor();
        return decryptor.TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length);
    }

    /// <summary>
    /// All three arguments are base64 and are decoded to bytes, and the result is base64 too, so
    /// plain text must be base64-encoded first.
    /// </summary>
    public static string AesEncrypt(this string value, string iv, string key)
        => Convert.ToBase64String(Convert.FromBase64String(value).AesEncrypt(Convert.FromBase64String(iv), Convert.FromBase64String(key)));
    /// <summary>
    /// Returns the decrypted bytes as base64 rather than as text; KSeFLinkPayload relies on this to
    /// get the raw key and IV bytes back.
    /// </summary>
    public static string AesDecrypt(this string value, string iv, string key)
        => Convert.ToBase64String(Convert.FromBase64String(value).AesDecrypt(Convert.FromBase64String(iv), Convert.FromBase64String(key))); 
    
    /// <summary>
    /// The IV and key are recomputed from CommonConstants on every call, so a value encrypted for
    /// one environment decrypts only with that same environment.
    /// </summary>
    public static byte[] KsefLinkEncrypt(this byte[] value, KSeFEnvironment env = KSeFEnvironment.Prod)
        => value.AesEncrypt(CommonConstants.DeriveIv(env), CommonConstants.DeriveKey(env));
    public static string KsefLinkEncrypt(this string value, KSeFEnvironment env = KSeFEnvironment.Prod)
        => value.AesEncrypt(Convert.ToBase64String(CommonConstants.DeriveIv(env)), Convert.ToBase64String(CommonConstants.DeriveKey(env)));

    public static byte[] KsefLinkDecrypt(this byte[] value, KSeFEnvironment env = KSeFEnvironment.Prod)
        => value.AesDecrypt(CommonConstants.DeriveIv(env), CommonConstants.DeriveKey(env));
    public static string KsefLinkDecrypt(this string value, KSeFEnvironment env = KSeFEnvironment.Prod)
        => value.AesDecrypt(Convert.ToBase64String(CommonConstants.DeriveIv(env)), Convert.ToBase64String(CommonConstants.DeriveKey(env)));
    #endregion
    /// <summary>
    /// Appends StaticApp.CONSTSALT to the value's ToString text and hashes it, so equal text always
    /// yields the same checksum.
    /// </summary>
    public static string GetChecksum(this object value) => $"{value}{StaticApp.CONSTSALT}".Sha256();

    #region JSON_SERIALIZER
    /// <summary>
    /// Changes the given options in place: enums become names, null properties are omitted, cycles
    /// are ignored instead of throwing, and reading ignores property-name case.
    /// </summary>
    public static void ConfigureJsonSerializerOptions(this System.Text.Json.JsonSerializerOptions options)
    {
        options.WriteIndented = true;
        options.PropertyNameCaseInsensitive = true;
        options.ReferenceHandler = System.Text.Json.Serialization.ReferenceHandler.IgnoreCycles;
        options.DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull;
        options.Converters.Add(new System.Text.Json.Serialization.JsonStringEnumConverter());
    }
    #endregion
}
