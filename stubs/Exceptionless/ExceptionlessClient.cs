// Stands in for the Exceptionless error-reporting client (package "Exceptionless"), which cannot be
// had here. It keeps the calls the agent makes (ToExceptionless, AddObject, MarkAsCritical, SetSource,
// Submit); Submit writes the event to standard error instead of sending it to an Exceptionless server.
using System.Text;

namespace Exceptionless;

/// <summary>
/// An error event being built from an exception; Submit reports it.
/// </summary>
public sealed class EventBuilder
{
    private readonly Exception _exception;
    private readonly List<object?> _objects = [];
    private string? _source;
    private bool _critical;

    internal EventBuilder(Exception exception) => _exception = exception;

    public EventBuilder AddObject(object? data)
    {
        _objects.Add(data);
        return this;
    }

    public EventBuilder MarkAsCritical()
    {
        _critical = true;
        return this;
    }

    public EventBuilder SetSource(string source)
    {
        _source = source;
        return this;
    }

    public void Submit()
    {
        var text = new StringBuilder("exceptionless event");
        if (_critical)
        {
            text.Append(" [critical]");
        }
        if (_source != null)
        {
            text.Append(" source: ").Append(_source);
        }
        text.Append(": ").Append(_exception);
        foreach (var item in _objects)
        {
            text.AppendLine().Append("  data: ").Append(item);
        }
        Console.Error.WriteLine(text.ToString());
    }
}

public static class ExceptionlessExtensions
{
    public static EventBuilder ToExceptionless(this Exception exception) => new(exception);
}
