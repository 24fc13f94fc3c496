/*
 * Mirrors one drive's record from the native library: capability flags, physical and flash
 * attributes, identity text, usage and block counters, per-partition sizes, 30 SMART_LOG entries
 * and an embedded NVME_SMART_INFO. The marshaler copies fields in declaration order, so the order
 * and every SizeConst must match the native side.
 */
using System;
using System.Runtime.InteropServices;

public struct DRIVE_INFO
{
    /// <summary>
    /// Boolean marshals by default as a 4-byte Win32 BOOL, so these ten flags take 40 bytes.
    /// </summary>
    public Boolean isPartStartOffset4KAlignment;

    public Boolean isCryptoScrambleSupport;

    public Boolean isWriteProtctSupport;

    public Boolean isDeviceSelfTestSupport;

    public Boolean isSecureEraseSupport;

    public Boolean isCoresnapshotSupport;

    public Boolean isCoreAnalyzerSupport;

    public Boolean isVoltageDetectionSupport;

    public Boolean isRTCSupport;

    public Boolean isHealthStatusSupport;

    public Int32 phyno;

    public Int32 PECycle;

    public Int32 FlashType;

    public Int32 Sol;

    public Int32 DriveLetterCnt;

    public Int32 busType;

    public Int32 scsiCmdSupportType;

    public Int32 Temperature;

    public Int32 FormFactor;

    public Int32 CoreSnapshotVersion;

    /// <summary>
    /// Text fields are raw byte buffers; a managed array whose length differs from SizeConst cannot
    /// be marshaled back to native memory.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 41)]
    public Byte[] ModelName;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
    public Byte[] Firmware;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]
    public Byte[] SerialNumber;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
    public Byte[] Security;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public Byte[] Feature;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
    public Byte[] SATASpeed;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
    public Byte[] smartVer;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
    public Byte[] smartToolVer;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
    public Byte[] DriveLetter;

    public UInt64 LifetimeLeft;

    public UInt64 TotalSectorWrite;

    public UInt64 AverageEraseCount;

    public UInt64 TotalLaterBadCount;

    public UInt64 BadBlockThreshold;

    public UInt64 FreeBlockThreshold;

    public UInt64 CurrentFreeBlock;

    public UInt64 SSDProtectMode;

    public UInt64 PowerOnHours;

    public UInt64 VoltageValue;

    public UInt64 Capacity;

    /// <summary>
    /// Each of these two arrays holds 128 values, 1024 bytes apiece.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
    public UInt64[] PartiFree;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
    public UInt64[] PartiTot;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
    public SMART_LOG[] smart;

    public NVME_SMART_INFO nvme_smart;
}
