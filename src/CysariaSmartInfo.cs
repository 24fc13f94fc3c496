/*
 * Declares two byte-packed sequential structs for native interop: a log record with id, name
 * bytes, value, worst, threshold, raw data and status, and a code with characters.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct SMART_LOG
{
    public int id;
    /// <summary>
    /// Marshalled inline as a fixed 64-byte block, so rawdata follows unpadded.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
    public byte[] attribute;
    public int value;
    public int worst;
    public int threshold;
    public UInt64 rawdata;
    public int status;
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TEST    //    Marshalled as struct
{
    public int testcode;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
    public byte[] testchar;
}
