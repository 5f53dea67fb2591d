using Quartz.Spi;

namespace KSeF.Link.Agent.Implementation.LiteDB;

public class TypeLoadHelper : ITypeLoadHelper
{
    public TypeLoadHelper()
    {
    }

    public void Initialize()
    {
    }

    public Type? LoadType(string name)
    {
        // Type.GetType returns null when the name cannot be resolved; no name (an optional type the
        // scheduler factory asks for) is no type.
        return string.IsNullOrWhiteSpace(name) ? null : Type.GetType(name);
    }
}
