/*
 * The program's main window: a bar of buttons, each of which shows one panel just below the bar
 * and hides the others. The panels are made once, after the bar, and a closed panel is only
 * hidden so that it opens again; WindowRTC keeps its shutdown timers running all along.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;

namespace SSDWidget
{
    public partial class MainWindow : Window
    {
        private WindowDriveInfo windowDriveInfo;
        private WindowSMART windowSMART;
        private WindowRTC windowRTC;
        private WindowDynamicMonitor windowDynamicMonitor;
        private WindowAbout windowAbout;

        public MainWindow()
        {
            InitializeComponent();

            // WindowDriveInfo reads the drives and calls SetMainButtonStatus through this window,
            // the application's MainWindow as the first window made.
            windowDriveInfo = new WindowDriveInfo();
            windowSMART = new WindowSMART();
            windowDynamicMonitor = new WindowDynamicMonitor();
            windowAbout = new WindowAbout();

            windowRTC = new WindowRTC();
            windowRTC.SetCountdownShutdownSetting();
            windowRTC.CountdownShutdownContinue();
            if (Properties.Settings.Default.isPeriodicBootShutdownEnable && Properties.Settings.Default.isPeriodicShutdownEnable)
            {
                windowRTC.SetPeriodicBootShutdownSetting();
                windowRTC.PeriodicBootShutdownContinue();
            }
            if (Properties.Settings.Default.isSpecifcBootShutdownEnable && Properties.Settings.Default.isSpecifcShutdownEnable)
            {
                windowRTC.SetSpecifcBootShutdownSetting();
                windowRTC.SpecifcBootShutdownContinue();
            }
            windowRTC.SetCancelAlarmButtonStatus();

            foreach (Window panel in Panels())
            {
                panel.Closing += Panel_Closing;
            }
        }

        private Window[] Panels()
        {
            return new Window[] { windowDriveInfo, windowSMART, windowRTC, windowDynamicMonitor, windowAbout };
        }

        private void Panel_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            ((Window)sender).Hide();
        }

        private void ShowPanel(Window panel)
        {
            foreach (Window other in Panels())
            {
                if (other != panel)
                {
                    other.Hide();
                }
            }
            panel.Show();
            panel.Activate();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Back_to_Disk_Info_Panel();
        }

        private void Back_to_Disk_Info_Panel()
        {
            windowDriveInfo.SetLocate(Top, Left);
            ShowPanel(windowDriveInfo);
        }

        private void btn_DriveInfo_Click(object sender, RoutedEventArgs e)
        {
            Back_to_Disk_Info_Panel();
        }

        private void btn_SMART_Click(object sender, RoutedEventArgs e)
        {
            windowSMART.SetTable();
            windowSMART.SetLocate(Top, Left);
            ShowPanel(windowSMART);
        }

        private void btn_SPM_Click(object sender, RoutedEventArgs e)
        {
            windowRTC.SetInfo();
            windowRTC.SetLocate(Top, Left);
            ShowPanel(windowRTC);
        }

        private void btn_Monitor_Click(object sender, RoutedEventArgs e)
        {
            windowDynamicMonitor.SetDriveModelLabel();
            windowDynamicMonitor.SetLocate(Top, Left);
            ShowPanel(windowDynamicMonitor);
        }

        private void btn_About_Click(object sender, RoutedEventArgs e)
        {
            ShowPanel(windowAbout);
        }

        /// <summary>
        /// Reads the drives again and shows them; while the workload monitor runs it only marks the
        /// refresh, and the monitor calls Back_to_Disk_Info when it stops.
        /// </summary>
        public void Refresh()
        {
            if (DriveInfoLog.isTesting)
            {
                DriveInfoLog.isRefreshInTesting = true;
                return;
            }

            windowDriveInfo.GetDriveInfo();
            windowDriveInfo.OnWindowDriveInfo();
        }

        public void Back_to_Disk_Info()
        {
            Refresh();
            Back_to_Disk_Info_Panel();
        }

        /// <summary>
        /// The S.P.M. button is enabled only where the current drive has a real-time clock.
        /// </summary>
        public void SetMainButtonStatus()
        {
            btn_SPM.IsEnabled = DriveInfoLog.isRTCSupport[DriveInfoLog.CurrDev];
        }

        /// <summary>
        /// Writes every drive's identity, status, workload and S.M.A.R.T. entries to
        /// SettingLog.LogPath and tells the user where.
        /// </summary>
        public void SaveLog()
        {
            string msg;

            try
            {
                using (StreamWriter writer = new StreamWriter(SettingLog.LogPath))
                {
                    writer.WriteLine(SettingLog.ToolName + "    " + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
                    for (int i = 0; i < DriveInfoLog.TotDevCnt; i++)
                    {
                        writer.WriteLine();
                        writer.WriteLine("Disk " + DriveInfoLog.Phyno[i]);
                        writer.WriteLine("Model Name: " + DriveInfoLog.ModelName[i]);
                        writer.WriteLine("Firmware Version: " + DriveInfoLog.FirmwareVersion[i]);
                        writer.WriteLine("Serial Number: " + DriveInfoLog.SerialNumber[i]);
                        writer.WriteLine("Health Status: " + HeathStatusLog.status[i] + " (" + HeathStatusLog.percentage[i] + "%)");
                        writer.WriteLine("Lifetime: " + LifetimeStatusLog.percentage[i] + "%");
                        writer.WriteLine("Workload (sectors) Today: " + WorkloadStatusLog.Today[i] + " Daily: " + WorkloadStatusLog.Daily[i]
                                         + " Week: " + WorkloadStatusLog.Week[i] + " Total: " + WorkloadStatusLog.Total[i]);
                        writer.WriteLine("S.M.A.R.T.  ID / Attribute Name / Raw Data");
                        for (int j = 0; j < SMARTLog.ItemCnt[i]; j++)
                        {
                            writer.WriteLine(SMARTLog.ID[i, j] + "\t" + SMARTLog.Attribute[i, j] + "\t" + SMARTLog.RawData[i, j]);
                        }
                    }
                }
                msg = "The log is saved to " + SettingLog.LogPath + ".";
            }
            catch (Exception ex)
            {
                msg = "Saving the log to " + SettingLog.LogPath + " failed: " + ex.Message;
            }

            WindowMessageDialog dialog = new WindowMessageDialog(msg, false);
            dialog.ShowDialog();
        }
    }
}
