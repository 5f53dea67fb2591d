/*
 * Keeps an AES IV and key in their Prod-encrypted base64 form and uses them to turn a message into
 * base64 ciphertext and back. SetAesPair must run first, because null fields reach
 * Convert.FromBase64String, which throws.
 */
using KSeF.Link.Abstraction.KSeF;

namespace KSeF.Link.Common.Implementation;
public class KSeFLinkPayload : Abstraction.Link.IPayload
{
    string? aesIv;
    string? aesKey;

    public KSeFLinkPayload(){}
    public void SetAesPair(string iv, string key)
    {
        aesIv = iv;
        aesKey = key;
    }
    /// <summary>
    /// The order is UTF-8, then Brotli compression, then encryption; Unwrap undoes these steps in
    /// reverse.
    /// </summary>
    public string Wrap(string message)
    {
        var bytes = message.ToUtf8Bytes();

        // Convert the base64-encoded AES key and IV to byte arrays.
        byte[] key = Convert.FromBase64String(aesKey?.KsefLinkDecrypt(KSeFEnvironment.Prod)!);
        byte[] iv = Convert.FromBase64String(aesIv?.KsefLinkDecrypt(KSeFEnvironment.Prod)!);

        byte[] compressed = bytes.KsefLinkCompress();
        return Convert.ToBase64String(compressed.AesEncrypt(iv, key));
    }

    public string Unwrap(string encryptedMessage)
    {
        var bytes = Convert.FromBase64String(encryptedMessage);

        byte[] key = Convert.FromBase64String(aesKey?.KsefLinkDecrypt(KSeFEnvironment.Prod)!);
        byte[] iv = Convert.FromBase64String(aesIv?.KsefLinkDecrypt(KSeFEnvironment.Prod)!);

        byte[] decompressed = bytes.AesDecrypt(iv, key).KsefLinkDecompress();
        return decompressed.FromUtf8Bytes();
    }
}
