/*
 * Allocates a 20-byte unmanaged buffer once, shared through a static field.
 */
using System.Runtime.InteropServices;

public static class ProcessorInterop
{
    public static nint BufferPointer = Marshal.AllocHGlobal(20);
}
