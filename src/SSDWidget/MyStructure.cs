/*
 * Holds the program's shared readings as static arrays with one slot per drive, for up to 20
 * drives. Any code can read or write a drive's values by its index without passing objects around.
 * DriveInfoLog carries identity, capability flags, partitions, counters and the current drive and
 * partition selection. SMARTLog, NVME_SMART_LOG and CoreAnalyzerWorkload hold device log values,
 * the three status classes hold per-drive health, lifetime and workload figures, CoreSnapshot
 * names integer codes, and SettingLog keeps preferences. Nothing here resets a slot, so each one
 * keeps its last written value until it is overwritten.
 */
namespace SSDWidget
{

    /// <summary>
    /// A per-drive table of 30 entries. ID, Attribute and RawData share the [drive, entry] index,
    /// and ItemCnt holds one int per drive alongside them.
    /// </summary>
    public class SMARTLog
    {
        public static int[,] ID = new int[DriveInfoLog.MaxDeviceNumber, 30];
        public static string[,] Attribute = new string[DriveInfoLog.MaxDeviceNumber, 30];
        public static ulong[,] RawData = new ulong[DriveInfoLog.MaxDeviceNumber, 30];
        /// <summary>
        /// A drive index above 19 or an entry index above 29 throws IndexOutOfRangeException.
        /// </summary>
        public static int[] ItemCnt = new int[DriveInfoLog.MaxDeviceNumber];

    }

    /// <summary>
    /// Parallel per-drive arrays: index d refers to the same drive in every array here and in the
    /// other classes of this file.
    /// </summary>
    public class DriveInfoLog
    {
        /// <summary>
        /// The number of drive slots in every per-drive array of this file.
        /// </summary>
        public const int MaxDeviceNumber = 20;
        
        /// <summary>
        /// String slots start as null, so a reader of a drive that was never filled sees null, not
        /// an empty string.
        /// </summary>
        public static string[] ModelName = new string[MaxDeviceNumber];

        public static string[] SerialNumber = new string[MaxDeviceNumber];

        public static string[] FirmwareVersion = new string[MaxDeviceNumber];

        public static string[] SupportFeature = new string[MaxDeviceNumber];
        
        public static string[] DriveSpeed = new string[MaxDeviceNumber];

        public static string[] SMARTVer = new string[MaxDeviceNumber];

        public static string[] LastBackupTime = new string[MaxDeviceNumber];

        /// <summary>
        /// DriveLetter, PartitionNumber, PartitionOffsetAddr, PartiFree and PartiTot each give 128
        /// slots per drive, indexed [drive, slot].
        /// </summary>
        public static char[,] DriveLetter = new char[MaxDeviceNumber, 128];

        public static int[] Phyno = new int[MaxDeviceNumber];

        public static int[] RAIDIndex = new int[MaxDeviceNumber];

        public static int[] DriveLetterCnt = new int[MaxDeviceNumber];

        public static int[] PECycle = new int[MaxDeviceNumber];
        
        public static int[] FlashType = new int[MaxDeviceNumber];

        public static int[] Solution = new int[MaxDeviceNumber];

        public static int[] CoresnapshotMode = new int[MaxDeviceNumber];

        public static int[] CoresnapshotHasBeenRecoverd = new int[MaxDeviceNumber];

        public static int[] CoresnapshotLockMode = new int[MaxDeviceNumber];

        public static int[] Coresnapshot2PlusMode = new int[MaxDeviceNumber];

        public static int[] CoreSnapshotVersion = new int[MaxDeviceNumber];

        public static int[] FormFactor = new int[MaxDeviceNumber];

        public static int[,] PartitionNumber = new int[MaxDeviceNumber, 128];

        public static int[,] PartitionOffsetAddr = new int[MaxDeviceNumber, 128];

        /// <summary>
        /// Every flag array starts false for all 20 drives until it is assigned.
        /// </summary>
        public static bool[] isPartStartOffset4KAlignment = new bool[MaxDeviceNumber];

