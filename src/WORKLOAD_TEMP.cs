/*
 * Pairs initial and current double counters with last and current year, month and day.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// No Pack is set, so default alignment applies, unlike the enclosing WORKLOAD_STATUS.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct WORKLOAD_TEMP
{
    public Double iniToday;
    public Double curToday;
    public Double iniTotal;
    public Double curTotal;
    public Int32 lastYear;
    public Int32 lastMonth;
    public Int32 lastDay;
    public Int32 curYear;
    public Int32 curMonth;
    public Int32 curDay;
}
