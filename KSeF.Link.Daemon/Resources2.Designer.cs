[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[System.Diagnostics.DebuggerNonUserCode]
internal sealed class Resources2
{
    private static System.Resources.ResourceManager? resourceMan;

    private static System.Globalization.CultureInfo? resourceCulture;

    internal Resources2()
    {
    }
}
