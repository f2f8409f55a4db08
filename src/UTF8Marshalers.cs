/*
 * Strings cross into native calls as zero-terminated UTF-8 in CoTaskMem memory.
 * UTF8StringMarshaler allocates a fresh copy per call and frees it afterward.
 * UTF8RefStringMarshaler instead hands over a UTF8RefString's own buffer, so native code writes
 * into it, and returns that same object. The buffer is freed only by Dispose. The per-thread field
 * joins the two halves of one call, so the to-native step must run first, on the same thread.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>Passes a string to native code as zero-terminated UTF-8.</summary>
public class UTF8StringMarshaler : ICustomMarshaler
{
    public static ICustomMarshaler GetInstance(string cookie) => new UTF8StringMarshaler();

    public virtual IntPtr MarshalManagedToNative(object managedObj) => Marshal.StringToCoTaskMemUTF8((string)managedObj);

    public virtual object MarshalNativeToManaged(IntPtr pNativeData) => Marshal.PtrToStringUTF8(pNativeData);

    public virtual void CleanUpNativeData(IntPtr pNativeData) => Marshal.FreeCoTaskMem(pNativeData);

    public void CleanUpManagedData(object managedObj) { }

    public int GetNativeDataSize() => -1;
}

/// <summary>A native buffer of Capacity bytes holding a zero-terminated UTF-8 string.</summary>
public class UTF8RefString : IDisposable
{
    internal IntPtr buffer;

    public int Capacity { get; }

    public UTF8RefString(string value, int capacity)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(value + "\0");
        buffer = Marshal.AllocCoTaskMem(Capacity = capacity);
        // At most capacity bytes are copied, and the last byte is then forced to zero, so a value
        // that is too long is cut but still terminated. For example, "nT" with capacity 2 encodes
        // to three bytes, copies two, then zeroes byte 1, leaving "n".
        Marshal.Copy(bytes, 0, buffer, Math.Min(bytes.Length, capacity));
        Marshal.WriteByte(buffer, capacity - 1, 0);
    }

    public override string ToString() => Marshal.PtrToStringUTF8(buffer);

    public void Dispose() => Marshal.FreeCoTaskMem(buffer);
}

/// <summary>Hands native code a UTF8RefString's own buffer to write; Dispose frees it.</summary>
public class UTF8RefStringMarshaler : UTF8StringMarshaler
{
    /// <summary>
    /// Set when the object goes to native code and read back when the result returns.
    /// </summary>
    [ThreadStatic] private static UTF8RefString current;

    public static new ICustomMarshaler GetInstance(string cookie) => new UTF8RefStringMarshaler();

    public override IntPtr MarshalManagedToNative(object managedObj) => (current = (UTF8RefString)managedObj).buffer;

    public override object MarshalNativeToManaged(IntPtr pNativeData) => current;

    /// <summary>
    /// The buffer belongs to the UTF8RefString, and its Dispose frees it, so it must not be freed
    /// here as well.
    /// </summary>
    public override void CleanUpNativeData(IntPtr pNativeData) { }
}
