using System;

namespace KSeF.Link.Abstraction.KSeF.Models.Responses;

/// <summary>
/// Represents the common part of responses from the KSeF server.
/// </summary>
public record ResponseBase
{
    /// <summary>
    /// Defaults to the UTC time of construction, not a time sent by the server, unless a
    /// deserializer or caller overwrites it.
    /// </summary>
    public DateTime? Timestamp { get; set; } = DateTime.UtcNow;
    /// <summary>
    /// Invoice send session identifier. Uuid.
    /// </summary>
    public string? ReferenceNumber { get; set; }
    /// <summary>
    /// Definition: process execution status code, processing ordinal number. 100 - initiated. 150 - Processing. 200 - Success.3xx - processing problems. 4xx - step of processing execution aborted due to errors.
    /// </summary>
    public int? ProcessingCode { get; set; }
    /// <summary>
    /// Processing status description.
    /// </summary>
    public string? ProcessingDescription { get; set; }
    public string? ElementReferenceNumber { get; set; }
    public string? InternalIdentifier { get; set; }
    public string? Upo { get; set; }
    /// <summary>
    /// Raw reply content, left null when none is given.
    /// </summary>
    public byte[]? OctetStream { get; set; }

    public ResponseBase()
    {
        
    }
    /// <summary>
    /// Builds a reply from a status code and raw content only; all other fields stay null and
    /// Timestamp keeps its construction-time default.
    /// </summary>
    public ResponseBase(int processingCode, byte[]? octetStream)
    {
        ProcessingCode = processingCode;
        OctetStream = octetStream;
    }
}
