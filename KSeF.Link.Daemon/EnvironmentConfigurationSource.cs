/// <summary>
/// Configuration provider that is its own source: Build returns this same instance, and Load copies
/// every process environment variable into the data with keys as given, untransformed.
/// </summary>
public sealed class EnvironmentConfigurationSource : Microsoft.Extensions.Configuration.ConfigurationProvider, Microsoft.Extensions.Configuration.IConfigurationSource
{
    public EnvironmentConfigurationSource() { }

    public override void Load() => this.Set(Environment.GetEnvironmentVariables());

    private void Set(System.Collections.IDictionary variables)
    {
        foreach (System.Collections.DictionaryEntry e in variables)
        {
            Set((string)e.Key, (string?)e.Value);
        }
    }

    public Microsoft.Extensions.Configuration.IConfigurationProvider Build(Microsoft.Extensions.Configuration.IConfigurationBuilder builder) => this;
}
