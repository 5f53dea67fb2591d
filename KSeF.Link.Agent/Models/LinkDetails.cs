using System.Text.Json.Serialization;

namespace KSeF.Link.Agent.Models;

/// <summary>
/// Informacje Agenta używane w poleceniu <see cref="AgentCommand"/>
/// </summary>
public record LinkDetails(string SN, string Env, string Via, string? Id, string NS, string Secret, string AesIV, string AesKey, string? Result);
