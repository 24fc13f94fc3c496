/*
 * Checks that the managed records keep the byte layout the test name ties to the drive library,
 * and that ProcessChecker refuses a second claim in the same session. The first test fills a
 * zeroed 6016-byte buffer with values at fixed offsets and reads it back as DRIVE_INFO. Each
 * assertion then ties one field to one offset, and the status records' sizes and field offsets are
 * checked directly.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace SSDWidget.Tests
{
    public class NativeLayoutTests
    {
        [Fact]
        public void DriveRecordAndStatusRecordsKeepTheLibrarysLayout()
        {
            // If this size changes, every offset written below has to be checked again.
            Assert.Equal(6016, Marshal.SizeOf(typeof(DRIVE_INFO)));

            IntPtr p = Marshal.AllocHGlobal(6016);
            try
            {
                // The buffer is zeroed first so that every field not written reads as zero. That
                // is why isHealthStatusSupport must be false and ModelName[9] must be the byte
                // that ends the name.
                Marshal.Copy(new byte[6016], 0, p, 6016);
                Marshal.WriteInt32(p, 32, 1);                     // isRTCSupport, the ninth 4-byte flag
                Marshal.WriteInt32(p, 40, 3);                     // phyno
                Marshal.WriteInt32(p, 60, 17);                    // busType
                byte[] model = Encoding.ASCII.GetBytes("SSD 256GB");
                Marshal.Copy(model, 0, p + 80, model.Length);     // ModelName
                Marshal.WriteByte(p, 507, (byte)'C');             // DriveLetter
                Marshal.WriteInt64(p, 720, 500107862016);         // Capacity
                Marshal.WriteInt32(p, 2776, 9);                   // smart[0].id
                byte[] attribute = Encoding.ASCII.GetBytes("Power On Hours");
                Marshal.Copy(attribute, 0, p + 2780, attribute.Length);
                // smart[1].id is 92 bytes after smart[0].id, so each S.M.A.R.T. entry takes 92
                // bytes. The attribute name and rawdata fall inside that span.
                Marshal.WriteInt64(p, 2776 + 80, 1234);           // smart[0].rawdata
                Marshal.WriteInt32(p, 2776 + 92, 12);             // smart[1].id
                Marshal.WriteInt64(p, 5536 + 32, 7);              // nvme_smart.PercentageUsed

                DRIVE_INFO info = (DRIVE_INFO)Marshal.PtrToStructure(p, typeof(DRIVE_INFO));

                Assert.True(info.isRTCSupport);
                Assert.False(info.isHealthStatusSupport);
                Assert.Equal(3, info.phyno);
                Assert.Equal((int)DRIVE_BUS_TYPE.BUS_TYPE_NVME, info.busType);
                Assert.Equal("SSD 256GB", Encoding.ASCII.GetString(info.ModelName, 0, 9));
                Assert.Equal(0, info.ModelName[9]);
                Assert.Equal((byte)'C', info.DriveLetter[0]);
                Assert.Equal(500107862016UL, info.Capacity);
                Assert.Equal(9, info.smart[0].id);
                Assert.Equal("Power On Hours", Encoding.ASCII.GetString(info.smart[0].attribute, 0, 14));
                Assert.Equal(1234UL, info.smart[0].rawdata);
                Assert.Equal(12, info.smart[1].id);
                Assert.Equal(7UL, info.nvme_smart.PercentageUsed);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }

            // Sizes and offsets of these records are checked without reading data, so a reordered
            // or resized field fails here.
            Assert.Equal(88, Marshal.SizeOf(typeof(WORKLOAD_STATUS)));
            Assert.Equal(56, (int)Marshal.OffsetOf(typeof(WORKLOAD_STATUS), "Today"));
            Assert.Equal(232, Marshal.SizeOf(typeof(CORE_ANALYZER_WORKLOAD)));
            Assert.Equal(512, Marshal.SizeOf(typeof(BASIC_NVME_SMART_INFO)));
            Assert.Equal(1, (int)Marshal.OffsetOf(typeof(BASIC_NVME_SMART_INFO), "CompositeTemperture"));
            Assert.Equal(512, Marshal.SizeOf(typeof(CALTENO_NVME_SMART_INFO)));
            Assert.Equal(258, (int)Marshal.OffsetOf(typeof(CALTENO_NVME_SMART_INFO), "ECCFailCnt"));
        }

        [Fact]
        public void SecondCopyInTheSameSessionIsRefused()
        {
            // This call's result is not checked, since the session may already be claimed by
            // another copy or an earlier test. Either way, the call after it in this process must
            // return false.
            ProcessChecker.IsProcessing(ProcessCheckRange.Local);

            Assert.False(ProcessChecker.IsProcessing(ProcessCheckRange.Local));
        }
    }
}
