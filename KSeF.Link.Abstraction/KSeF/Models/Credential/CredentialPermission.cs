/*
 * Lists kinds of credential permission as implicit values starting from zero.
 */
namespace KSeF.Link.Abstraction.KSeF.Models.Credential
{
    public enum CredentialPermission
    {
        Unknown,
        NIP,
        PESEL,
        Token,
        All,
        ByIdentifier,
        Context
    }
}
