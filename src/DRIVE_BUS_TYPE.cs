/*
 * Numbers a drive's storage bus as Windows does; DRIVE_INFO.busType is compared with it.
 */
public enum DRIVE_BUS_TYPE
{
    BUS_TYPE_NVME = 17
}
