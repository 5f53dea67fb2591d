/*
 * Declares string wrapping and unwrapping, with the AES IV and key supplied as strings.
 */
namespace KSeF.Link.Abstraction.Link
{
    public interface IPayload
    {
        void SetAesPair(string iv, string key);
        string Wrap(string message);
        string Unwrap(string encryptedMessage);
    }
}
