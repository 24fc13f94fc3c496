/*
 * Mirrors a block of NVMe health data returned by the native library: warning and spare bytes,
 * 128-bit usage counters, temperature timers and eight sensor readings, filled by marshaling the
 * fields in declaration order.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct BASIC_NVME_SMART_INFO
{
    public Byte CriticalWarning;

    /// <summary>
    /// One-byte packing keeps this UInt16 at offset 1, right after CriticalWarning.
    /// </summary>
    public UInt16 CompositeTemperture;

    public Byte AvailableSpare;

    public Byte AvailableSpareThreshold;

    public Byte PercentageUsed;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 26)]
    public Byte[] Reserved0;

    /// <summary>
    /// Each counter spans 16 bytes because it is 128-bit, and no .NET Framework integer type holds
    /// it whole.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public Byte[] DataUnitsRead;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public Byte[] DataUnitsWritten;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public Byte[] HostReadCommand;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public Byte[] HostWriteCommand;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public Byte[] ControllerBusyTime;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public Byte[] PowerCycle;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public Byte[] PowerOnHours;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public Byte[] UnsafeShutdown;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public Byte[] MediaAndDataIntegrityErr;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public Byte[] NumberOfErrInfoLogEntries;

    public UInt32 WarningCompositeTemperatureTime;

    public UInt32 CriticalCompositeTemperatureTime;

    public UInt16 TemperatureSensor1;

    public UInt16 TemperatureSensor2;

    public UInt16 TemperatureSensor3;

    public UInt16 TemperatureSensor4;

    public UInt16 TemperatureSensor5;

    public UInt16 TemperatureSensor6;

    public UInt16 TemperatureSensor7;

    public UInt16 TemperatureSensor8;

    /// <summary>
    /// Pads the block to its full length; changing any SizeConst here or above shifts the native
    /// layout.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 296)]
    public Byte[] Reserved1;
}
