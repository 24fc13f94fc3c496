/*
 * Byte-packed struct holding four double workload figures after an embedded private WORKLOAD_TEMP.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct WORKLOAD_STATUS
{
    private WORKLOAD_TEMP tempload;

    public double Today;    // Today

    public double Daily;    // Daily

    public double Week;    // Weekly

    public double Total;    // Total
}
