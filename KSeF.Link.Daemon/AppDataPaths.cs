using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Extensions.Configuration;

/// <summary>
/// Where the daemon keeps its settings file and its default folders.
/// </summary>
internal static class AppDataPaths
{
    /// <summary>
    /// The setting naming the settings file (read by WritableOptions).
    /// </summary>
    public const string AppsettingsJsonPath = nameof(AppsettingsJsonPath);

    /// <summary>
    /// The daemon's data folder: the setting KSEFLINK_DATA, else the user's local application data.
    /// </summary>
    public static string GetAppEnvironmentPath()
        => Environment.GetEnvironmentVariable("KSEFLINK_DATA")
           ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "KSeF.Link");

    public static string DefaultSettingsPath() => Path.Combine(GetAppEnvironmentPath(), "appsettings.json");

    public static bool AppSettingsFilesExists(IConfiguration configuration)
        => configuration[AppsettingsJsonPath] is { Length: > 0 } path && File.Exists(path);

    /// <summary>
    /// Settings are written back into the file, so it must exist before the first write.
    /// </summary>
    public static void EnsureSettingsFile(string path)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path))!);
        if (!File.Exists(path))
        {
            File.WriteAllText(path, "{}");
        }
    }

    /// <summary>
    /// The folder of the native libraries shipped for this platform.
    /// </summary>
    public static string RuntimesPath() => Path.Combine(AppContext.BaseDirectory, "runtimes", RuntimeInformation.RuntimeIdentifier, "native");

    /// <summary>
    /// Gives the current user read and write access to the data folder and all below it.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public static void EnsureReadWriteAccessIsSetForCurrentUser()
    {
        var folder = Directory.CreateDirectory(GetAppEnvironmentPath());
        var security = folder.GetAccessControl();
        security.AddAccessRule(new FileSystemAccessRule(WindowsIdentity.GetCurrent().User!, FileSystemRights.Modify,
            InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
        folder.SetAccessControl(security);
    }
}
