/*
 * Declares two functions exported from a native library and called through P/Invoke.
 */
using System.Runtime.InteropServices;
using System.Text;

public static class NativeMethods
{
    /// <summary>
    /// Cdecl here and StdCall below; each must match the native export or the stack is unbalanced.
    /// </summary>
    [DllImport("NativeEncryption.dll", EntryPoint = "GetRandomValue", CallingConvention = CallingConvention.Cdecl)]
    public static extern int GetRandomValue(int seed);

    /// <summary>
    /// The native side writes ANSI text into buffer, so give it a capacity of at least size.
    /// </summary>
    [DllImport("NativeEncryption.dll", EntryPoint = "GetMachineID", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    public static extern void GetMachineId(StringBuilder buffer, int size);
}
