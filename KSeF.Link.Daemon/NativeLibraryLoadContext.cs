/*
 * Custom assembly load context. On Windows, it points native DLL search at the application's
 * runtimes folder before each managed load. It also maps one known unmanaged library name to a
 * file in that folder, and every other unmanaged name falls back to default resolution.
 */
using Microsoft.Extensions.Logging;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Loader;

public sealed class NativeLibraryLoadContext : System.Runtime.Loader.AssemblyLoadContext
{
    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern bool SetDllDirectory(string lpPathName);

    private readonly ILogger<NativeLibraryLoadContext> _logger;

    public NativeLibraryLoadContext(ILogger<NativeLibraryLoadContext> logger)
    {
        _logger = logger;
    }

    protected override Assembly Load(AssemblyName assemblyName)
    {
        _logger.LogDebug("KSeF.Link.Daemon.AssemblyLoadContext.FlexibleAssemblyLoadContext.Load(System.Reflection.AssemblyName? assemblyName): " + assemblyName?.Name);
#pragma warning disable CA1416 // Validate platform compatibility
        // SetDllDirectory comes from kernel32, so it is called only on Windows, and it runs again
        // on every Load call.
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            SetDllDirectory(AppDataPaths.RuntimesPath());
        }
#pragma warning restore CA1416 // Validate platform compatibility
        return Assembly.Load(assemblyName);
    }

    protected override nint LoadUnmanagedDll(string unmanagedDllName)
    {
        _logger.LogInformation("KSeF.Link.Daemon.AssemblyLoadContext.FlexibleAssemblyLoadContext.LoadUnmanagedDll(string unmanagedDllName):" + unmanagedDllName);

        // Only this one name is redirected, and it is loaded from the file named by NativeLib
        // rather than by the requested name.
        if (unmanagedDllName == ApplicationConstants.EncryptionDll)
        {
            var path = Path.Combine(AppDataPaths.RuntimesPath(), ApplicationConstants.NativeLib);

            if (File.Exists(path))
            {
                _logger.LogInformation("KSeF.Link.Daemon.AssemblyLoadContext.FlexibleAssemblyLoadContext.LoadUnmanagedDll(string unmanagedDllName)" + path);
                return LoadUnmanagedDllFromPath(path);
            }

            _logger.LogError("KSeF.Link.Daemon.AssemblyLoadContext.FlexibleAssemblyLoadContext.LoadUnmanagedDll(string unmanagedDllName)" + path);
        }

        // Returning zero lets the runtime continue with its default probing, and this also happens
        // when the expected file is missing.
        return IntPtr.Zero;
    }
}
