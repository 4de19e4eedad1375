using System;
using System.Runtime.InteropServices;
namespace Oracle.DataAccess.Types;

/// <summary>
/// Value contexts: the unmanaged blocks through which a value crosses between the driver and the
/// external-procedure host. Dates, timestamps and intervals use the Opo*ValCtx layouts; numbers,
/// raw data and LOB contents are a length-prefixed byte block.
/// </summary>
internal static class OpoValCtx
{
    internal static IntPtr AllocStruct<T>(T value) where T : struct
    {
        IntPtr ctx = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
        Marshal.StructureToPtr(value, ctx, false);
        return ctx;
    }

    internal static T ReadStruct<T>(IntPtr ctx) where T : struct
    {
        if (ctx == IntPtr.Zero)
            throw new ArgumentNullException("ctx");
        return (T)Marshal.PtrToStructure(ctx, typeof(T));
    }

    internal static IntPtr AllocBytes(byte[] data)
    {
        IntPtr ctx = Marshal.AllocHGlobal(4 + data.Length);
        Marshal.WriteInt32(ctx, data.Length);
        Marshal.Copy(data, 0, ctx + 4, data.Length);
        return ctx;
    }

    internal static byte[] ReadBytes(IntPtr ctx)
    {
        if (ctx == IntPtr.Zero)
            throw new ArgumentNullException("ctx");
        byte[] data = new byte[Marshal.ReadInt32(ctx)];
        Marshal.Copy(ctx + 4, data, 0, data.Length);
        return data;
    }

    /// <summary>
    /// Frees a value context this driver allocated.
    /// </summary>
    public static void Free(IntPtr ctx)
    {
        if (ctx != IntPtr.Zero)
            Marshal.FreeHGlobal(ctx);
    }
}
