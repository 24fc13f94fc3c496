using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TRIM_PARAM
{
    public int PartitionNumber;                  // Partition Number

    public int PartitionOffsetAddr;       //Partition Offset in Byte

    public int PartitionType;        //Partition Type
}
