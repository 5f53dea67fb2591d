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
    public string Wrap(string s)
    {
        var bytes = s.ToUtf8Bytes();

        // Convert the base64-encoded AES key and IV to byte arrays.
        byte[] key = Convert.FromBase64String(aesKey?.KsefLinkDecrypt(KSeFEnvironment.Prod)!);
        byte[] iV = Convert.FromBase64String(aesIv?.KsefLinkDecrypt(KSeFEnvironment.Prod)!);

        byte[] compressed = bytes.KsefLinkCompress();
        var cleanBase64 = Convert.ToBase64String(compressed.AesEncrypt(iV, key));

        return cleanBase64;
    }

    public string Unwrap(string s)
    {
        var bytes = Convert.FromBase64String(s);

        byte[] key = Convert.FromBase64String(aesKey?.KsefLinkDecrypt(KSeFEnvironment.Prod)!);
        byte[] iV = Convert.FromBase64String(aesIv?.KsefLinkDecrypt(KSeFEnvironment.Prod)!);

        byte[] decompress = bytes.AesDecrypt(iV, key).KsefLinkDecompress();
        var cleanBase64 = decompress.FromUtf8Bytes();
        return cleanBase64;
    }
}
