using System;

/// <summary>
/// Groups lifetime, an integer percentage and overlifetime as 32-bit integers.
/// </summary>
public struct LIFETIME_STATUS
{
    public Int32 lifetime;

    public Int32 percentage;

    public Int32 overlifetime;
}
