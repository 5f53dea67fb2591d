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
        // Type.GetType returns null when the name cannot be resolved.
        return Type.GetType(name);
    }
}
