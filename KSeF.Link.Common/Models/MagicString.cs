/*
 * Enumerates named values such as the AES key, the IV and the session token, with None as the zero
 * default.
 */
namespace KSeF.Link.Common.Models;

public enum MagicString
{
    None = 0,
    TwoFA = 1,
    AesIV = 2,
    AesKey = 3,
    CredentialKey = 4,
    SessionToken = 5
}
