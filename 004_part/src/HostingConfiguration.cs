internal sealed class HostingConfiguration
{
}
