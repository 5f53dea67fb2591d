/*
 * Response pairing a token string with an array of identifiers.
 */
namespace KSeF.Link.Daemon.Models.Responses;

public class TokenResponse
{
    public string Token { get; set; }
    public Identifier[] Identifiers { get; set; }
}
