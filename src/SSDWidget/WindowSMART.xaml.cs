/*
 * Shows the SMART data of the currently selected drive in a WPF window and runs the drive's short
 * and extended self-tests. The constructor calls SetTable, which reads the drive index
 * DriveInfoLog.CurrDev, shows either the NVMe grid or the other grid, and fills it from the static
 * SMARTLog or NVME_SMART_LOG arrays. A self-test button queues DoSelfTest on a pool thread.
 * DoSelfTest starts the test through lpDLLSMARTSelfTest, polls progress once a second and sends
 * each reading to the UI thread through updateControl. The isOngoing flag, shared by both threads,
 * decides whether a start click begins a test or aborts the running one, and which of the start
 * and stop buttons is shown.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Threading;

namespace SSDWidget
{
    public partial class WindowSMART : Window
    {  
        /// <summary>
        /// Result codes returned by DoSelfTest; each click handler maps them to its message box.
        /// </summary>
        private const int DEF_SELF_TEST_SUCC = 0;
        private const int DEF_SELF_TEST_ABORT = 1;
        private const int DEF_SELF_TEST_FAIL = 16;         

        /// <summary>
        /// The first argument is one of the mode codes below and the second is the drive's physical
        /// number from DriveInfoLog.Phyno. DoSelfTest reads the return value only for the progress
        /// query.
        /// </summary>
        [DllImport("SSDWidgetFunc.dll", EntryPoint = "SMARTSelfTest")]
        public static extern int lpDLLSMARTSelfTest(int mode, int phyno);
 
        /// <summary>
        /// Modes passed to lpDLLSMARTSelfTest: 0 starts a short test, 1 an extended test, 2 aborts,
        /// and 3 asks for progress.
        /// </summary>
        private int DefShorTest = 0;
        private int DefExtendTest = 1;
        private int DefAbortTest = 2;
        private int DefProgress = 3;
        /// <summary>
        /// Progress-query results that end the polling loop in DoSelfTest. Any other value is
        /// treated as the remaining count, so polling goes on.
        /// </summary>
        private int DefCompleted = 0;
        private int DefOngoing = 1;
        private int DefAborted = -1;
        private int DefFailed = -2;
        /// <summary>
        /// Set on the UI thread in the click handler and cleared on the pool thread when DoSelfTest
        /// finishes. While true, a start button click aborts instead of starting a second test.
        /// </summary>
        private bool isOngoing = false;
        ObservableCollection<Member> memberData;
        ObservableCollection<MemberNVMe> memberNVMeData;
        public WindowSMART()
        {
            InitializeComponent();   
            // Both bars span 0 to 10 to match updateControl, which shows 10 minus the remaining
            // count.
            PrgBar_STS.Maximum = 10;
            PrgBar_STS.Minimum = 0;
            PrgBar_ETS.Maximum = 10;
            PrgBar_ETS.Minimum = 0;

            // The collections are created once and cleared and refilled by each table refresh, so
            // the grids keep the same source objects.
            memberData = new ObservableCollection<Member>();
            memberNVMeData = new ObservableCollection<MemberNVMe>();
            // No test runs yet, so the abort button starts disabled and hidden; updateControl
            // shows it once a test is under way.
            Btn_Short_Test_Abort.IsEnabled = false;
            Btn_Short_Test_Abort.Visibility = System.Windows.Visibility.Hidden;
            // Needs DriveInfoLog.CurrDev and the SMART arrays filled before the window is built,
            // because SetTable reads them straight away.
            SetTable();
        }

        public void SetLocate(double top, double left)
        {
            // Places the window 168 units below the given top edge, aligned on the same left edge.
            this.Top = top + 168;
            this.Left = left;

        }

        public void SetTable()
        {
            // The heading is the localized "Disk" resource, the drive's physical number and its
            // model name. FindResource throws if a key is absent from the resources.
            String label_str = this.FindResource("Disk").ToString() + " " + DriveInfoLog.Phyno[DriveInfoLog.CurrDev] + "     " + DriveInfoLog.ModelName[DriveInfoLog.CurrDev];
            label_ModelName.Content = label_str;
            // Only one grid is enabled and visible at a time. NVMe drives get the
            // description/value grid and all other bus types get the ID/attribute/raw grid.
            if (DriveInfoLog.busType[DriveInfoLog.CurrDev] == (int)DRIVE_BUS_TYPE.BUS_TYPE_NVME)
	        {
                this.dataGrid_NVMeSMARTable.IsEnabled = true;
                this.dataGrid_NVMeSMARTable.Visibility = System.Windows.Visibility.Visible;
                this.dataGrid_SMARTable.IsEnabled = false;
                this.dataGrid_SMARTable.Visibility = System.Windows.Visibility.Hidden;
                SetNVMeTable();
	        }
            else
            {
                this.dataGrid_NVMeSMARTable.IsEnabled = false;
                this.dataGrid_NVMeSMARTable.Visibility = System.Windows.Visibility.Hidden;
                this.dataGrid_SMARTable.IsEnabled = true;
                this.dataGrid_SMARTable.Visibility = System.Windows.Visibility.Visible;
                SetNormalTable();
            }
        }

        public void SetNormalTable()
        {
            // Clearing first lets this method be called again to refresh without adding duplicate
            // rows.
            memberData.Clear();
            this.dataGrid_SMARTable.DataContext = memberData;
            // Column headers are set from localized resources, so the XAML grid must define at
            // least three columns.
            this.dataGrid_SMARTable.Columns[0].Header = this.FindResource("ID").ToString();
            this.dataGrid_SMARTable.Columns[1].Header = this.FindResource("Attribute Name").ToString();
            this.dataGrid_SMARTable.Columns[2].Header = this.FindResource("Raw Data").ToString();
            // Rows come from parallel arrays indexed by [device, item]. Only the first ItemCnt
            // entries for the current device are valid. With ItemCnt 0 the grid stays empty.
            for (int i = 0; i < SMARTLog.ItemCnt[DriveInfoLog.CurrDev]; i++)
            {
                // SMARTLog.Attribute holds resource keys, not display text. Each key is looked up
                // so the attribute name appears in the current language.
                memberData.Add(new Member() { ID = SMARTLog.ID[DriveInfoLog.CurrDev, i], Attribute = this.FindResource(SMARTLog.Attribute[DriveInfoLog.CurrDev, i]).ToString(), Raw = SMARTLog.RawData[DriveInfoLog.CurrDev, i] });
            }

            this.dataGrid_SMARTable.DataContext = memberData;
            // Refresh forces the grid to re-read its items after the collection was rebuilt.
            this.dataGrid_SMARTable.Items.Refresh();  
        }

        public void SetNVMeTable()
        {
            memberNVMeData.Clear();
            this.dataGrid_NVMeSMARTable.DataContext = memberNVMeData;          
            // The grid must define at least two columns, description and value.
            this.dataGrid_NVMeSMARTable.Columns[0].Header = this.FindResource("Description").ToString();
            this.dataGrid_NVMeSMARTable.Columns[1].Header = this.FindResource("Value").ToString();
            // These rows are always added, in this fixed order. Every value is turned into a
            // string, so this grid's Value column is text rather than a number.
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Critical Warning").ToString(), Value = NVME_SMART_LOG.CriticalWarning[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Composite Temperature").ToString(), Value = NVME_SMART_LOG.CompositeTemperture[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Available Spare").ToString(), Value = NVME_SMART_LOG.AvailableSpare[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Available Spare Threshold").ToString(), Value = NVME_SMART_LOG.AvailableSpareThreshold[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Percentage Used").ToString(), Value = NVME_SMART_LOG.PercentageUsed[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Data Units Read").ToString(), Value = NVME_SMART_LOG.DataUnitsRead[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Data Units Written").ToString(), Value = NVME_SMART_LOG.DataUnitsWritten[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Host Read Command").ToString(), Value = NVME_SMART_LOG.HostReadCommand[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Host Write Command").ToString(), Value = NVME_SMART_LOG.HostWriteCommand[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Controller Busy Time").ToString(), Value = NVME_SMART_LOG.ControllerBusyTime[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Power Cycle").ToString(), Value = NVME_SMART_LOG.PowerCycle[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Power On Hours").ToString(), Value = NVME_SMART_LOG.PowerOnHours[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Unsafe Shutdown").ToString(), Value = NVME_SMART_LOG.UnsafeShutdown[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Media And Data Integrity Errors").ToString(), Value = NVME_SMART_LOG.MediaAndDataIntegrityErr[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Number Of Error Information Log Entries").ToString(), Value = NVME_SMART_LOG.NumberOfErrInfoLogEntries[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Warning Composite Temperature Time").ToString(), Value = NVME_SMART_LOG.WarningCompositeTemperatureTime[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Critical Composite Temperature Time").ToString(), Value = NVME_SMART_LOG.CriticalCompositeTemperatureTime[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Temperature Sensor 1").ToString(), Value = NVME_SMART_LOG.TemperatureSensor1[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Temperature Sensor 2").ToString(), Value = NVME_SMART_LOG.TemperatureSensor2[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Temperature Sensor 3").ToString(), Value = NVME_SMART_LOG.TemperatureSensor3[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Temperature Sensor 4").ToString(), Value = NVME_SMART_LOG.TemperatureSensor4[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Temperature Sensor 5").ToString(), Value = NVME_SMART_LOG.TemperatureSensor5[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Temperature Sensor 6").ToString(), Value = NVME_SMART_LOG.TemperatureSensor6[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Temperature Sensor 7").ToString(), Value = NVME_SMART_LOG.TemperatureSensor7[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Temperature Sensor 8").ToString(), Value = NVME_SMART_LOG.TemperatureSensor8[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("SSD Protect Mode").ToString(), Value = NVME_SMART_LOG.SSDProtectMode[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("ECC Fail Count").ToString(), Value = NVME_SMART_LOG.ECCFailCnt[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("PHY Error Count").ToString(), Value = NVME_SMART_LOG.PHYErrCnt[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("CRC Error Count").ToString(), Value = NVME_SMART_LOG.CRCErrCnt[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Total Later Bad Block Count").ToString(), Value = NVME_SMART_LOG.TotalLBBCnt[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Max Erase Count").ToString(), Value = NVME_SMART_LOG.MaxEraseCnt[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Average Erase Count").ToString(), Value = NVME_SMART_LOG.AvgEraseCnt[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Program Fail Count").ToString(), Value = NVME_SMART_LOG.ProgramFailCnt[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Erase Fail Count").ToString(), Value = NVME_SMART_LOG.EraseFailCnt[DriveInfoLog.CurrDev].ToString() });
            memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Flash Write Sector").ToString(), Value = NVME_SMART_LOG.FlashWriteSector[DriveInfoLog.CurrDev].ToString() });
			
			// The three rows below are added only when SMARTVer sorts after "3033" under
			// String.CompareTo, which is culture-sensitive. For example "3040" passes, while
			// "3033" itself and "3020" do not.
			if (NVME_SMART_LOG.SMARTVer[DriveInfoLog.CurrDev].CompareTo("3033") > 0)
            {
                memberNVMeData.Add(new MemberNVMe(){ Description = this.FindResource("Total Spare Block").ToString(), Value = NVME_SMART_LOG.TotalSpareBlock[DriveInfoLog.CurrDev].ToString() });
                memberNVMeData.Add(new MemberNVMe(){ Description = this.FindResource("Current Spare Block").ToString(), Value = NVME_SMART_LOG.CurrentSpareBlock[DriveInfoLog.CurrDev].ToString() });
                memberNVMeData.Add(new MemberNVMe(){ Description = this.FindResource("Read Retry Count").ToString(), Value = NVME_SMART_LOG.ReadRetryCount[DriveInfoLog.CurrDev].ToString() });
            }
				
            // Voltage rows appear only for drives flagged in
            // DriveInfoLog.isVoltageDetectionSupport for the current device.
            if (DriveInfoLog.isVoltageDetectionSupport[DriveInfoLog.CurrDev])
            {
                memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Abnormal Voltage Count").ToString(), Value = NVME_SMART_LOG.AbnormalVoltageCount[DriveInfoLog.CurrDev].ToString() });
                memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Voltage Value").ToString(), Value = NVME_SMART_LOG.VoltageValue[DriveInfoLog.CurrDev].ToString() });
            }
			
            // This block runs only when the firmware version string equals the given value
            // exactly. Its "Average Erase Count" and "Max Erase Count" rows take their values from
            // the Almedor_ fields, so the grid can list those labels twice with values from
            // different fields.
            if(DriveInfoLog.FirmwareVersion[DriveInfoLog.CurrDev].CompareTo("PNMD331C") == 0)
            {
                memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Host UNC Error Count").ToString(), Value = NVME_SMART_LOG.Almedor_HostUNCErrorCount[DriveInfoLog.CurrDev].ToString() });
                memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Average Erase Count").ToString(), Value = NVME_SMART_LOG.Almedor_AverageEraseCount[DriveInfoLog.CurrDev].ToString() });
                memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Max Erase Count").ToString(), Value = NVME_SMART_LOG.Almedor_MaxEraseCount[DriveInfoLog.CurrDev].ToString() });
                memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Total Early Bad Blcok Count").ToString(), Value = NVME_SMART_LOG.Almedor_TotalEarlyBadBlcokCount[DriveInfoLog.CurrDev].ToString() });
                memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Total Later Bad Blcok Count").ToString(), Value = NVME_SMART_LOG.Almedor_TotalLaterBadBlcokCount[DriveInfoLog.CurrDev].ToString() });
                memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("NAND Write Sector").ToString(), Value = NVME_SMART_LOG.Almedor_NANDWriteSector[DriveInfoLog.CurrDev].ToString() });
                memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Host Write Sector").ToString(), Value = NVME_SMART_LOG.Almedor_HostWriteSector[DriveInfoLog.CurrDev].ToString() });
                memberNVMeData.Add(new MemberNVMe() { Description = this.FindResource("Data Read Retry Count").ToString(), Value = NVME_SMART_LOG.Almedor_DataReadRetryCount[DriveInfoLog.CurrDev].ToString() });
            }
            // The bound collection is set again after filling and the grid refreshed so that it
            // shows the full row list.
            this.dataGrid_NVMeSMARTable.DataContext = memberNVMeData;
            this.dataGrid_NVMeSMARTable.Items.Refresh(); 
        }

        private void Btn_Short_Self_Test_Click(object sender, RoutedEventArgs e)
        {
            // The start button doubles as a stop button: a click while a test runs sends the abort
            // request, and the running worker then ends on the aborted result.
            if (isOngoing == true)
            {
                DoAbortTest();
                return;
            }

            // The flag is set here on the UI thread before the work item is queued, so a second
            // click that arrives before the worker starts is still treated as an abort.
            isOngoing = true;
            // The test runs on a pool thread so the one-second polling never blocks the UI thread.
            // The message box is also shown from that thread, after DoSelfTest returns.
            ThreadPool.QueueUserWorkItem(o =>
            {
                // DoSelfTest can only return the three result codes, so exactly one message is
                // shown for each finished test.
                switch (DoSelfTest(DefShorTest, PrgBar_STS, Btn_Short_Self_Test, Btn_Short_Test_Abort))
                {
                    case DEF_SELF_TEST_SUCC:
                        System.Windows.Forms.MessageBox.Show("S.M.A.R.T. Short self-test has completed successfully.");
                        break;
                    case DEF_SELF_TEST_ABORT:
                        System.Windows.Forms.MessageBox.Show("S.M.A.R.T. Short self-test has aborted.");
                        break;
                    case DEF_SELF_TEST_FAIL:
                        System.Windows.Forms.MessageBox.Show("S.M.A.R.T. Short self-test has failed.");
                        break;
                }  
            });
            
        }

        private void Btn_Extend_Self_Test_Click(object sender, RoutedEventArgs e)
        {
            if (isOngoing == true)
            {
                DoAbortTest();
                return;
            }

            isOngoing = true;
            ThreadPool.QueueUserWorkItem(o =>
            {

                // The extended test also passes Btn_Short_Test_Abort as its stop button, so that
                // one abort button serves both tests.
                switch (DoSelfTest(DefExtendTest, PrgBar_ETS, Btn_Extend_Self_Test, Btn_Short_Test_Abort))
                {
                    case DEF_SELF_TEST_SUCC:
                        System.Windows.Forms.MessageBox.Show("S.M.A.R.T. Extend self-test has completed successfully.");
                        break;
                    case DEF_SELF_TEST_ABORT:
                        System.Windows.Forms.MessageBox.Show("S.M.A.R.T. Extend self-test has aborted.");
                        break;
                    case DEF_SELF_TEST_FAIL:
                        System.Windows.Forms.MessageBox.Show("S.M.A.R.T. Extend self-test has failed.");
                        break;
                }     
            });         
        }

        /// <summary>
        /// Runs on a pool thread. It starts the test, polls the progress count once a second until
        /// a final code arrives, and then restores the buttons. Every control change goes through
        /// Dispatcher.Invoke because WPF controls can only be touched from their own UI thread.
        /// </summary>
        private int DoSelfTest(int mode, System.Windows.Controls.ProgressBar prgbar, Button btn_start, Button btn_stop)
        {
            int prgcount = 0;
            int result = DEF_SELF_TEST_SUCC;

            isOngoing = true;
            // The start call's return value is not read. prgcount is then seeded with 10 so the
            // loop body runs at least once.
            lpDLLSMARTSelfTest(mode, DriveInfoLog.Phyno[DriveInfoLog.CurrDev]);
            prgcount = 10;

            while(prgcount != 0)
            {
                // The progress query returns the remaining count: 0 when done, -1 when aborted, -2
                // when failed.
                prgcount = lpDLLSMARTSelfTest(DefProgress, DriveInfoLog.Phyno[DriveInfoLog.CurrDev]);
                
                // Invoke blocks until the UI thread has updated the bar and buttons. For example,
                // a count of 7 shows 3 of 10. A count of -1 gives 11, which the ProgressBar range
                // coerces to its maximum of 10.
                Dispatcher.Invoke(DispatcherPriority.Normal, new Action<System.Windows.Controls.ProgressBar, Int32, Button, Button>(updateControl), prgbar, prgcount, btn_start, btn_stop);
                // The sleep comes before the checks, so even a finished test is reported about a
                // second after its final reading.
                Thread.Sleep(1000);
                if (prgcount == DefCompleted)
                {
                    result = DEF_SELF_TEST_SUCC;
                    break;
                }
                else if (prgcount == DefAborted)
                {
                    result = DEF_SELF_TEST_ABORT;
                    break;
                }
                else if (prgcount == DefFailed)
                {
                    result = DEF_SELF_TEST_FAIL;
                    break;
                }
            }
            // The flag is cleared before the last UI update so that updateControl shows the start
            // button again and hides the stop button. A count of 10 resets the bar to 0.
            prgcount = 10;
            isOngoing = false;
            Dispatcher.Invoke(DispatcherPriority.Normal, new Action<System.Windows.Controls.ProgressBar, Int32, Button, Button>(updateControl), prgbar, prgcount, btn_start, btn_stop);
            return result;
        }

        private void DoAbortTest()
        {
            // Sends the abort mode for the current drive. It only asks the DLL to stop; the loop
            // in DoSelfTest notices the abort through its next progress reading.
            lpDLLSMARTSelfTest(DefAbortTest, DriveInfoLog.Phyno[DriveInfoLog.CurrDev]);
        }

        private void updateControl(System.Windows.Controls.ProgressBar prgbar, Int32 progress, Button btn_start, Button btn_stop)
        {
            // Inverts the remaining count into completed steps on the 0 to 10 scale set in the
            // constructor.
            prgbar.Value = 10 - progress;

            // Reads isOngoing at the moment the UI thread runs this, so the final call from
            // DoSelfTest, made after the flag was cleared, swaps the buttons back.
            if (isOngoing == true)
            {
                btn_start.IsEnabled = false;
                btn_start.Visibility = System.Windows.Visibility.Hidden;

                btn_stop.IsEnabled = true;
                btn_stop.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                btn_start.IsEnabled = true;
                btn_start.Visibility = System.Windows.Visibility.Visible;

                btn_stop.IsEnabled = false;
                btn_stop.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void Btn_Short_Test_Abort_Click(object sender, RoutedEventArgs e)
        {
            // Ignored when no test is running, so a stray click never sends an abort to an idle
            // drive.
            if (isOngoing == false)
                return;
            
            DoAbortTest();
        }             
    }

    /// <summary>
    /// One row of the non-NVMe SMART grid, built by SetNormalTable: the attribute ID, its localized
    /// name and its 64-bit raw value.
    /// </summary>
    public class Member
    {
        public int ID { get; set; }
        public string Attribute { get; set; }
        public UInt64 Raw { get; set; }
    }

    /// <summary>
    /// One row of the NVMe grid, built by SetNVMeTable. Both fields hold display text, with the
    /// value already converted to a string.
    /// </summary>
    public class MemberNVMe
    {
        public string Description { get; set; }
        public string Value { get; set; }
    }
}
