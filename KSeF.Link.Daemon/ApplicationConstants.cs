/// <summary>
/// The native encryption library loaded by NativeLibraryLoadContext.
/// </summary>
internal static class ApplicationConstants
{
    /// <summary>
    /// The library name as imported.
    /// </summary>
    public const string EncryptionDll = "KSeF.Link.Encryption";

    /// <summary>
    /// Its file under the runtimes folder.
    /// </summary>
    public const string NativeLib = "KSeF.Link.Encryption.dll";
}
