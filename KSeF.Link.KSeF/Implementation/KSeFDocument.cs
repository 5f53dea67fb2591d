/*
 * Builds the XML bodies that open a KSeF session. Both public methods start from the same Context
 * element, which holds the challenge, the subject identifier and a fixed document type, and pass
 * it to Document, which wraps it in the root element and declares the namespaces. The token
 * variant first appends an RSA-encrypted token and, when encryption is given, an AES key
 * description, so both follow the context's own children.
 */
using System.Globalization;
using System.Xml.Linq;
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.KSeF.Models;
using KSeF.Link.Abstraction.KSeF.Models.Responses;

namespace KSeF.Link.KSeF.Implementation;

/// <summary>
/// Dokumenty XML inicjalizacji sesji KSeF (InitSessionTokenRequest, InitSessionSignedRequest).
/// </summary>
public sealed class KSeFDocument : IKSeFDocument
{
    /// <summary>
    /// The plain xmlns attribute in Document makes Types the default namespace, so its elements
    /// print without a prefix, while Ns2 and Ns3 print as ns2: and ns3:.
    /// </summary>
    private static readonly XNamespace Types = "http://ksef.mf.gov.pl/schema/gtw/svc/online/types/2021/10/01/0001";
    private static readonly XNamespace Ns2 = "http://ksef.mf.gov.pl/schema/gtw/svc/types/2021/10/01/0001";
    private static readonly XNamespace Ns3 = "http://ksef.mf.gov.pl/schema/gtw/svc/online/auth/request/2021/10/01/0001";
    private static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";

    /// <inheritdoc />
    public string GetInitSignedXml(AuthChallengeResponse authChallenge)
        => Document("InitSessionSignedRequest", Context(authChallenge));

    /// <inheritdoc />
    public string GetInitTokenXml(AuthChallengeResponse authChallenge, string token, KSeFEnvironment environment, Encryption encryption = null)
    {
        // Token = RSA(token|czas wyzwania w ms), kluczem publicznym środowiska.
        var publicKey = KsefExtensions.GetPublicKey(environment);
        // SpecifyKind relabels the timestamp as UTC without shifting it, so a timestamp one second
        // after the Unix epoch gives millis 1000 whatever its Kind; with no timestamp, the current
        // UTC time is used.
        var millis = new DateTimeOffset(DateTime.SpecifyKind(authChallenge.Timestamp ?? DateTime.UtcNow, DateTimeKind.Utc)).ToUnixTimeMilliseconds();
        var context = Context(authChallenge);
        // The invariant culture keeps the milliseconds as bare digits, e.g. "abc|1000" for token
        // abc, before the bytes are encrypted and Base64-encoded.
        context.Add(new XElement(Types + "Token", Convert.ToBase64String($"{token}|{millis.ToString(CultureInfo.InvariantCulture)}".GetBytes().RsaEncrypt(publicKey))));
        if (encryption != null)
        {
            // Size 256 and Bytes 16 are written as fixed values; nothing here compares them with
            // the lengths of encryption.Key or encryption.IV.
            context.Add(new XElement(Types + "Encryption",
                new XElement(Ns2 + "EncryptionKey",
                    new XElement(Ns2 + "Encoding", "Base64"), new XElement(Ns2 + "Algorithm", "AES"), new XElement(Ns2 + "Size", 256),
                    new XElement(Ns2 + "Value", encryption.Key.RsaEncrypt(publicKey))),
                new XElement(Ns2 + "EncryptionInitializationVector",
                    new XElement(Ns2 + "Encoding", "Base64"), new XElement(Ns2 + "Bytes", 16), new XElement(Ns2 + "Value", encryption.IV)),
                new XElement(Ns2 + "EncryptionAlgorithmKey",
                    new XElement(Ns2 + "Algorithm", "RSA"), new XElement(Ns2 + "Mode", "ECB"), new XElement(Ns2 + "Padding", "PKCS#1")),
                new XElement(Ns2 + "EncryptionAlgorithmData",
                    new XElement(Ns2 + "Algorithm", "AES"), new XElement(Ns2 + "Mode", "CBC"), new XElement(Ns2 + "Padding", "PKCS#7"))));
        }
        return Document("InitSessionTokenRequest", context);
    }

    /// <summary>
    /// The xsi:type value names the ns2 prefix as plain text, so it resolves only because Document
    /// declares xmlns:ns2 on the root.
    /// </summary>
    private static XElement Context(AuthChallengeResponse authChallenge)
        => new(Ns3 + "Context",
            new XElement(Types + "Challenge", authChallenge.Challenge),
            new XElement(Types + "Identifier", new XAttribute(Xsi + "type", "ns2:SubjectIdentifierByCompanyType"),
                new XElement(Ns2 + "Identifier", authChallenge.Identifier)),
            new XElement(Types + "DocumentType",
                new XElement(Ns2 + "Service", "KSeF"),
                new XElement(Ns2 + "FormCode",
                    new XElement(Ns2 + "SystemCode", "FA (2)"), new XElement(Ns2 + "SchemaVersion", "1-0E"),
                    new XElement(Ns2 + "TargetNamespace", "http://crd.gov.pl/wzor/2023/06/29/12648/"), new XElement(Ns2 + "Value", "FA"))));

    private static string Document(string root, XElement context)
    {
        var document = new XDocument(new XDeclaration("1.0", "utf-8", null),
            new XElement(Ns3 + root,
                new XAttribute(XNamespace.Xmlns + "ns2", Ns2), new XAttribute(XNamespace.Xmlns + "ns3", Ns3),
                new XAttribute(XNamespace.Xmlns + "xsi", Xsi), new XAttribute("xmlns", Types.NamespaceName),
                context));
        // XDocument.ToString leaves out the declaration, so it is written by hand: <?xml
        // version="1.0" encoding="utf-8"?>, then the platform newline, then the indented root.
        return $"{document.Declaration}{Environment.NewLine}{document.Root}";
    }
}
