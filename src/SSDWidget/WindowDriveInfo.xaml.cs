/*
 * Builds the drive information window, which collects data for every drive from the native
 * SSDWidgetFunc.dll library and shows the data for one selected drive. The constructor calls
 * GetDriveInfo to fill the shared static tables (DriveInfoLog, SMARTLog, NVME_SMART_LOG,
 * HeathStatusLog, LifetimeStatusLog, WorkloadStatusLog, CoreAnalyzerWorkload), one slot per drive.
 * OnWindowDriveInfo then reads slot DriveInfoLog.CurrDev to fill the labels, the status images and
 * a capacity pie chart. Each library call hands back a pointer through a ref IntPtr, which is
 * copied into a one-element scratch array with Marshal.PtrToStructure and then spread into the
 * tables. The drive list, the partition arrows, the refresh and save buttons and the voltage
 * refresh button all redraw from those tables.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Runtime.InteropServices;

using ChartDirector;

using PortableSettingsProvider;

using SSDWidget;

namespace SSDWidget
{
    public partial class WindowDriveInfo : Window
    {
        /// <summary>
        /// Returns a drive count for physical drive phyno, with index as the slot to fill.
        /// GetDriveList treats zero as "no drive here" and then tries the NVMe variant below.
        /// </summary>
        [DllImport("SSDWidgetFunc.dll", EntryPoint = "GetDriveList")]
        public static extern Int32 lpDLLGetDriveList(Int32 phyno, Int32 index);

        /// <summary>
        /// NVMe counterpart of GetDriveList, used only when the first list call returns zero for
        /// the same phyno.
        /// </summary>
        [DllImport("SSDWidgetFunc.dll", EntryPoint = "GetNVMeDriveList")]
        public static extern Int32 lpDLLGetNVMeDriveList(Int32 phyno, Int32 index);

        /// <summary>
        /// Sets ptr to a DRIVE_INFO record for the drive found by the last list call. GetDriveInfo
        /// copies it into driveInfo[0] at once.
        /// </summary>
        [DllImport("SSDWidgetFunc.dll", EntryPoint = "GetDriveInfo")]
        public static extern Int32 lpDLLGetDriveInfo(ref IntPtr ptr);

        /// <summary>
        /// Non-NVMe health query. The C# strings are marshalled as ANSI by default, and the result
        /// comes back through ptr as a HEALTH_STATUS record.
        /// </summary>
        [DllImport("SSDWidgetFunc.dll", EntryPoint = "GetHealthStatus")]
        public static extern Int32 lpDLLGetHealthStatus(ref IntPtr ptr, Int32 index, String smartVer, Int32 Sol,
                                                        UInt64 currfree, UInt64 freethreshold,
                                                        UInt64 laterbad, UInt64 badthreshold, UInt64 avgers, UInt64 protecmode, Int32 pecycle);

        /// <summary>
        /// NVMe health query, fed from the spare-block figures of the NVMe log. It returns nothing,
        /// so the result is read only through ptr.
        /// </summary>
        [DllImport("SSDWidgetFunc.dll", EntryPoint = "PCIeGetHealthStatus")]
        public static extern void lpDLLPCIeGetHealthStatus(ref IntPtr ptr, Int32 index, Int32 AvailSpare, Int32 AvailSpareThreshold, UInt64 protecmode, UInt64 avgers, Int32 pecycle);

        /// <summary>
        /// Non-NVMe lifetime query, keyed by serial number and slot index. It answers with a
        /// LIFETIME_STATUS record through ptr.
        /// </summary>
        [DllImport("SSDWidgetFunc.dll", EntryPoint = "GetLifetimeStatus")]
        public static extern Int32 lpDLLGetLifetimeStatus(ref IntPtr ptr, Int32 sol, String sn, Int32 index, UInt64 avgers, Int32 pecycle, UInt64 pwrhrs);

        /// <summary>
        /// NVMe lifetime query that takes only the percentage-used figure.
        /// </summary>
        [DllImport("SSDWidgetFunc.dll", EntryPoint = "PCIeGetLifetimeStatus")]
        public static extern void lpDLLPCIeGetLifetimeStatus(ref IntPtr ptr, Int32 index, Int32 percentused);

        /// <summary>
        /// Workload query keyed by serial number, fed with the drive's total written sectors. It
        /// answers with a WORKLOAD_STATUS record.
        /// </summary>
        [DllImport("SSDWidgetFunc.dll", EntryPoint = "GetWorkloadStatus")]
        public static extern Int32 lpDLLGetWorkloadStatus(ref IntPtr ptr, String sn, Int32 index, UInt64 totsec);

        /// <summary>
        /// Self-test entry point. No method in this class calls it.
        /// </summary>
        [DllImport("SSDWidgetFunc.dll", EntryPoint = "SMARTSelfTest")]
        public static extern Int32 lpDLLSMARTSelfTest(Int32 mode, Int32 phyno);
        /// <summary>
        /// Per-partition TRIM query. With the default ANSI marshalling, the letter is passed as a
        /// single byte.
        /// </summary>
        [DllImport("SSDWidgetFunc.dll", EntryPoint = "GetTRIMInfo")]
        public static extern Int32 lpDLLGetTRIMInfo(ref IntPtr ptr, Int32 phyno, Int32 letteridx, char letter);
        /// <summary>
        /// Upload entry point, called by TransferFileToServer with the connection settings from
        /// SettingLog.
        /// </summary>
        [DllImport("SSDWidgetFunc.dll", EntryPoint = "TransferFileToServer")]
        public static extern Int32 lpDLLTransferFileToServer(Int32 m_devcnt, String ip, String username, String password, String platform, String group, Int32 port, Int32 mode);

        /// <summary>
        /// Log-read entry point. No method in this class calls it.
        /// </summary>
        [DllImport("SSDWidgetFunc.dll", EntryPoint = "CoreAnalyzerReadLog")]
        public static extern Int32 lpDLLCoreAnalyzerReadLog(Int32 phyno, Int32 logaddr, ref IntPtr ptr);
        /// <summary>
        /// Fills ptr with a CORE_ANALYZER_WORKLOAD record for physical drive phyno.
        /// CoreAnalyzerReadSMARTLog ignores the bool result.
        /// </summary>
        [DllImport("SSDWidgetFunc.dll", EntryPoint = "CoreAnalyzerCalculateWorkload")]
        public static extern bool lpDLLCoreAnalyzerCalculateWorkload(Int32 phyno, ref IntPtr ptr);

        /// <summary>
        /// Reads the drive's present voltage value straight from the device. ShowVoltageStatus
        /// calls it on every redraw.
        /// </summary>
        [DllImport("SSDWidgetFunc.dll", EntryPoint = "GetVoltageValue")]
        public static extern UInt64 lpDLLGetVoltageValue(Int32 phyno, Int32 busType, Int32 scsiCmdSupportType);

        // The physical drive numbers that GetDriveInfo asks the library about.
        private const Int32     MaxPhysicalDriveNumber = 32;

        /// <summary>
        /// Toggled between 0 and 1 by button_Change_Lifetime_Mode_Click. It starts at 0 as the
        /// field default.
        /// </summary>
        int                     lifetimeMode;                        

        /// <summary>
        /// Last count returned by GetDriveList for the phyno being probed, not the total number of
        /// drives.
        /// </summary>
        private Int32           devCnt;
        /// <summary>
        /// One-element scratch buffers: each holds the last record marshalled from the library
        /// before it is copied into the static tables for one drive slot.
        /// </summary>
        private DRIVE_INFO[]    driveInfo;
        private HEALTH_STATUS[]   healthStatus;
        private LIFETIME_STATUS[] lifetimeStatus;
        private WORKLOAD_STATUS[] workloadStatus;
        private TRIM_PARAM[] trimPara;
        private CORE_ANALYZER_INFO[]     coreanalyzerInfo;
        private CORE_ANALYZER_WORKLOAD[] coreanalyzerWorkload;

        /// <summary>
        /// Filling the drive tables has to come before the first redraw, because every Show method
        /// indexes the tables with DriveInfoLog.CurrDev.
        /// </summary>
        public WindowDriveInfo()
        {
            InitializeComponent();

            // Each scratch array gets exactly one element, since all the Get methods read and
            // write only index 0.
            driveInfo               = new DRIVE_INFO[1];
            healthStatus            = new HEALTH_STATUS[1];
            lifetimeStatus          = new LIFETIME_STATUS[1];
            workloadStatus          = new WORKLOAD_STATUS[1];
            trimPara                = new TRIM_PARAM[1];
            coreanalyzerInfo        = new CORE_ANALYZER_INFO[1];
            coreanalyzerWorkload    = new CORE_ANALYZER_WORKLOAD[1];

            // Probes all physical drives, fills the tables and builds the drive list. It may reset
            // CurrDev to 0 if the old index is now past the end.
            GetDriveInfo();
            // Draws the selected drive, using whatever CurrPart held when this window was created.
            OnWindowDriveInfo();
            // CurrPart is cleared only after the first redraw, so later partition arrow clicks
            // count from the first partition.
            DriveInfoLog.CurrPart = 0;
        }

        /// <summary>
        /// Places the window 168 units below the given top edge, aligned to the given left edge.
        /// </summary>
        public void SetLocate(double top, double left)
        {
            Top = top + 168;
            Left = left;
        }

        /// <summary>
        /// Redraws every panel for DriveInfoLog.CurrDev. The order matters only at the end: the
        /// chart has to be generated as a PNG file before ShowCapacityUsageChart loads it and
        /// deletes it.
        /// </summary>
        public void OnWindowDriveInfo()
        {
            ShowDriveInfo();
            ShowHealthStatus();
            ShowLifetimeStatus();
            ShowWorkloadStatus();

            // Exactly one of the voltage panel and the 4K alignment panel is shown. Each Show
            // method makes its own grid visible and collapses the other.
            int currdev = DriveInfoLog.CurrDev;
            if (DriveInfoLog.isVoltageDetectionSupport[currdev])
            {
                ShowVoltageStatus();
            }
            else
            {
                Show4KAlignmentStatus();
            }
            // GenCapacityUsageChart writes Drive<n>.png to the working directory, and
            // ShowCapacityUsageChart reads and then removes it.
            GenCapacityUsageChart();
            ShowCapacityUsageChart();

            ((MainWindow)Application.Current.MainWindow).SetMainButtonStatus();

        }
        /// <summary>
        /// Shows the health grid only for drives whose DRIVE_INFO flagged health status support.
        /// Otherwise the grid is collapsed and takes no layout space.
        /// </summary>
        public void SetDashBoard()
        {
            int currdev = DriveInfoLog.CurrDev;

            if (DriveInfoLog.isHealthStatusSupport[currdev])
            {
                this.Grid_HealthStatus.Visibility = Visibility.Visible;
            }
            else
            {
                this.Grid_HealthStatus.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Fills the identity, flash, temperature, wear, protect mode, backup and feature labels.
        /// For NVMe drives several values come from NVME_SMART_LOG instead of DriveInfoLog. As a
        /// side effect, it also sets DriveInfoLog.isTRIMSupport for the current drive.
        /// </summary>
        public void ShowDriveInfo()
        {

            SetDashBoard();

            int currdev = DriveInfoLog.CurrDev;

            label_ModelName.Content     = DriveInfoLog.ModelName[currdev];
            label_FirmwareVersion.Content = DriveInfoLog.FirmwareVersion[currdev];
            label_SerialNumber.Content    = DriveInfoLog.SerialNumber[currdev];
            label_Feature.Content      = DriveInfoLog.SupportFeature[currdev];

            // The initial 2 is always overwritten by one of the two branches below.
            Int32 flashtype=2;
            if (DriveInfoLog.busType[currdev] == (Int32)DRIVE_BUS_TYPE.BUS_TYPE_NVME)
            {                
                flashtype = NVME_SMART_LOG.FlashType[currdev];                
            }
            else
            {
                flashtype = DriveInfoLog.FlashType[currdev];                
            }

            // Codes 1 to 7 each map to a fixed flash name. Any other code, including 0 and
            // negative values, shows "MLC" through the final else.
            if (flashtype == 1)
            {
                label_FlashType.Content = "SLC";
            }
            else if (flashtype == 2)
            {
                label_FlashType.Content = "MLC";
            }
            else if (flashtype == 3)
            {
                label_FlashType.Content = "SLC-Lite";
            }
            else if (flashtype == 4)
            {
                label_FlashType.Content = "3D MLC";
            }
            else if (flashtype == 5)
            {
                label_FlashType.Content = "3D TLC";
            }
            else if (flashtype == 6)
            {
                label_FlashType.Content = "SLC-LiteX";
            }
            else if (flashtype == 7)
            {
                label_FlashType.Content = "MLC-LiteX";
            }
            else
            {
                label_FlashType.Content = "MLC";
            }
            label_DriveSpeed.Content = DriveInfoLog.DriveSpeed[currdev];
            // NVMe temperatures are stored in kelvin and converted by subtracting 273; other buses
            // are already in °C. For example, an NVMe reading of 308 gives 35 °C, and (int)(35 ×
            // 1.8) + 32 gives 95 °F.
            Int32 i_fah=0;
            Int32 i_cel=0;
            if (DriveInfoLog.busType[currdev] == (Int32)DRIVE_BUS_TYPE.BUS_TYPE_NVME)
            {                
                i_cel = DriveInfoLog.Temperature[currdev]-273;
                i_fah = (Int32)(i_cel * 1.8) + 32;
                label_Temperature.Content = i_cel.ToString() + "°C / " + i_fah.ToString() + "°F";
            }
            else
            {
                i_cel = DriveInfoLog.Temperature[currdev];
                i_fah = (Int32)(i_cel * 1.8) + 32;
                label_Temperature.Content = i_cel.ToString() + "°C / " + i_fah.ToString() + "°F";
            }
            
            // The 3000 default is always replaced below, by the NVMe log value or by the
            // DriveInfoLog value widened to UInt64.
            UInt64 avgerscnt = 0;
            UInt64 pecycle = 3000;
            if (DriveInfoLog.busType[currdev] == (Int32)DRIVE_BUS_TYPE.BUS_TYPE_NVME)
            {
                avgerscnt = NVME_SMART_LOG.AvgEraseCnt[currdev];
                pecycle = NVME_SMART_LOG.PECycle[currdev];
            }
            else
            {
                avgerscnt = DriveInfoLog.AverageEraseCount[currdev];
                pecycle = (UInt64)DriveInfoLog.PECycle[currdev];
            }

            label_AverageEraseCount.Content = avgerscnt;
            label_PECycle.Content = pecycle;

            // Protect mode is read from NVME_SMART_LOG for NVMe drives and from DriveInfoLog for
            // other buses.
            UInt64 imode = 0;
            if (DriveInfoLog.busType[currdev] == (Int32)DRIVE_BUS_TYPE.BUS_TYPE_NVME)
            {
                imode = (UInt64)NVME_SMART_LOG.SSDProtectMode[currdev];
            }
            else
            {
                imode = DriveInfoLog.SSDProtectMode[currdev];
            }

            // Only 0x3 and 0x7 select a special mode text. 0x0 and every other value show the
            // "Normal Mode" resource string.
            if (imode == 0x0)
            {
                label_DriveStatus.Content = FindResource("Normal Mode").ToString();
            }
            else if (imode == 0x3)
            {
                label_DriveStatus.Content = FindResource("Write Protect Mode").ToString();
            }
            else if (imode == 0x7)
            {
                label_DriveStatus.Content = FindResource("Read Only Mode").ToString();
            }
            else
            {
                label_DriveStatus.Content = FindResource("Normal Mode").ToString();
            }

            // The three backup-time controls are hidden, not collapsed, when the drive lacks the
            // feature, so the layout keeps their space.
            if(DriveInfoLog.isCoresnapshotSupport[currdev] == true)
            {
                label_Last_Backup_Time_Title.Visibility = Visibility.Visible;
                label_Last_Backup_Time.Visibility = Visibility.Visible;
                Rectangle_Last_Backup_Time_Title.Visibility = Visibility.Visible;

                // In mode 2 the label shows a fixed text chosen by version: 1 shows the recovered
                // resource string, 2 shows a literal text, and anything else shows dashes.
                if(DriveInfoLog.CoresnapshotMode[currdev] == 2)
                {
                    if (DriveInfoLog.CoreSnapshotVersion[currdev] == 1)
                    {
                        label_Last_Backup_Time.Content = FindResource("Has been recovered").ToString();
                    }
                    else if (DriveInfoLog.CoreSnapshotVersion[currdev] == 2)
                    {
                        label_Last_Backup_Time.Content = "Never backup";
                    }
                    else
                    {
                        label_Last_Backup_Time.Content = "---";
                    }
                }
                else
                {
                    // Outside mode 2, versions 0x4 and 0x5 append a recovered or lock-state suffix
                    // to the stored backup time. Every other version shows the bare time.
                    if (DriveInfoLog.CoreSnapshotVersion[currdev] == 0x4)
                    {
                        if (DriveInfoLog.CoresnapshotHasBeenRecoverd[currdev] == 1)
                        {
                            label_Last_Backup_Time.Content = DriveInfoLog.LastBackupTime[currdev] + "(Has been recovered)";
                        }
                        else
                        {
                            label_Last_Backup_Time.Content = DriveInfoLog.LastBackupTime[currdev];
                        }
                    }
                    else if (DriveInfoLog.CoreSnapshotVersion[currdev] == 0x5)
                    {
                        if (DriveInfoLog.CoresnapshotLockMode[currdev] == 1)
                        {
                            label_Last_Backup_Time.Content = DriveInfoLog.LastBackupTime[currdev] + "(Locked)";
                        }
                        else
                        {
                            label_Last_Backup_Time.Content = DriveInfoLog.LastBackupTime[currdev] + "(Unlocked)";
                        }
                    }
                    else
                    {
                        label_Last_Backup_Time.Content = DriveInfoLog.LastBackupTime[currdev];
                    }
                }
            }
            else
            {
                label_Last_Backup_Time_Title.Visibility = Visibility.Hidden;
                label_Last_Backup_Time.Visibility = Visibility.Hidden;
                Rectangle_Last_Backup_Time_Title.Visibility = Visibility.Hidden;
            }

            // All seven feature labels are cleared first, so slots not filled below show nothing
            // instead of the previous drive's features.
            label_Feature1.Content = "";
            label_Feature2.Content = "";
            label_Feature3.Content = "";
            label_Feature4.Content = "";
            label_Feature5.Content = "";
            label_Feature6.Content = "";
            label_Feature7.Content = "";

            // Features are packed in a fixed order with no gaps, and n counts them. Each test is a
            // plain substring search of the feature text, so "TRIM" matches anywhere in it.
            string[] feature = new string[10];
            Int32 n = 0;

            // When the feature text is null, the seven labels stay empty and isTRIMSupport keeps
            // its earlier value.
            if (DriveInfoLog.SupportFeature[currdev] != null)
            {
                // Up to eight entries can be added here, but only seven labels exist. With every
                // feature present, the eighth entry ("CoreVolt 2") is not displayed.
                if (DriveInfoLog.SupportFeature[currdev].IndexOf("S.M.A.R.T.") >= 0)
                {
                    feature[n] = "S.M.A.R.T.";
                    n++;
                }
                // The TRIM support flag is rewritten from the feature text on every redraw,
                // whether or not TRIM is found.
                if (DriveInfoLog.SupportFeature[currdev].IndexOf("TRIM") >= 0)
                {
                    DriveInfoLog.isTRIMSupport[currdev] = true;
                    feature[n] = "TRIM";
                    n++;
                }
                else
                {
                    DriveInfoLog.isTRIMSupport[currdev] = false;
                }

                if (DriveInfoLog.SupportFeature[currdev].IndexOf("Security") >= 0)
                {
                    feature[n] = "Security";
                    n++;
                }
                if (DriveInfoLog.SupportFeature[currdev].IndexOf("LBA48") >= 0)
                {
                    feature[n] = "LBA48";
                    n++;
                }
                if (DriveInfoLog.SupportFeature[currdev].IndexOf("NCQ") >= 0)
                {
                    feature[n] = "NCQ";
                    n++;
                }
                // The CoreSnapshot name depends on the version number, with "CoreSnapshot" for any
                // version outside 1 to 5. Exactly one entry is added either way.
                if (DriveInfoLog.SupportFeature[currdev].IndexOf("Coresnapshot") >= 0)
                {
                    if (DriveInfoLog.CoreSnapshotVersion[currdev] == 1)
                    {
                        feature[n] = "CoreSnapshot Lite";
                    }
                    else if (DriveInfoLog.CoreSnapshotVersion[currdev] == 2)
                    {
                        feature[n] = "CoreSnapshot 2";
                    }
                    else if (DriveInfoLog.CoreSnapshotVersion[currdev] == 3)
                    {
                        feature[n] = "CoreSnapshot 2 ASR";
                    }
                    else if (DriveInfoLog.CoreSnapshotVersion[currdev] == 4)
                    {
                        feature[n] = "CoreSnapshot 3";
                    }
                    else if (DriveInfoLog.CoreSnapshotVersion[currdev] == 5)
                    {
                        feature[n] = "CoreSnapshot 2 Plus";
                    }
                    else
                    {
                        feature[n] = "CoreSnapshot";
                    }
                    n++;
                }

                // "4K Alignment" is listed only together with voltage detection support. When
                // voltage detection is absent, the separate 4K alignment panel shows the alignment
                // state instead.
                if (DriveInfoLog.isVoltageDetectionSupport[currdev] == true 
                    && DriveInfoLog.isPartStartOffset4KAlignment[currdev] == true)
                {
                    feature[n] = "4K Alignment";
                    n++;
                }
                if (DriveInfoLog.isVoltageDetectionSupport[currdev] == true)
                {
                    feature[n] = "CoreVolt 2";
                    n++;
                }

                // Maps the packed index to the matching label. For example, with n = 3 only labels
                // 1 to 3 receive text.
                for (Int32 i = 0; i < n; i++)
                {
                    if (i == 0)
                    {
                        label_Feature1.Content = feature[i];
                    }
                    else if (i == 1)
                    {
                        label_Feature2.Content = feature[i];
                    }
                    else if (i == 2)
                    {
                        label_Feature3.Content = feature[i];
                    }
                    else if (i == 3)
                    {
                        label_Feature4.Content = feature[i];
                    }
                    else if (i == 4)
                    {
                        label_Feature5.Content = feature[i];
                    }
                    else if (i == 5)
                    {
                        label_Feature6.Content = feature[i];
                    }
                    else if (i == 6)
                    {
                        label_Feature7.Content = feature[i];
                    }
                }
            }
        }
        /// <summary>
        /// Picks the health image from HeathStatusLog.status: 1 is ok, 2 is warning, 3 is alert.
        /// </summary>
        public void ShowHealthStatus()
        {
            int currdev = DriveInfoLog.CurrDev;
            BitmapImage bi = new BitmapImage();

            int ok = 1;
            int warning = 2;
            int alert = 3;

            // Any other status value matches no branch, so the BitmapImage is assigned without a
            // URI being set on it.
            if (HeathStatusLog.status[currdev] == ok)
            {
                bi.BeginInit();
                bi.UriSource = new Uri("pack://application:,,,/image/DriveInfo/health_ok.png");
                bi.EndInit();
            }
            else if (HeathStatusLog.status[currdev] == warning)
            {
                bi.BeginInit();
                bi.UriSource = new Uri("pack://application:,,,/image/DriveInfo/health_warning.png");
                bi.EndInit();
            }
            else if (HeathStatusLog.status[currdev] == alert)
            {
                bi.BeginInit();
                bi.UriSource = new Uri("pack://application:,,,/image/DriveInfo/health_alert.png");
                bi.EndInit();
            }
            // The image is assigned after the branches, so an unmatched status still replaces the
            // previous drive's image.
            imgHealthStatus.Stretch = Stretch.Fill;
            imgHealthStatus.Source = bi;
        }

        /// <summary>
        /// Chooses one of eleven lifetime images in 10-percent steps and prints the raw percentage
        /// beside it. For example, 73 selects lifetime_7 and shows "73%".
        /// </summary>
        public void ShowLifetimeStatus()
        {
            int currdev = DriveInfoLog.CurrDev;
            int percent = LifetimeStatusLog.percentage[currdev];

            BitmapImage bi = new BitmapImage();

            // Values of 100 and over use lifetime_10. This first test is not chained to the
            // else-if list, but every later branch requires a value under 100, so none of them
            // also fires.
            if (percent >= 100)
            {
                bi.BeginInit();
                bi.UriSource = new Uri("pack://application:,,,/image/DriveInfo/lifetime_10.png");
                bi.EndInit();
            }
            if (percent < 100 && percent >= 90)
            {
                bi.BeginInit();
                bi.UriSource = new Uri("pack://application:,,,/image/DriveInfo/lifetime_9.png");
                bi.EndInit();
            }
            else if (percent < 90 && percent >= 80)
            {
                bi.BeginInit();
                bi.UriSource = new Uri("pack://application:,,,/image/DriveInfo/lifetime_8.png");
                bi.EndInit();
            }
            else if (percent < 80 && percent >= 70)
            {
                bi.BeginInit();
                bi.UriSource = new Uri("pack://application:,,,/image/DriveInfo/lifetime_7.png");
                bi.EndInit();
            }
            else if (percent < 70 && percent >= 60)
            {
                bi.BeginInit();
                bi.UriSource = new Uri("pack://application:,,,/image/DriveInfo/lifetime_6.png");
                bi.EndInit();
            }
            else if (percent < 60 && percent >= 50)
            {
                bi.BeginInit();
                bi.UriSource = new Uri("pack://application:,,,/image/DriveInfo/lifetime_5.png");
                bi.EndInit();
            }
            else if (percent < 50 && percent >= 40)
            {
                bi.BeginInit();
                bi.UriSource = new Uri("pack://application:,,,/image/DriveInfo/lifetime_4.png");
                bi.EndInit();
            }
            else if (percent < 40 && percent >= 30)
            {
                bi.BeginInit();
                bi.UriSource = new Uri("pack://application:,,,/image/DriveInfo/lifetime_3.png");
                bi.EndInit();
            }
            else if (percent < 30 && percent >= 20)
            {
                bi.BeginInit();
                bi.UriSource = new Uri("pack://application:,,,/image/DriveInfo/lifetime_2.png");
                bi.EndInit();
            }
            else if (percent < 20 && percent >= 10)
            {
                bi.BeginInit();
                bi.UriSource = new Uri("pack://application:,,,/image/DriveInfo/lifetime_1.png");
                bi.EndInit();
            }
            else if (percent < 10 && percent >= 0)
            {
                bi.BeginInit();
                bi.UriSource = new Uri("pack://application:,,,/image/DriveInfo/lifetime_0.png");
                bi.EndInit();
            }

            imgLifetimeStatus.Stretch = Stretch.Fill;
            imgLifetimeStatus.Source = bi;

            // The label shows the unclamped value, so a percentage over 100 is printed as it
            // stands.
            labelLifetime.Content = percent + "%";
        }

        /// <summary>
        /// Converts four sector counts into text, treating each sector as 512 bytes. The unit steps
        /// from MB to GB to TB by powers of 1024.
        /// </summary>
        public void ShowWorkloadStatus()
        {
            int currdev = DriveInfoLog.CurrDev;
            double workload = 0;

            // For example, 4,194,304 sectors × 512 = 2 GiB, which is 2048 MB here. That is over
            // 1024, so it becomes 2 and shows "2GB". Values of 1024 MB or less stay in MB.
            workload = WorkloadStatusLog.Today[currdev] * 512.0 / 1024 / 1024; //MB
            if (workload > 1024)
            {
                workload = workload / 1024;
                // After the first division the value is in GB. Above 1024 GB it is divided again
                // and shown in TB, rounded to two decimals.
                label_WorkloadToday.Content = workload > 1024 ? Math.Round((workload / 1024), 2) + "TB" : Math.Round(workload, 2) + "GB";
            }
            else
            {
                label_WorkloadToday.Content = Math.Round(workload, 2) + "MB";
            }
            // Daily, Week and Total follow the same sector-to-unit steps as Today.
            workload = WorkloadStatusLog.Daily[currdev] * 512.0 / 1024 / 1024;
            if (workload > 1024)
            {
                workload = workload / 1024;
                label_WorkloadDaily.Content = workload > 1024 ? Math.Round((workload / 1024), 2) + "TB" : Math.Round(workload, 2) + "GB";
            }
            else
            {
                label_WorkloadDaily.Content = Math.Round(workload, 2) + "MB";
            }
            workload = WorkloadStatusLog.Week[currdev] * 512.0 / 1024 / 1024;
            if (workload > 1024)
            {
                workload = workload / 1024;
                label_WorkloadWeek.Content = workload > 1024 ? Math.Round((workload / 1024), 2) + "TB" : Math.Round(workload, 2) + "GB";
            }
            else
            {
                label_WorkloadWeek.Content = Math.Round(workload, 2) + "MB";
            }
            workload = WorkloadStatusLog.Total[currdev] * 512.0 / 1024 / 1024;
            if (workload > 1024)
            {
                workload = workload / 1024;
                label_WorkloadTotal.Content = workload > 1024 ? Math.Round((workload / 1024), 2) + "TB" : Math.Round(workload, 2) + "GB";
            }
            else
            {
                label_WorkloadTotal.Content = Math.Round(workload, 2) + "MB";
            }
        }


        /// <summary>
        /// Returns the smallest of the first 168 entries stored for the current drive in
        /// CoreAnalyzerWorkload.gTotalAbnVoltCntSum.
        /// </summary>
        double FindMinAbnVoltCnt()
        {
            int currdev = DriveInfoLog.CurrDev;
            double min;
            int i;

            min = CoreAnalyzerWorkload.gTotalAbnVoltCntSum[currdev, 0];

            // Starts at index 1, because index 0 seeded min. The scan always covers exactly 168
            // entries, regardless of how many hold data.
            for (i = 1; i < 168; i++)
            {
                if (min > CoreAnalyzerWorkload.gTotalAbnVoltCntSum[currdev, i])
                {
                    min = CoreAnalyzerWorkload.gTotalAbnVoltCntSum[currdev, i];
                }
            }

            return min;
        }

        /// <summary>
        /// Returns the largest of the same 168 entries that FindMinAbnVoltCnt scans.
        /// </summary>
        double FindMaxAbnVoltCnt()
        {
            int currdev = DriveInfoLog.CurrDev;
            double max;
            int i;

            max = CoreAnalyzerWorkload.gTotalAbnVoltCntSum[currdev, 0];

            for (i = 1; i < 168; i++)
            {
                if (max < CoreAnalyzerWorkload.gTotalAbnVoltCntSum[currdev, i])
                {
                    max = CoreAnalyzerWorkload.gTotalAbnVoltCntSum[currdev, i];
                }
            }

            return max;
        }

        /// <summary>
        /// Shows the voltage panel with the spread of the stored abnormal-voltage counts and a
        /// fresh voltage reading. The reading is also stored back into DriveInfoLog.VoltageValue.
        /// </summary>
        public void ShowVoltageStatus()
        {
            int currdev = DriveInfoLog.CurrDev;
            int phyno = DriveInfoLog.Phyno[currdev];
            int busType = DriveInfoLog.busType[currdev];
            int scsiCmdSupportType = DriveInfoLog.scsiCmdSupportType[currdev];

            double dMinVoltcount;
            double dMaxVoltcount;
            double dTotVoltCount;

            // Collapsing the 4K grid keeps the two panels mutually exclusive, matching
            // Show4KAlignmentStatus.
            this.Grid_CoreVolt.Visibility   = Visibility.Visible;
            this.Grid_4KAlignment.Visibility = Visibility.Collapsed;

            dMaxVoltcount = FindMaxAbnVoltCnt();
            dMinVoltcount = FindMinAbnVoltCnt();
            // The displayed count is max − min over the 168 entries. For example, a low of 12 and
            // a high of 20 show 8.
            dTotVoltCount = dMaxVoltcount - dMinVoltcount;

            label_AbnormalVoltageCount.Content = dTotVoltCount;

            // Calls the library on each redraw, so the value may differ from the one captured by
            // SaveDriveInfo.
            DriveInfoLog.VoltageValue[currdev] = lpDLLGetVoltageValue(phyno, busType, scsiCmdSupportType);
            label_voltage_value.Content = DriveInfoLog.VoltageValue[currdev];
        }

        /// <summary>
        /// Shows the 4K alignment panel with one of two images, chosen by the partition start
        /// offset flag from DRIVE_INFO.
        /// </summary>
        public void Show4KAlignmentStatus()
        {
            int currdev = DriveInfoLog.CurrDev;
            bool isSupport = DriveInfoLog.isPartStartOffset4KAlignment[currdev];
            BitmapImage bi = new BitmapImage();

            this.Grid_CoreVolt.Visibility = Visibility.Collapsed;
            this.Grid_4KAlignment.Visibility = Visibility.Visible;

            // alignment_o is used when the flag is true, alignment otherwise.
            if (isSupport == true)
            {
                bi.BeginInit();
                bi.UriSource = new Uri("pack://application:,,,/image/DriveInfo/alignment_o.png");
                bi.EndInit();
            }
            else
            {
                bi.BeginInit();
                bi.UriSource = new Uri("pack://application:,,,/image/DriveInfo/alignment.png");
                bi.EndInit();
            }
            img4KAlignmentStatus.Stretch = Stretch.Fill;
            img4KAlignmentStatus.Source = bi;
        }

        /// <summary>
        /// Totals the size and free space of all of the current drive's partitions in GiB, then
        /// renders a used/free pie chart to Drive&lt;n&gt;.png.
        /// </summary>
        public void GenCapacityUsageChart()
        {
            int currdev = DriveInfoLog.CurrDev;
            double free = 0, used = 0, tol = 0;
            String file;

            // Every partition is summed, not only the one at CurrPart. For example, partitions of
            // 500 GiB with 200 free and 100 GiB with 50 free give used 350 and free 250.
            for (int i = 0; i < DriveInfoLog.DriveLetterCnt[currdev]; i++)
            {
                tol += ((double)(DriveInfoLog.PartiTot[currdev, i]) / 1024 / 1024 / 1024);
                free += ((double)(DriveInfoLog.PartiFree[currdev, i]) / 1024 / 1024 / 1024);
            }

            // Used is taken from the unrounded sums, and both are rounded to two decimals only for
            // the chart.
            used = tol - free;
            free = Math.Round(free, 2);
            used = Math.Round(used, 2);
            // The file name depends only on the drive index, so each redraw overwrites the same
            // file for a given drive.
            file = "Drive" + currdev + ".png";
            GenPieChart(file, used, free);
        }

        /// <summary>
        /// Loads the pie chart PNG into the image control and removes the file. With no partitions,
        /// it shows the no-partition marker instead.
        /// </summary>
        public void ShowCapacityUsageChart()
        {
            int currdev = DriveInfoLog.CurrDev;
            int currpart = DriveInfoLog.CurrPart;
            String file;

            label_Partition.Content = "";

            file = "Drive" + currdev + ".png";
            imgPieChart.Visibility = Visibility.Hidden;

            // This method only hides the partition arrow buttons and never shows them.
            Btn_Part_Sel_Right_Control.Visibility = Visibility.Hidden;
            Btn_Part_Sel_Left_Control.Visibility = Visibility.Hidden;
            ellipse_NoPartition.Visibility = Visibility.Hidden;
            // With zero partitions the chart file is still deleted. File.Delete does not throw
            // when the file does not exist.
            if (DriveInfoLog.DriveLetterCnt[currdev] == 0)
            {
                ellipse_NoPartition.Visibility = Visibility.Visible;
                File.Delete(file);
                return;
            }
            imgPieChart.Visibility = Visibility.Visible;

             // Opens the file written by GenCapacityUsageChart. This throws if GenPieChart did not
             // produce it.
             FileStream fs       = new FileStream(file, FileMode.Open);
            // The label names the partition at CurrPart, while the chart itself shows the whole
            // drive.
            label_Partition.Content = DriveInfoLog.DriveLetter[currdev, currpart].ToString() + ":";

            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            bi.StreamSource = fs;
            // OnLoad decodes the whole image during EndInit, which is what lets the stream be
            // closed and the file deleted right afterwards.
            bi.CacheOption = BitmapCacheOption.OnLoad;
            bi.EndInit();
            fs.Close();       

            imgPieChart.BeginInit();
            imgPieChart.Source = bi;
            imgPieChart.EndInit();

            // Removing the file after loading means a second show without a fresh
            // GenCapacityUsageChart would find no file.
            File.Delete(file);
        }


        /// <summary>
        /// Draws a 200 × 200 ChartDirector pie of used against free space and writes it to
        /// FileName. The slice labels come from the "Used" and "Free" resources.
        /// </summary>
        protected void GenPieChart(String FileName, double used, double free)
        {
            double[] data = new double[] { used, free };

            string used_string = FindResource("Used").ToString();
            string free_string = FindResource("Free").ToString();
            string[] label = new string[] { used_string, free_string };
            var c = new PieChart(200, 200);
            // Centres the pie at (95, 120) with a radius of 53.
            c.setPieSize(95, 120, 53);
            c.setData(data, label);
            // Slice labels are transparent, so the values appear only in the legend.
            c.setLabelStyle("", 8, Chart.Transparent);
            c.setBackground(0x50505A, 0x50505A);
            // The two colours are applied to the data in order: the first to used, the second to
            // free.
            c.setColors(Chart.DataColor, new int[] { 0x00F0B4, 0xCDF54B });
            LegendBox b = c.addLegend(95, 5, true, "Microsoft JhengHei Bold", 11);
            b.setAlignment(Chart.TopCenter);
            b.setFontColor(0xffffff);
            b.setBackground(Chart.Transparent, Chart.Transparent);
            // Each legend row shows the slice name in a 50-wide block and its value with a "GB"
            // suffix, right-aligned in a 100-wide block.
            b.setText("<*block,width=50*>{label}<*/*><*block,width=100,halign=right*>{value}GB<*/*>");
            // makeChart writes the image file that ShowCapacityUsageChart later opens.
            c.makeChart(FileName);
        }

        //tool function for DLL
        public Int32 GetDriveList(Int32 phyno, Int32 index)
        {
            // Returns the count from the first list call when it is non-zero. Otherwise it returns
            // the NVMe list's count, so zero means neither list found a drive at phyno.
            this.devCnt = lpDLLGetDriveList(phyno, index);
            GC.Collect();
            // The NVMe list is asked only after the first list returns zero.
            if (this.devCnt == 0)
            {
                this.devCnt = lpDLLGetNVMeDriveList(phyno, index);
            }
            GC.Collect();
            return devCnt;
        }

        /// <summary>
        /// Reads every drive that the library serves into its own slot of the shared tables and
        /// lists the drives in comboBox_Selec_Drive, keeping the current drive selected.
        /// </summary>
        public void GetDriveInfo()
        {
            // The count is rebuilt from scratch, and each found drive takes the next slot in the
            // tables.
            DriveInfoLog.TotDevCnt = 0;

            // Stops at 32 physical numbers or when MaxDeviceNumber slots are filled, whichever
            // comes first.
            for (Int32 phyno = 0; phyno < MaxPhysicalDriveNumber && DriveInfoLog.TotDevCnt < DriveInfoLog.MaxDeviceNumber; phyno++)
            {
                // The current TotDevCnt is passed as the slot index, and physical numbers with no
                // drive are skipped without using a slot.
                if (GetDriveList(phyno, DriveInfoLog.TotDevCnt) == 0)
                {
                    continue;
                }

                // The library sets p. The record it points to is copied into managed memory by
                // PtrToStructure before the next call.
                IntPtr p = new IntPtr();

                lpDLLGetDriveInfo(ref p);
                // driveInfo[0] holds this drive's record only until the next loop pass.
                // GetTRIMPara reads it directly, so it has to run in this same pass.
                driveInfo[0] = (DRIVE_INFO)Marshal.PtrToStructure(p, typeof(DRIVE_INFO));

                // Slot i is the compact drive index and can differ from the physical number, which
                // is saved in Phyno[i].
                Int32 i = DriveInfoLog.TotDevCnt;
                SaveDriveInfo(i);

                // These must follow SaveDriveInfo, because they read the serial number, bus type,
                // counters and drive letters that it stored for slot i.
                GetHealthStatus(i);
                GetLifetimeStatus(i);
                GetWorkLoadStatus(i);
                GetTRIMPara(i);
                // The analyzer data is read only for drives that flag support. Other slots keep
                // whatever the table held before.
                if (DriveInfoLog.isCoreAnalyzerSupport[i])
                {
                    CoreAnalyzerReadSMARTLog(i);
                }

                DriveInfoLog.TotDevCnt++;
            }

            // After a rescan with fewer drives, an old CurrDev would point past the filled slots,
            // so both indexes return to the first drive and partition.
            if (DriveInfoLog.CurrDev >= DriveInfoLog.TotDevCnt)
            {
                DriveInfoLog.CurrDev = 0;
                DriveInfoLog.CurrPart = 0;
            }

            // The callers show the drive once the list is made, so the list's own selection change
            // does not show it again.
            comboBox_Selec_Drive.SelectionChanged -= ComboBox_SelectionChanged;
            // Item i carries value i, so a selection maps straight back to a slot index. The text
            // shows the disk resource name, the physical number and the model.
            comboBox_Selec_Drive.Items.Clear();
            for (int i = 0; i < DriveInfoLog.TotDevCnt; i++)
            {
                comboBox_Selec_Drive.Items.Add(new ComboBoxItem(i.ToString(), FindResource("Disk").ToString() + " " + DriveInfoLog.Phyno[i] + "     " + DriveInfoLog.ModelName[i]));
            }
            // Selects the entry for CurrDev while the handler is detached, so nothing redraws
            // here.
            ComboUtil.SetItemValue(comboBox_Selec_Drive, DriveInfoLog.CurrDev.ToString());
            comboBox_Selec_Drive.SelectionChanged += ComboBox_SelectionChanged;
        }

        /// <summary>
        /// Copies the record in driveInfo[0] into slot i of DriveInfoLog, SMARTLog and NVME_SMART_LOG.
        /// </summary>
        private void SaveDriveInfo(Int32 i)
        {
            // Copies the whole DRIVE_INFO record, including all NVMe fields, whatever the bus
            // type. The Show methods then choose per bus which table to read.
            DRIVE_INFO info = driveInfo[0];

            DriveInfoLog.isPartStartOffset4KAlignment[i] = info.isPartStartOffset4KAlignment;
            DriveInfoLog.isCryptoScrambleSupport[i] = info.isCryptoScrambleSupport;
            DriveInfoLog.isWriteProtctSupport[i] = info.isWriteProtctSupport;
            DriveInfoLog.isDeviceSelfTestSupport[i] = info.isDeviceSelfTestSupport;
            DriveInfoLog.isSecureEraseSupport[i] = info.isSecureEraseSupport;
            DriveInfoLog.isCoresnapshotSupport[i] = info.isCoresnapshotSupport;
            DriveInfoLog.isCoreAnalyzerSupport[i] = info.isCoreAnalyzerSupport;
            DriveInfoLog.isVoltageDetectionSupport[i] = info.isVoltageDetectionSupport;
            DriveInfoLog.isRTCSupport[i] = info.isRTCSupport;
            DriveInfoLog.isHealthStatusSupport[i] = info.isHealthStatusSupport;

            DriveInfoLog.Phyno[i] = info.phyno;
            DriveInfoLog.PECycle[i] = info.PECycle;
            DriveInfoLog.FlashType[i] = info.FlashType;
            DriveInfoLog.Solution[i] = info.Sol;
            DriveInfoLog.DriveLetterCnt[i] = info.DriveLetterCnt;
            DriveInfoLog.busType[i] = info.busType;
            DriveInfoLog.scsiCmdSupportType[i] = info.scsiCmdSupportType;
            DriveInfoLog.Temperature[i] = info.Temperature;
            DriveInfoLog.FormFactor[i] = info.FormFactor;
            DriveInfoLog.CoreSnapshotVersion[i] = info.CoreSnapshotVersion;

            // Fixed byte fields become strings cut at their first zero byte, using the system's
            // default encoding.
            DriveInfoLog.ModelName[i] = ByteToString(info.ModelName);
            DriveInfoLog.FirmwareVersion[i] = ByteToString(info.Firmware);
            DriveInfoLog.SerialNumber[i] = ByteToString(info.SerialNumber);
            DriveInfoLog.SupportFeature[i] = ByteToString(info.Feature);
            DriveInfoLog.DriveSpeed[i] = ByteToString(info.SATASpeed);
            DriveInfoLog.SMARTVer[i] = ByteToString(info.smartVer);

            DriveInfoLog.LifetimeLeft[i] = info.LifetimeLeft;
            DriveInfoLog.TotalSectorWrite[i] = info.TotalSectorWrite;
            DriveInfoLog.AverageEraseCount[i] = info.AverageEraseCount;
            DriveInfoLog.TotalLaterBadCount[i] = info.TotalLaterBadCount;
            DriveInfoLog.BadBlockThreshold[i] = info.BadBlockThreshold;
            DriveInfoLog.FreeBlockThreshold[i] = info.FreeBlockThreshold;
            DriveInfoLog.CurrentFreeBlock[i] = info.CurrentFreeBlock;
            DriveInfoLog.SSDProtectMode[i] = info.SSDProtectMode;
            DriveInfoLog.PowerOnHours[i] = info.PowerOnHours;
            DriveInfoLog.VoltageValue[i] = info.VoltageValue;
            DriveInfoLog.TotalCapacity[i] = info.Capacity;

            // Copies all 128 letter and size entries, used or not. Readers bound themselves with
            // DriveLetterCnt.
            for (int k = 0; k < 128; k++)
            {
                DriveInfoLog.DriveLetter[i, k] = (char)info.DriveLetter[k];
                DriveInfoLog.PartiFree[i, k] = info.PartiFree[k];
                DriveInfoLog.PartiTot[i, k] = info.PartiTot[k];
            }

            // Only the entries with a non-zero id are kept, in order, and counted in ItemCnt.
            SMARTLog.ItemCnt[i] = 0;
            // For example, ids 0, 5, 0, 9 store ids 5 and 9 at positions 0 and 1 and leave ItemCnt
            // at 2. Entries past ItemCnt keep older data.
            foreach (SMART_LOG smart in info.smart)
            {
                if (smart.id == 0)
                {
                    continue;
                }

                SMARTLog.ID[i, SMARTLog.ItemCnt[i]] = smart.id;
                SMARTLog.Attribute[i, SMARTLog.ItemCnt[i]] = ByteToString(smart.attribute);
                SMARTLog.RawData[i, SMARTLog.ItemCnt[i]] = smart.rawdata;
                SMARTLog.ItemCnt[i]++;
            }

            // NVMe health fields are copied one by one into slot i of NVME_SMART_LOG, including
            // the Syno_ fields saved under the Almedor_ names.
            NVME_SMART_INFO nvme = info.nvme_smart;
            NVME_SMART_LOG.CriticalWarning[i] = nvme.CriticalWarning;
            NVME_SMART_LOG.CompositeTemperture[i] = nvme.CompositeTemperture;
            NVME_SMART_LOG.AvailableSpare[i] = nvme.AvailableSpare;
            NVME_SMART_LOG.AvailableSpareThreshold[i] = nvme.AvailableSpareThreshold;
            NVME_SMART_LOG.PercentageUsed[i] = nvme.PercentageUsed;
            NVME_SMART_LOG.DataUnitsRead[i] = nvme.DataUnitsRead;
            NVME_SMART_LOG.DataUnitsWritten[i] = nvme.DataUnitsWritten;
            NVME_SMART_LOG.HostReadCommand[i] = nvme.HostReadCommand;
            NVME_SMART_LOG.HostWriteCommand[i] = nvme.HostWriteCommand;
            NVME_SMART_LOG.ControllerBusyTime[i] = nvme.ControllerBusyTime;
            NVME_SMART_LOG.PowerCycle[i] = nvme.PowerCycle;
            NVME_SMART_LOG.PowerOnHours[i] = nvme.PowerOnHours;
            NVME_SMART_LOG.UnsafeShutdown[i] = nvme.UnsafeShutdown;
            NVME_SMART_LOG.MediaAndDataIntegrityErr[i] = nvme.MediaAndDataIntegrityErr;
            NVME_SMART_LOG.NumberOfErrInfoLogEntries[i] = nvme.NumberOfErrInfoLogEntries;
            NVME_SMART_LOG.WarningCompositeTemperatureTime[i] = nvme.WarningCompositeTemperatureTime;
            NVME_SMART_LOG.CriticalCompositeTemperatureTime[i] = nvme.CriticalCompositeTemperatureTime;
            NVME_SMART_LOG.TemperatureSensor1[i] = nvme.TemperatureSensor1;
            NVME_SMART_LOG.TemperatureSensor2[i] = nvme.TemperatureSensor2;
            NVME_SMART_LOG.TemperatureSensor3[i] = nvme.TemperatureSensor3;
            NVME_SMART_LOG.TemperatureSensor4[i] = nvme.TemperatureSensor4;
            NVME_SMART_LOG.TemperatureSensor5[i] = nvme.TemperatureSensor5;
            NVME_SMART_LOG.TemperatureSensor6[i] = nvme.TemperatureSensor6;
            NVME_SMART_LOG.TemperatureSensor7[i] = nvme.TemperatureSensor7;
            NVME_SMART_LOG.TemperatureSensor8[i] = nvme.TemperatureSensor8;
            NVME_SMART_LOG.PECycle[i] = nvme.PECycle;
            NVME_SMART_LOG.ECCFailCnt[i] = nvme.ECCFailCnt;
            NVME_SMART_LOG.PHYErrCnt[i] = nvme.PHYErrCnt;
            NVME_SMART_LOG.CRCErrCnt[i] = nvme.CRCErrCnt;
            NVME_SMART_LOG.TotalEBBCnt[i] = nvme.TotalEBBCnt;
            NVME_SMART_LOG.TotalLBBCnt[i] = nvme.TotalLBBCnt;
            NVME_SMART_LOG.MaxEraseCnt[i] = nvme.MaxEraseCnt;
            NVME_SMART_LOG.AvgEraseCnt[i] = nvme.AvgEraseCnt;
            NVME_SMART_LOG.ProgramFailCnt[i] = nvme.ProgramFailCnt;
            NVME_SMART_LOG.EraseFailCnt[i] = nvme.EraseFailCnt;
            NVME_SMART_LOG.FlashWriteSector[i] = nvme.FlashWriteSector;
            NVME_SMART_LOG.TotalSpareBlock[i] = nvme.TotalSpareBlock;
            NVME_SMART_LOG.CurrentSpareBlock[i] = nvme.CurrentSpareBlock;
            NVME_SMART_LOG.ReadRetryCount[i] = nvme.ReadRetryCount;
            NVME_SMART_LOG.AbnormalVoltageCount[i] = nvme.AbnormalVoltageCount;
            NVME_SMART_LOG.VoltageValue[i] = nvme.VoltageValue;
            NVME_SMART_LOG.Almedor_HostUNCErrorCount[i] = nvme.Syno_HostUNCErrorCount;
            NVME_SMART_LOG.Almedor_AverageEraseCount[i] = nvme.Syno_AverageEraseCount;
            NVME_SMART_LOG.Almedor_MaxEraseCount[i] = nvme.Syno_MaxEraseCount;
            NVME_SMART_LOG.Almedor_TotalEarlyBadBlcokCount[i] = nvme.Syno_TotalEarlyBadBlcokCount;
            NVME_SMART_LOG.Almedor_TotalLaterBadBlcokCount[i] = nvme.Syno_TotalLaterBadBlcokCount;
            NVME_SMART_LOG.Almedor_NANDWriteSector[i] = nvme.Syno_NANDWriteSector;
            NVME_SMART_LOG.Almedor_HostWriteSector[i] = nvme.Syno_HostWriteSector;
            NVME_SMART_LOG.Almedor_DataReadRetryCount[i] = nvme.Syno_DataReadRetryCount;
            NVME_SMART_LOG.ControllerModel[i] = ByteToString(nvme.ControllerModel);
            NVME_SMART_LOG.SMARTVer[i] = ByteToString(nvme.SMARTVer);
            NVME_SMART_LOG.FlashType[i] = nvme.FlashType;
            NVME_SMART_LOG.SSDProtectMode[i] = nvme.SSDProtectMode;
        }

        /// <summary>
        /// Byte text from the library ends at its first zero byte.
        /// </summary>
        private static String ByteToString(Byte[] text)
        {
            // With no zero byte, IndexOf returns -1 and the whole array is decoded. For example,
            // bytes 'A', 'B', 0, 'C' give "AB".
            int length = Array.IndexOf(text, (Byte)0);
            // Encoding.Default is the system's active code page, so bytes outside ASCII may decode
            // differently from one system to another.
            return System.Text.Encoding.Default.GetString(text, 0, length < 0 ? text.Length : length);
        }

        /// <summary>
        /// Asks the library for drive i's health using the bus-specific entry point and the values
        /// SaveDriveInfo stored, then keeps percentage, status and warning type in HeathStatusLog.
        /// </summary>
        private void GetHealthStatus(Int32 i)
        {
            IntPtr p = new IntPtr();
            
            // NVMe drives pass their spare and threshold figures from the NVMe log. Other buses
            // pass SMART version, solution and block counters instead.
            if (DriveInfoLog.busType[i] == (Int32)DRIVE_BUS_TYPE.BUS_TYPE_NVME)
            {
                lpDLLPCIeGetHealthStatus(ref p, i,
                                    (Int32)NVME_SMART_LOG.AvailableSpare[i],
                                    (Int32)NVME_SMART_LOG.AvailableSpareThreshold[i],
                                    DriveInfoLog.SSDProtectMode[i],
                                    DriveInfoLog.AverageEraseCount[i],
                                    DriveInfoLog.PECycle[i]);
            }
            else
            {
                lpDLLGetHealthStatus(ref p, i, DriveInfoLog.SMARTVer[i], DriveInfoLog.Solution[i],
                                    DriveInfoLog.CurrentFreeBlock[i],
                                    DriveInfoLog.FreeBlockThreshold[i],
                                    DriveInfoLog.TotalLaterBadCount[i],
                                    DriveInfoLog.BadBlockThreshold[i],
                                    DriveInfoLog.AverageEraseCount[i],
                                    DriveInfoLog.SSDProtectMode[i],
                                    DriveInfoLog.PECycle[i]);
            }

            // Both branches leave p set by the library, so the same HEALTH_STATUS layout is read
            // whichever entry point ran.
            healthStatus[0] = (HEALTH_STATUS)Marshal.PtrToStructure(p, typeof(HEALTH_STATUS));

            HeathStatusLog.percentage[i] = healthStatus[0].percentage;
            HeathStatusLog.status[i] = healthStatus[0].status;
            HeathStatusLog.WarningType[i] = healthStatus[0].WarningType;
        }

        /// <summary>
        /// Fetches drive i's lifetime figures and stores lifetime, percentage and overlifetime in
        /// LifetimeStatusLog. ShowLifetimeStatus later reads the percentage.
        /// </summary>
        private void GetLifetimeStatus(Int32 i)
        {
            IntPtr p = new IntPtr();


            // NVMe drives need only the percentage-used figure. Other buses pass solution, serial
            // number, erase counts, cycle rating and power-on hours.
            if (DriveInfoLog.busType[i] == (Int32)DRIVE_BUS_TYPE.BUS_TYPE_NVME)
            {
                lpDLLPCIeGetLifetimeStatus(ref p, i,
                                (Int32)NVME_SMART_LOG.PercentageUsed[i]);
            }
            else
            {
                lpDLLGetLifetimeStatus(ref p, DriveInfoLog.Solution[i], DriveInfoLog.SerialNumber[i], i,
                                    DriveInfoLog.AverageEraseCount[i],
                                    DriveInfoLog.PECycle[i],
                                    DriveInfoLog.PowerOnHours[i]);
            }                

            // Both branches yield a pointer to the same LIFETIME_STATUS layout.
            lifetimeStatus[0] = (LIFETIME_STATUS)Marshal.PtrToStructure(p, typeof(LIFETIME_STATUS));

            LifetimeStatusLog.lifetime[i] = lifetimeStatus[0].lifetime;
            LifetimeStatusLog.percentage[i] = lifetimeStatus[0].percentage;
            LifetimeStatusLog.overlifetime[i] = lifetimeStatus[0].overlifetime;
        }
        /// <summary>
        /// Fetches the four workload counters for drive i from the serial number and total written
        /// sectors, and stores them in WorkloadStatusLog. ShowWorkloadStatus treats them as
        /// 512-byte sectors.
        /// </summary>
        private void GetWorkLoadStatus(Int32 i)
        {
            IntPtr p = new IntPtr();

            // The return value is ignored. The result is read only through p.
            lpDLLGetWorkloadStatus(ref p, DriveInfoLog.SerialNumber[i], i, DriveInfoLog.TotalSectorWrite[i]);
            workloadStatus[0] = (WORKLOAD_STATUS)Marshal.PtrToStructure(p, typeof(WORKLOAD_STATUS));

            WorkloadStatusLog.Today[i] = workloadStatus[0].Today;
            WorkloadStatusLog.Daily[i] = workloadStatus[0].Daily;
            WorkloadStatusLog.Week[i] = workloadStatus[0].Week;
            WorkloadStatusLog.Total[i] = workloadStatus[0].Total;
        }
        
        /// <summary>
        /// Queries TRIM information once per drive letter plus one more call, records each
        /// partition's number, and then files the returned offsets under those partition numbers.
        /// </summary>
        private void GetTRIMPara(Int32 i)
        {
            IntPtr p = new IntPtr();
            // Offsets are stored from index 1 upward in call order, so the call for k lands in
            // ofst[k + 1].
            Int32 j = 1;
            Int32[] ofst = new Int32[10];
            // The bound is inclusive, so with DriveLetterCnt = 2 the library is called for k = 0,
            // 1 and 2, producing three offsets. The count comes from driveInfo[0], not from
            // DriveInfoLog.
            for (int k = 0; k <= driveInfo[0].DriveLetterCnt; k++)
            {
                lpDLLGetTRIMInfo(ref p, DriveInfoLog.Phyno[i], k, DriveInfoLog.DriveLetter[i, k]);
                trimPara[0] = (TRIM_PARAM)Marshal.PtrToStructure(p, typeof(TRIM_PARAM));
                // Only the real letters (k < DriveLetterCnt) record a partition number. The extra
                // last call contributes only an offset.
                if (k < driveInfo[0].DriveLetterCnt)
                {
                    DriveInfoLog.PartitionNumber[i, k] = trimPara[0].PartitionNumber;
                }
                // The offset is kept for every call, including the last one.
                ofst[j] = trimPara[0].PartitionOffsetAddr;
                j++;
            }

            // Each letter's partition number j selects ofst[j]. For example, partition numbers 1
            // and 2 take the offsets from the calls for k = 0 and k = 1.
            for (int k = 0; k < driveInfo[0].DriveLetterCnt; k++)
            {
                j = DriveInfoLog.PartitionNumber[i, k];
                DriveInfoLog.PartitionOffsetAddr[i, j] = ofst[j];
            }
        }
        /// <summary>
        /// Computes Core Analyzer workload sums for drive i and copies the fixed-size arrays into
        /// CoreAnalyzerWorkload slot i: 2 command and 2 sector sums, 4 sequential/random sums, 8
        /// read-length and 8 write-length sums, and 4 alignment sums.
        /// </summary>
        private void CoreAnalyzerReadSMARTLog(Int32 i)
        {
            IntPtr p = new IntPtr();

            // The bool result is not checked, so the record is read from p whatever the call
            // returned.
            lpDLLCoreAnalyzerCalculateWorkload(DriveInfoLog.Phyno[i], ref p);

            coreanalyzerWorkload[0] = (CORE_ANALYZER_WORKLOAD)Marshal.PtrToStructure(p, typeof(CORE_ANALYZER_WORKLOAD));

            // Each array is copied element by element into the second dimension of the shared
            // table, with indexes matching the record's own.
            CoreAnalyzerWorkload.gTotalCmdSumSum[i, 0] = coreanalyzerWorkload[0].gTotalCmdSumSum[0];
            CoreAnalyzerWorkload.gTotalCmdSumSum[i, 1] = coreanalyzerWorkload[0].gTotalCmdSumSum[1];
            CoreAnalyzerWorkload.gTotalSectorSum[i, 0] = coreanalyzerWorkload[0].gTotalSectorSum[0];
            CoreAnalyzerWorkload.gTotalSectorSum[i, 1] = coreanalyzerWorkload[0].gTotalSectorSum[1];

            CoreAnalyzerWorkload.gTotalSeqRandCmdSum[i, 0] = coreanalyzerWorkload[0].gTotalSeqRandCmdSum[0];
            CoreAnalyzerWorkload.gTotalSeqRandCmdSum[i, 1] = coreanalyzerWorkload[0].gTotalSeqRandCmdSum[1];
            CoreAnalyzerWorkload.gTotalSeqRandCmdSum[i, 2] = coreanalyzerWorkload[0].gTotalSeqRandCmdSum[2];
            CoreAnalyzerWorkload.gTotalSeqRandCmdSum[i, 3] = coreanalyzerWorkload[0].gTotalSeqRandCmdSum[3];

            CoreAnalyzerWorkload.gReadLensSum[i, 0] = coreanalyzerWorkload[0].gReadLensSum[0];
            CoreAnalyzerWorkload.gReadLensSum[i, 1] = coreanalyzerWorkload[0].gReadLensSum[1];
            CoreAnalyzerWorkload.gReadLensSum[i, 2] = coreanalyzerWorkload[0].gReadLensSum[2];
            CoreAnalyzerWorkload.gReadLensSum[i, 3] = coreanalyzerWorkload[0].gReadLensSum[3];
            CoreAnalyzerWorkload.gReadLensSum[i, 4] = coreanalyzerWorkload[0].gReadLensSum[4];
            CoreAnalyzerWorkload.gReadLensSum[i, 5] = coreanalyzerWorkload[0].gReadLensSum[5];
            CoreAnalyzerWorkload.gReadLensSum[i, 6] = coreanalyzerWorkload[0].gReadLensSum[6];
            CoreAnalyzerWorkload.gReadLensSum[i, 7] = coreanalyzerWorkload[0].gReadLensSum[7];

            CoreAnalyzerWorkload.gWriteLensSum[i, 0] = coreanalyzerWorkload[0].gWriteLensSum[0];
            CoreAnalyzerWorkload.gWriteLensSum[i, 1] = coreanalyzerWorkload[0].gWriteLensSum[1];
            CoreAnalyzerWorkload.gWriteLensSum[i, 2] = coreanalyzerWorkload[0].gWriteLensSum[2];
            CoreAnalyzerWorkload.gWriteLensSum[i, 3] = coreanalyzerWorkload[0].gWriteLensSum[3];
            CoreAnalyzerWorkload.gWriteLensSum[i, 4] = coreanalyzerWorkload[0].gWriteLensSum[4];
            CoreAnalyzerWorkload.gWriteLensSum[i, 5] = coreanalyzerWorkload[0].gWriteLensSum[5];
            CoreAnalyzerWorkload.gWriteLensSum[i, 6] = coreanalyzerWorkload[0].gWriteLensSum[6];
            CoreAnalyzerWorkload.gWriteLensSum[i, 7] = coreanalyzerWorkload[0].gWriteLensSum[7];

            CoreAnalyzerWorkload.gAligment4kSum[i, 0] = coreanalyzerWorkload[0].gAligment4kSum[0];
            CoreAnalyzerWorkload.gAligment4kSum[i, 1] = coreanalyzerWorkload[0].gAligment4kSum[1];
            CoreAnalyzerWorkload.gAligment4kSum[i, 2] = coreanalyzerWorkload[0].gAligment4kSum[2];
            CoreAnalyzerWorkload.gAligment4kSum[i, 3] = coreanalyzerWorkload[0].gAligment4kSum[3];
        }

        /// <summary>
        /// Closes this window, then ends the whole process with the current Environment.ExitCode.
        /// </summary>
        private void CloseProcess()
        {
            Close();
            Environment.Exit(Environment.ExitCode);
        }

        /// <summary>
        /// Passes the drive count and the connection settings from SettingLog, with mode 1. The
        /// return value is ignored.
        /// </summary>
        public void TransferFileToServer()
        {
            lpDLLTransferFileToServer(DriveInfoLog.TotDevCnt, SettingLog.IP, SettingLog.UserName, SettingLog.Password, SettingLog.Platform, SettingLog.Group, SettingLog.Port, 1);
        }

        /// <summary>
        /// Moves to the previous partition and rebuilds the chart. It does nothing when the drive
        /// has no partitions.
        /// </summary>
        private void Btn_Part_Sel_Left_Control_Click(object sender, RoutedEventArgs e)
        {
            int currdev = DriveInfoLog.CurrDev;

            if(DriveInfoLog.DriveLetterCnt[currdev] == 0)
            {
                return;
            }
            
            // CurrPart never goes below 0.
            if (DriveInfoLog.CurrPart == 0) return;

            DriveInfoLog.CurrPart--;
            GenCapacityUsageChart();
            ShowCapacityUsageChart();
        }

        /// <summary>
        /// Moves to the next partition and rebuilds the chart, within the range 0 to DriveLetterCnt
        /// − 1.
        /// </summary>
        private void Btn_Part_Sel_Right_Control_Click(object sender, RoutedEventArgs e)
        {
            int currdev = DriveInfoLog.CurrDev;

            if(DriveInfoLog.DriveLetterCnt[currdev] == 0)
            {
                return;
            }
            // For example, with 3 partitions the index stops at 2.
            if (DriveInfoLog.CurrPart >= (DriveInfoLog.DriveLetterCnt[currdev]-1)) return;

            DriveInfoLog.CurrPart++;
            GenCapacityUsageChart();
            ShowCapacityUsageChart();
        }

        /// <summary>
        /// Flips lifetimeMode: 1 becomes 0, and any other value becomes 1.
        /// </summary>
        private void button_Change_Lifetime_Mode_Click(object sender, RoutedEventArgs e)
        {
            if (lifetimeMode == 1)
            {
                lifetimeMode = 0;
            }
            else
            {
                lifetimeMode = 1;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Hands the refresh to the application's main window. The cast throws if that window is
        /// not a MainWindow.
        /// </summary>
        private void btn_Refresh_Click(object sender, RoutedEventArgs e)
        {
            ((MainWindow)Application.Current.MainWindow).Refresh();
        }

        /// <summary>
        /// Hands log saving to the main window, with the same cast as the refresh button.
        /// </summary>
        private void btn_Save_Click(object sender, RoutedEventArgs e)
        {
            ((MainWindow)Application.Current.MainWindow).SaveLog();
        }

        /// <summary>
        /// Switches the shown drive to the slot stored as the selected item's value, resets the
        /// partition to the first one and redraws everything.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string value = ComboUtil.GetItem(sender as ComboBox).Value;

            // An empty value means there is nothing to switch to. A non-numeric value would make
            // int.Parse throw.
            if (value == "") return;

            DriveInfoLog.CurrDev = int.Parse(value);

            // CurrDev is assigned before this check, so a negative value is kept but no redraw
            // happens.
            if (DriveInfoLog.CurrDev < 0) return;
            DriveInfoLog.CurrPart = 0;
            OnWindowDriveInfo();
        }

        /// <summary>
        /// Copies the current drive's physical number and model into the SMART window's label. Here
        /// the fixed word "Disk" is used instead of the resource string.
        /// </summary>
        private void SetDriveModelDisplay(WindowSMART window_smart)
        {
            string strDriveModelDisplay = "Disk " + DriveInfoLog.Phyno[DriveInfoLog.CurrDev] + "     " + DriveInfoLog.ModelName[DriveInfoLog.CurrDev];
            window_smart.label_ModelName.Content = strDriveModelDisplay;
        }

        /// <summary>
        /// Marks the button as default and disables it while the voltage panel is redrawn, then
        /// restores both properties once ShowVoltageStatus returns.
        /// </summary>
        private void btn_voltage_refresh_Click(object sender, RoutedEventArgs e)
        {
            btn_voltage_refresh.IsDefault = true;
            btn_voltage_refresh.IsEnabled = false;
            ShowVoltageStatus();
            btn_voltage_refresh.IsDefault = false;
            btn_voltage_refresh.IsEnabled = true;
        }
    }
}
