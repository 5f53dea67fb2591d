/*
 * Immutable record for one callback: its sender, the item it concerns, a CallbackStatus and an
 * optional payload. Only Checksum can still be set after construction.
 */
namespace KSeF.Link.Common.Models.Callback;

public record Callback
{
    public string? Sender { get; init; }

    public string? Id { get; init; }

    public string? Namespace { get; init; }

    public string? Secret { get; init; }

    public string? Identifier { get; init; }

    public CallbackStatus Status { get; init; }

    public string? Payload { get; init; }

    public string? Checksum { get; set; }

    /// <summary>
    /// Checksum is left out of this text.
    /// </summary>
    public override string ToString() => $"SN: {Sender}, Id: {Id}, NS: {Namespace}, Secret: {Secret}, Identifier: {Identifier}, Status: {Status}, Payload: {Payload}";
}