        public static bool[] isCryptoScrambleSupport = new bool[MaxDeviceNumber];

        public static bool[] isWriteProtctSupport = new bool[MaxDeviceNumber];

        public static bool[] isCoresnapshotSupport = new bool[MaxDeviceNumber];

        public static bool[] isCoreAnalyzerSupport = new bool[MaxDeviceNumber];

        public static bool[] isVoltageDetectionSupport = new bool[MaxDeviceNumber];

        public static bool[] isRTCSupport = new bool[MaxDeviceNumber];

        public static bool[] isDeviceSelfTestSupport = new bool[MaxDeviceNumber];

        public static bool[] isSecureEraseSupport = new bool[MaxDeviceNumber];

        public static bool[] isTRIMSupport = new bool[MaxDeviceNumber];

        public static bool[] isDuplicateCSMItem = new bool[MaxDeviceNumber];

        public static bool[] isHealthStatusSupport = new bool[MaxDeviceNumber];

        public static bool[] isShowCoreSnapshotMessageDialog = new bool[MaxDeviceNumber];

        public static ulong[,] PartiFree = new ulong[MaxDeviceNumber, 128];

        public static ulong[,] PartiTot = new ulong[MaxDeviceNumber, 128];

        /// <summary>
        /// Counter arrays start at 0, so a zero can mean either a real reading or a slot that was
        /// never written.
        /// </summary>
        public static ulong[] LifetimeLeft = new ulong[MaxDeviceNumber];

        public static ulong[] TotalSectorWrite = new ulong[MaxDeviceNumber];

        public static ulong[] AverageEraseCount = new ulong[MaxDeviceNumber];

        public static ulong[] TotalLaterBadCount = new ulong[MaxDeviceNumber];

        public static ulong[] BadBlockThreshold = new ulong[MaxDeviceNumber];

        public static ulong[] FreeBlockThreshold = new ulong[MaxDeviceNumber];

        public static ulong[] CurrentFreeBlock = new ulong[MaxDeviceNumber];

        public static ulong[] SSDProtectMode = new ulong[MaxDeviceNumber];

        public static ulong[] PowerOnHours = new ulong[MaxDeviceNumber];

        public static ulong[] VoltageValue = new ulong[MaxDeviceNumber];

        public static ulong[] TotalCapacity = new ulong[MaxDeviceNumber];

        public static int[] busType = new int[MaxDeviceNumber];

        public static int[] scsiCmdSupportType = new int[MaxDeviceNumber];

        public static int[] Temperature = new int[MaxDeviceNumber];

        public static bool isRefreshUpdating = false;

        /// <summary>
        /// TotDevCnt, CurrDev and CurrPart start at 0, so before any assignment CurrDev selects
        /// drive slot 0.
        /// </summary>
        public static int TotDevCnt;
        
        public static int CurrDev;

        public static int CurrPart;

        public static bool isRefreshInTesting;

        public static bool isTesting;

        /// <summary>
        /// A plain static with a starting value, so any assignment replaces it for the whole
        /// process.
        /// </summary>
        public static int OSCurrentBuildVersion = 18362;
    }

