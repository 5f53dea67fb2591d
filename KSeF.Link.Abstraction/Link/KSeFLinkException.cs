/*
 * Abstract base for exceptions that carry an Error value. Each constructor sets Error; those
 * taking a message or inner exception also pass them on to Exception.
 */
using KSeF.Link.Abstraction.Link.Models;
using System;

namespace KSeF.Link.Abstraction.Link;
public abstract class KSeFLinkException : Exception
{
    /// <summary>
    /// Result status code.
    /// </summary>
    public Error Error
    {
        get;
        set;
    }

    public KSeFLinkException(Error error)
        => this.Error = error;

    public KSeFLinkException(Error error, string message)
        : base(message)
        => this.Error = error;

    public KSeFLinkException(Error error, string message, Exception innerException)
        : base(message, innerException)
        => this.Error = error;
}
