/*
 * Wraps a fixed 1,048,576-byte (1 MiB) buffer for erase data.
 */
using System;
using System.Runtime.InteropServices;

public struct FULL_ERASE_BUFFER
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1048576)]
    public Byte[] buf;
}
