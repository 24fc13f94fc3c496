/*
 * Names two int-backed scopes, Global as 0 and Local as 1.
 */
namespace SSDWidget
{
    public enum ProcessCheckRange
    {
        Global,
        Local
    }
}
