/*
 * Enumerates two int-backed options, Male as 0 and Female as 1.
 */
using System.Windows.Forms;
using System.Windows;

namespace SSDWidget
{
    public enum SexOpt
    {
        Male,
        Female
    }
}