    /// <summary>
    /// These NVMe values are separate arrays, even where the names match DriveInfoLog
    /// (PowerOnHours, PECycle, SMARTVer, VoltageValue). Writing one does not update the other.
    /// SSDProtectMode and FlashType are int here, and PECycle is ulong instead of int.
    /// </summary>
    public class NVME_SMART_LOG
    {
        //log content
        public static ulong[] CriticalWarning = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] CompositeTemperture = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] AvailableSpare = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] AvailableSpareThreshold = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] PercentageUsed = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] DataUnitsRead = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] DataUnitsWritten = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] HostReadCommand = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] HostWriteCommand = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] ControllerBusyTime = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] PowerCycle = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] PowerOnHours = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] UnsafeShutdown = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] MediaAndDataIntegrityErr = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] NumberOfErrInfoLogEntries = new ulong[DriveInfoLog.MaxDeviceNumber];

        public static ulong[] WarningCompositeTemperatureTime = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] CriticalCompositeTemperatureTime = new ulong[DriveInfoLog.MaxDeviceNumber];

        /// <summary>
        /// Eight sensor arrays, each with one ulong per drive.
        /// </summary>
        public static ulong[] TemperatureSensor1 = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] TemperatureSensor2 = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] TemperatureSensor3 = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] TemperatureSensor4 = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] TemperatureSensor5 = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] TemperatureSensor6 = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] TemperatureSensor7 = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] TemperatureSensor8 = new ulong[DriveInfoLog.MaxDeviceNumber];

        //SSD Model infomation
        public static string[] ControllerModel = new string[DriveInfoLog.MaxDeviceNumber];
        public static string[] SMARTVer = new string[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] PECycle = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static int[] FlashType = new int[DriveInfoLog.MaxDeviceNumber];
        public static int[] SSDProtectMode = new int[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] ECCFailCnt = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] PHYErrCnt = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] CRCErrCnt = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] TotalEBBCnt = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] TotalLBBCnt = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] MaxEraseCnt = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] AvgEraseCnt = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] ProgramFailCnt = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] EraseFailCnt = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] FlashWriteSector = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] TotalSpareBlock = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] CurrentSpareBlock = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] ReadRetryCount = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] AbnormalVoltageCount = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] VoltageValue = new ulong[DriveInfoLog.MaxDeviceNumber];

        /// <summary>
        /// The Almedor_ fields are their own set beside the general counters above, and nothing
        /// here links them.
        /// </summary>
        public static ulong[] Almedor_HostUNCErrorCount = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] Almedor_AverageEraseCount = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] Almedor_MaxEraseCount = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] Almedor_TotalEarlyBadBlcokCount = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] Almedor_TotalLaterBadBlcokCount = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] Almedor_NANDWriteSector = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] Almedor_HostWriteSector = new ulong[DriveInfoLog.MaxDeviceNumber];
        public static ulong[] Almedor_DataReadRetryCount = new ulong[DriveInfoLog.MaxDeviceNumber];
    }


    /// <summary>
    /// status and WarningType are int and percentage is float, one slot per drive. Unset slots read
    /// as 0 and false.
    /// </summary>
    public class HeathStatusLog
    {
        public static int[] status = new int[DriveInfoLog.MaxDeviceNumber];

        public static float[] percentage = new float[DriveInfoLog.MaxDeviceNumber];

        public static int[] WarningType = new int[DriveInfoLog.MaxDeviceNumber];
        
        public static bool[] isShowMessageDialog = new bool[DriveInfoLog.MaxDeviceNumber];

    }

    /// <summary>
    /// Three int arrays with one slot per drive, all starting at 0.
    /// </summary>
    public class LifetimeStatusLog
    {
        public static int[] lifetime = new int[DriveInfoLog.MaxDeviceNumber];
        
        public static int[] percentage = new int[DriveInfoLog.MaxDeviceNumber];

        public static int[] overlifetime = new int[DriveInfoLog.MaxDeviceNumber];

    }

    /// <summary>
    /// Four double arrays with one slot per drive, all starting at 0.0.
    /// </summary>
    public class WorkloadStatusLog
    {
        public static double[] Today = new double[DriveInfoLog.MaxDeviceNumber];

        public static double[] Daily = new double[DriveInfoLog.MaxDeviceNumber];

        public static double[] Week = new double[DriveInfoLog.MaxDeviceNumber];

        public static double[] Total = new double[DriveInfoLog.MaxDeviceNumber];

    }

    /// <summary>
    /// Two-dimensional [drive, bucket] tables with fixed bucket counts of 2, 4, 6, 8 or 168.
    /// Indexing past a row's bucket count throws IndexOutOfRangeException.
    /// </summary>
    public class CoreAnalyzerWorkload
    {
        public static int[] LogVersion = new int[DriveInfoLog.MaxDeviceNumber];

        public static double[,] gTotalCmdSumSum = new double[DriveInfoLog.MaxDeviceNumber, 2];

        public static double[,] gTotalSectorSum = new double[DriveInfoLog.MaxDeviceNumber, 2];

        public static double[,] gTotalSeqRandCmdSum = new double[DriveInfoLog.MaxDeviceNumber, 4];

        public static double[,] gReadLensSum = new double[DriveInfoLog.MaxDeviceNumber, 8];

        public static double[,] gWriteLensSum = new double[DriveInfoLog.MaxDeviceNumber, 8];

        public static double[,] gAligment4kSum = new double[DriveInfoLog.MaxDeviceNumber, 4];

        public static double[,] gStandbySum = new double[DriveInfoLog.MaxDeviceNumber, 168];

        public static double[,] gFlushcacheSum = new double[DriveInfoLog.MaxDeviceNumber, 168];

        public static double[,] gTRIMSum = new double[DriveInfoLog.MaxDeviceNumber, 168];

        public static double[,] gTotalErasedBlkSum = new double[DriveInfoLog.MaxDeviceNumber, 168];

        public static double[,] gTotalAVEBlkSum = new double[DriveInfoLog.MaxDeviceNumber, 168];

        public static double[,] gTotalPWcycleSum = new double[DriveInfoLog.MaxDeviceNumber, 168];

        public static double[,] gTotalIdleTimeSum = new double[DriveInfoLog.MaxDeviceNumber, 6];

        public static double[,] gThermalhistroy = new double[DriveInfoLog.MaxDeviceNumber, 168];

        public static double[,] gJEDECSum = new double[DriveInfoLog.MaxDeviceNumber, 6];

        public static double[,] gTimeStepSum = new double[DriveInfoLog.MaxDeviceNumber, 168];

        public static double[,] gTotalAbnVoltCntSum = new double[DriveInfoLog.MaxDeviceNumber, 168];
    }

    /// <summary>
    /// Holds named integer codes only. Version codes (1 to 5 and -1), M_ codes (0 to 2) and SubCode
    /// values are separate sets, so one number means different things in different sets. For
    /// example, 1 is V_Lite, M_CS2PlusASR and SubCode_Backup.
    /// </summary>
    public class CoreSnapshot
    {
        public const int V_Lite = 1;
        public const int V_CS2 = 2;
        public const int V_ASR = 3;
        public const int V_CS3 = 4;
        public const int V_CS2Plus = 5;
        /// <summary>
        /// Negative, so it never collides with the version codes 1 to 5.
        /// </summary>
        public const int V_Unknown = (-1);

        public const int M_CS2PlusCS2 = 0;
        public const int M_CS2PlusASR = 1;
        public const int M_CS2PlusLBR = 2;

        /// <summary>
        /// The SubCode values skip 3. The parentheses around some values have no effect on them.
        /// </summary>
        public const int SubCode_Backup = (1);
        public const int SubCode_Recovery = (2);
        public const int SubCode_SetFeature = (4);
        public const int SubCode_LBR = 5;
        public const int SubCode_Restore = 6;
    }

    /// <summary>
    /// Process-wide preferences. The booleans start false and CheckStatusTime and Port start at 0
    /// until assigned.
    /// </summary>
    public class SettingLog
    {
        /// <summary>
        /// An absolute default path on drive C. The backslash is doubled because it is an escape in
        /// a normal string literal.
        /// </summary>
        public static string LogPath = "C:\\SSDWidget.log";

        public static bool isStartup = false;

        public static bool isMinimize = false;

        public static bool isConnect = false;

        public static bool isCheckStatus = false;

        public static bool isAutoSave = false;

        public static bool isFirstStartup = false;

        public static int CheckStatusTime;

        public static bool isTimerRunning = false;

        public static string ToolName = "SSDWidget2.0 v2.4.14.0826";

        /// <summary>
        /// IP, UserName, Password, Platform, Group and Language start null until assigned.
        /// </summary>
        public static string IP;

        public static string UserName;

        public static string Password;

        public static string Platform;

        public static string Group;

        public static string Language;

        public static int Port;
    }

}
