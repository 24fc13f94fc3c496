/*
 * Fixes the native layout of a drive record of wear and error counters; the marshaler fills the
 * private fields in declaration order, so none may be reordered.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct CALTENO_NVME_SMART_INFO
{
    private UInt16 ControllerModel;
    private UInt16 SMARTVer;
    private UInt32 PECycle;
    private UInt16 FlashType;
    /// <summary>
    /// Exactly 246 bytes lie between FlashType and SSDProtectMode.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 246)]
    private Byte[] Reserved0;
    private UInt16 SSDProtectMode;
    private UInt32 ECCFailCnt;
    private UInt32 PHYErrCnt;
    private UInt32 CRCErrCnt;
    private UInt32 TotalEBBCnt;
    private UInt32 TotalLBBCnt;
    private UInt32 MaxEraseCnt;
    private UInt32 AvgEraseCnt;
    private UInt32 ProgramFailCnt;
    private UInt32 EraseFailCnt;
    private UInt64 FlashWriteSector;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 210)]
    private Byte[] Reserved1;
}
