/*
 * Groups a status code, a Single percentage and a warning type.
 */
using System;

public struct HEALTH_STATUS
{
    public Int32 status;

    public Single percentage;

    public Int32 WarningType;
}
