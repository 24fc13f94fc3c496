using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct NVME_SMART_INFO
{
    public UInt64 CriticalWarning;  //(Optional) Critical Waring (0~0xFF) 0

    public UInt64 CompositeTemperture;  //(Mandatory) Composite Temperture 1

    public UInt64 AvailableSpare;  //(Mandatory) Available Spare 2

    public UInt64 AvailableSpareThreshold;  //(Mandatory) Available Spare Threshold  3

    public UInt64 PercentageUsed;  //(Mandatory) Percentage Used 4

    public UInt64 DataUnitsRead;  //(Mandatory) Data Units Read 5,6

    public UInt64 DataUnitsWritten;  //(Mandatory) Data Units Written 7,8

    public UInt64 HostReadCommand;  //(Mandatory) Host Read Commands 9,10

    public UInt64 HostWriteCommand;  //(Mandatory) Host Write Commands 11,12

    public UInt64 ControllerBusyTime;  //(Optional) Controller Busy Time 13,14

    public UInt64 PowerCycle;  //(Optional) Power Cycles 15,16

    public UInt64 PowerOnHours;  //(Optional) Power On Hours 17,18

    public UInt64 UnsafeShutdown;  //(Optional) Unsafe Shutdowns 19,20

    public UInt64 MediaAndDataIntegrityErr;  //(Mandatory) Media and Data Integrity Errors 21,22

    public UInt64 NumberOfErrInfoLogEntries;  //(Mandatory) Number of Error Information Log Entries 23,24

    public UInt64 WarningCompositeTemperatureTime; //(Optional) Warning Comp. Temp. Time  25,26

    public UInt64 CriticalCompositeTemperatureTime;  //(Optional) Critical Comp. Temp. Time 27,28

    public UInt64 TemperatureSensor1;  //(Optional) Temperature Sensor 1 29,30

    public UInt64 TemperatureSensor2;  //(Optional) Temperature Sensor 2 31,32

    public UInt64 TemperatureSensor3;  //(Optional) Temperature Sensor 3 33,34

    public UInt64 TemperatureSensor4;  //(Optional) Temperature Sensor 4 35,36

    public UInt64 TemperatureSensor5;  //(Optional) Temperature Sensor 5 37,38

    public UInt64 TemperatureSensor6;  //(Optional) Temperature Sensor 6 39,40

    public UInt64 TemperatureSensor7;  //(Optional) Temperature Sensor 7 41,42

    public UInt64 TemperatureSensor8;  //(Optional) Temperature Sensor 8 43,44

    public UInt64 PECycle;  //(Optional) P/E Cycle 45,46

    public UInt64 ECCFailCnt;  //(Optional) ECC Fail Count 47,48

    public UInt64 PHYErrCnt;  //(Optional) P/H PHY Error Count 49,50

    public UInt64 CRCErrCnt;  //(Optional) CRC Error Count 51,52

    public UInt64 TotalEBBCnt;  //(Optional) Total EBB Count 53,54,55,56

    public UInt64 TotalLBBCnt;  //(Optional) Total LBB Count 57,58,59,60

    public UInt64 MaxEraseCnt;  //(Optional) Maiximum Erase Count 61,62

    public UInt64 AvgEraseCnt;  //(Optional) Average MB Erase Count 63,64

    public UInt64 ProgramFailCnt;  //(Optional) Program Fail Count 65,66

    public UInt64 EraseFailCnt;  //(Optional) Erase Fail Count 67,68

    public UInt64 FlashWriteSector;  //(Optional) Flash Write Sector 69,70,70,72,73,74,75

    public UInt64 TotalSpareBlock;  //(Optional) Total Spare Block 76,77

    public UInt64 CurrentSpareBlock;  //(Optional) Current Spare Block 78,79

    public UInt64 ReadRetryCount;  //(Optional) Read Retry Count 80,81,82,83

    public UInt64 AbnormalVoltageCount;  //(Optional) Abnormal Voltage Count 84

    public UInt64 VoltageValue;  //(Optional) Voltage Value 85,86

    public UInt64 Syno_HostUNCErrorCount;  //Unrecoverable Error Count 87,88

    public UInt64 Syno_AverageEraseCount;  //MB Erase Count 89,90

    public UInt64 Syno_MaxEraseCount;  //Maximum Erase Count 91,92

    public UInt64 Syno_TotalEarlyBadBlcokCount;  //Total Early Bad Block Count 93,94

    public UInt64 Syno_TotalLaterBadBlcokCount;  //Total Later Bad Block Count 95,96

    public UInt64 Syno_NANDWriteSector;  //NAND - Write Sector 97,98,99,100,101,102,103

    public UInt64 Syno_HostWriteSector;  //Host - Write Sector 104,105,106,107,108,109,110

    public UInt64 Syno_DataReadRetryCount;  //Data - Read Retry Count 111,112,113,114

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
    public byte[] ControllerModel;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
    public byte[] SMARTVer;

    public Int32 FlashType;

    public Int32 SSDProtectMode;
}
