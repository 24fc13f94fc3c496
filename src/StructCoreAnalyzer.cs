/*
 * Defines how core-analyzer workload logs are read: a raw 512-byte log buffer, a versioned summary
 * of command, sector, sequential/random, transfer-length and 4K-alignment totals, and a wider
 * summary that drops the version and appends longer arrays. All counts are doubles, and every
 * array length is fixed by SizeConst.
 */
using System;
using System.Runtime.InteropServices;

public struct CORE_ANALYZER_INFO
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
    public byte[] LogBuf;
}

public struct CORE_ANALYZER_WORKLOAD
{
    /// <summary>
    /// Default packing aligns the following doubles to 8 bytes, so four padding bytes follow; with
    /// 28 doubles the struct marshals as 4 + 4 + 224 = 232 bytes.
    /// </summary>
    public Int32 LogVersion;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public double[] gTotalCmdSumSum;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public double[] gTotalSectorSum;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public double[] gTotalSeqRandCmdSum;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public double[] gReadLensSum;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public double[] gWriteLensSum;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public double[] gAligment4kSum;
}

public struct CORE_ANALYZER_WORKLOAD2
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public double[] gTotalCmdSumSum;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public double[] gTotalSectorSum;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public double[] gTotalSeqRandCmdSum;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public double[] gReadLensSum;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public double[] gWriteLensSum;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public double[] gAligment4kSum;

    /// <summary>
    /// Each 168-double array occupies 168 × 8 = 1344 bytes of the native record.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 168)]
    public double[] gStandbySum;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 168)]
    public double[] gFlushcacheSum;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 168)]
    public double[] gTRIMSum;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 168)]
    public double[] gTotalErasedBlkSum;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 168)]
    public double[] gTotalAVEBlkSum;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 168)]
    public double[] gTotalPWcycleSum;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
    public double[] gTotalIdleTimeSum;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
    public double[] gJEDECSum;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 168)]
    public double[] gTimeStepSum;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 168)]
    public double[] gTotalAbnVoltCntSum;

    /// <summary>
    /// Unlike the other 168-entry arrays this one is byte-sized, so it takes 168 bytes, not 1344.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 168)]
    public byte[] gThermalhistroy;
}
