/*
 * Samples the write and read throughput of one physical disk once per second and keeps the last 60
 * samples in sliding arrays. It redraws those samples as a line chart image in the window.
 * Clicking Start saves the selected device index from DriveInfoLog and starts a Windows Forms
 * timer. Each tick runs AppendNextData, GenXYChart and ShowXYChart in that order, sharing data
 * through the arrays and through XYChart.jpg in the working directory. Stop asks for confirmation,
 * then ResetChart stops the timer, clears the arrays, deletes the image and restores the idle
 * layout. DriveInfoLog.isTesting stays true while monitoring runs.
 */
using System;
using System.IO;
using Forms = System.Windows.Forms;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using System.Management;
using System.Windows;
using ChartDirector;
using System.Runtime.InteropServices;

namespace SSDWidget
{
    /// <summary>
    /// Interaction logic for WindowDynamicMonitor.xaml
    /// </summary>
    public partial class WindowDynamicMonitor : Window
    {
        /// <summary>
        /// Entry points of the native SSDWidgetFunc.dll, bound by DllImport and called with plain
        /// int arguments.
        /// </summary>
        [DllImport("SSDWidgetFunc.dll", EntryPoint = "GetDriveList")]
        public static extern int lpDLLGetDriveList(int phyno, int index);
        [DllImport("SSDWidgetFunc.dll", EntryPoint = "GetDriveInfo")]
        public static extern int lpDLLGetDriveInfo(ref IntPtr ptr);
        /// <summary>
        /// Only this import is reached from the shown code, through GetTotalSectorWrite.
        /// </summary>
        [DllImport("SSDWidgetFunc.dll", EntryPoint = "GetTotalSectorWrite")]
        public static extern ulong lpDLLGetTotalSectorWrite(int phyno, int busType, int scsiCmdSupportType);

        [DllImport("SSDWidgetFunc.dll", EntryPoint = "TestGetProcessIoCounters")]
        public static extern ulong lpDLLTestGetProcessIoCounters(int phyno, int busType, int scsiCmdSupportType);

        /// <summary>
        /// Length of every sliding array; with the 1000 ms interval the chart spans 60 seconds.
        /// </summary>
        const int sampleSize = 60;

        /// <summary>
        /// Timestamp for the next sample: set to the clock at Start, then advanced by timeinterval
        /// per sample, so timestamps follow a fixed schedule rather than the real tick times.
        /// </summary>
        DateTime nextDataTime = DateTime.Now;
        /// <summary>
        /// Filled with DateTime.MinValue, which GenXYChart reads as "no sample yet".
        /// </summary>
        DateTime[] timeStamps = new DateTime[sampleSize];
        /// <summary>
        /// Series A holds write bytes/s and series B holds read bytes/s; index 59 is the newest
        /// sample and index 0 the oldest.
        /// </summary>
        double[] dataSeriesA = new double[sampleSize];
        double[] dataSeriesB = new double[sampleSize];
        /// <summary>
        /// Each tick pushes the current window sums into these arrays; GenXYChart does not draw
        /// them.
        /// </summary>
        double[] AverageSerialDataA = new double[sampleSize];
        double[] AverageSerialDataB = new double[sampleSize];
        /// <summary>
        /// Sum of all 60 entries of the matching series after the latest sample, not divided by the
        /// count; the Write and Read labels show this value.
        /// </summary>
        double AverageDataA;
        double AverageDataB;
        /// <summary>
        /// Timer period in ms, also used to step nextDataTime and to size the x-axis span.
        /// </summary>
        int timeinterval = 1000;   
        

        /// <summary>
        /// Category, counter and instance are reassigned on every read in
        /// GetWriteBytePerSec/GetReadBytePerSec.
        /// </summary>
        PerformanceCounter diskWritesPerformanceCounter = new PerformanceCounter();
        PerformanceCounter diskReadsPerformanceCounter = new PerformanceCounter();
        /// <summary>
        /// Device index saved at Start, so sampling stays on one disk even if DriveInfoLog.CurrDev
        /// changes during the run.
        /// </summary>
        int CurrDev;

        private Forms.Timer timer;
        /// <summary>
        /// True between Start and Stop or ResetChart.
        /// </summary>
        public bool isRunning;

        public WindowDynamicMonitor()
        {
            InitializeComponent();
            InitializeTimer();
            
            // The Stop button stays hidden until Run_Workload_Monitor_Click shows it.
            Btn_Monitor_Stop.IsEnabled = false;
            Btn_Monitor_Stop.Visibility = Visibility.Hidden;

        }

        public void SetLocate(double top, double left)
        {
            // Places the window 168 units below the given top, at the same left.
            Top = top + 168;
            Left = left;
        }

        /// <summary>
        /// Reads DriveInfoLog.CurrDev directly rather than the saved CurrDev field.
        /// </summary>
        public void SetDriveModelLabel()
        {
            string Model;

            // When busType equals 0x08 the label uses the RAID index; otherwise it uses the
            // localized "Disk" resource and the physical number.
            if (DriveInfoLog.busType[DriveInfoLog.CurrDev] == 0x08)
                Model = "RAID" + DriveInfoLog.RAIDIndex[DriveInfoLog.CurrDev] + "       " + DriveInfoLog.ModelName[DriveInfoLog.CurrDev];
            else
                Model = FindResource("Disk").ToString() + " " + DriveInfoLog.Phyno[DriveInfoLog.CurrDev] + "     " + DriveInfoLog.ModelName[DriveInfoLog.CurrDev];

            label_ModelName.Content = Model;
        }

        /// <summary>
        /// A Windows Forms timer raises Tick on the UI thread, so the handlers can touch controls
        /// directly.
        /// </summary>
        private void InitializeTimer()
        {
            // Set up the timer
            timer = new Forms.Timer();
            timer.Interval = timeinterval;
            timer.Tick += timer_Tick;

            // Set the timeStamps to provide the initial x-coordinates
            for (int i = 0; i < timeStamps.Length; ++i)
                timeStamps[i] = DateTime.MinValue;            
        }

        /// <summary>
        /// This calls the data source to get the next set of values, and appends them to the
        /// real time data series.
        /// </summary>
        private void AppendNextData()
        {
            // Reads both counters first, then pushes the values and the timestamp so that index i
            // in every array describes the same sample.
            ulong writeBytePerSec = GetWriteBytePerSec();
            ulong readBytePerSec = GetReadBytePerSec();

            // add data into the array
            shiftData(dataSeriesA, writeBytePerSec);
            shiftData(dataSeriesB, readBytePerSec);
            shiftDate(timeStamps, nextDataTime);
            
            
            // Sums are taken after the shift, so they include the value just added.
            AverageDataA = TotalData(dataSeriesA);
            AverageDataB = TotalData(dataSeriesB);
            shiftData(AverageSerialDataA, AverageDataA);
            shiftData(AverageSerialDataB, AverageDataB);
            
            // Updates the next data collection date target
            nextDataTime = nextDataTime.AddMilliseconds(timeinterval);
        }
        /// <summary>
        /// Drops data[0], moves each entry one slot left and stores the new value last; for
        /// example, [1,2,3] with 4 becomes [2,3,4].
        /// </summary>
        private void shiftData(double[] data, double newValue)
        {
            for (int i = 1; i < data.Length; ++i)
                data[i - 1] = data[i];
            data[data.Length - 1] = newValue;
        }
        private double averageData(double[] data)
        {
            int no_of_data_in_array = sampleSize;

            double total_data = 0;
            for (int i = 0; i < data.Length; ++i)
                total_data = total_data + data[i];

            return total_data / no_of_data_in_array;
        }
        private double currentData(double[] data)
        {
            return data[data.Length - 1];
        }

        /// <summary>
        /// Plain sum of all elements; an array of zeros gives 0.
        /// </summary>
        private double TotalData(double[] data)
        {
            double totaldata = 0;
            for (int i = 0; i < data.Length; ++i)
                totaldata = totaldata + data[i];
            return (totaldata);
        }

        /// <summary>
        /// Same shift as shiftData, applied to the timestamp array.
        /// </summary>
        private void shiftDate(DateTime[] data, DateTime newValue)
        {
            for (int i = 1; i < data.Length; ++i)
                data[i - 1] = data[i];
            data[data.Length - 1] = newValue;
        }
        /// <summary>
        /// 取得總寫入Sector
        /// </summary>
        /// <returns></returns>
        private ulong GetTotalSectorWrite(int phyno, int busType, int scsiCmdSupportType)
        {
            return lpDLLGetTotalSectorWrite(phyno, busType, scsiCmdSupportType);
        }


        //get the amount of bytes written to each disk, if there are multiple disks 
        //then the bytes are read each disk
        private ulong GetWriteBytePerSec()
        {
            diskWritesPerformanceCounter.CategoryName = "PhysicalDisk";
            //Name of the counter - in our case we want to see "Disk  Write Bytes/sec"
            diskWritesPerformanceCounter.CounterName = "Disk Write Bytes/sec";

            // Builds the PhysicalDisk instance name from the disk number and its drive letters;
            // for example, Phyno 1 with letters D and E gives "1 D: E:".
            string strPhyno = DriveInfoLog.Phyno[CurrDev].ToString();

            for (int i = 0; i < DriveInfoLog.DriveLetterCnt[CurrDev]; i++)
            {
                strPhyno = strPhyno + " " + DriveInfoLog.DriveLetter[CurrDev, i] + ":";
            }

            diskWritesPerformanceCounter.InstanceName = strPhyno;

            // NextValue returns a float that is truncated to ulong; for a rate counter the first
            // call returns 0, so the first sample of a run is 0.
            return (ulong)diskWritesPerformanceCounter.NextValue();
        }

        private ulong GetReadBytePerSec()
        {
            diskReadsPerformanceCounter.CategoryName = "PhysicalDisk";
            //Name of the counter - in our case we want to see "Disk  Read Bytes/sec"
            diskReadsPerformanceCounter.CounterName = "Disk Read Bytes/sec";

            // Same instance name as in GetWriteBytePerSec, built from the saved CurrDev.
            string strPhyno = DriveInfoLog.Phyno[CurrDev].ToString();

            for (int i = 0; i < DriveInfoLog.DriveLetterCnt[CurrDev]; i++)
            {
                strPhyno = strPhyno + " " + DriveInfoLog.DriveLetter[CurrDev, i] + ":";
            }

            diskReadsPerformanceCounter.InstanceName = strPhyno;

            return (ulong)diskReadsPerformanceCounter.NextValue();
        }

        /// <summary>
        /// Builds the chart from the shared arrays and writes it as XYChart.jpg, which ShowXYChart
        /// then loads.
        /// </summary>
        private void GenXYChart()
        {
            // 730 by 435 canvas, with a 650 by 350 plot area offset 65,50.
            XYChart c = new XYChart(730, 435, 0xf4f4f4, 0x000000, 1);
            c.setColors(ChartDirector.Chart.whiteOnBlackPalette);
            c.setBackground(0x50505a, 0x50505a);
            c.setPlotArea(65, 50, 650, 350, 0x50505a, -1, 0xcccccc, 0xcccccc, 0xcccccc);
            c.setClipping();
            LegendBox b = c.addLegend2(55, 15, 3, "Arial Bold", 9);
            b.setBackground(Chart.Transparent, Chart.Transparent);
            b.setWidth(520);
            c.xAxis().setTickDensity(75, 15);
            c.xAxis().setWidth(1);
            c.yAxis().setWidth(1);
            c.xAxis().setColors(0xcccccc, 0xffffff, 0xd0f154);
            c.yAxis().setColors(0xcccccc, 0xffffff, 0xd0f154);
            // While the newest timestamp is still MinValue, the chart is written with no data
            // layer or axis scale.
            DateTime latestTime = timeStamps[timeStamps.Length - 1];
            // Append the data to the array
            if (latestTime != DateTime.MinValue)
            {
                // Configure the axis. Need at least 2 points to do auto-scaling.
                c.xAxis().setDateScale(latestTime.AddSeconds(-timeinterval * timeStamps.Length / 1000), latestTime);
                // The range set above runs from latestTime minus 1000*60/1000 = 60 seconds up to
                // latestTime.
                c.xAxis().setLabelFormat("{value|hh:nn:ss}");
             
                LineLayer facelayer = c.addLineLayer2();
                facelayer.setXData(timeStamps);
                facelayer.addDataSet(dataSeriesA, 0xffa05f, "");
                // Picks the unit by dividing by powers of 1024; for example, 5,242,880 gives 5120
                // KB (not under 1024), then 5 MB. Sums of 1024 GB or more match no branch and
                // leave the label unchanged.
                if (AverageDataA < 1024)
                    label_Write.Content = FindResource("Write").ToString() + ": " + Math.Round(AverageDataA,2) + " Byte";
                else if ((AverageDataA / 1024) < 1024)
                    label_Write.Content = FindResource("Write").ToString() + ": " + Math.Round(AverageDataA / 1024, 2) + " KB";
                else if ((AverageDataA / 1048576) < 1024)
                    label_Write.Content = FindResource("Write").ToString() + ": " + Math.Round(AverageDataA / 1048576, 2) + " MB";
                else if ((AverageDataA / 1073741824) < 1024)
                    label_Write.Content = FindResource("Write").ToString() + ": " + Math.Round(AverageDataA / 1073741824, 2) + " GB";

                // Same unit selection for the read sum.
                facelayer.addDataSet(dataSeriesB, 0x00f0b4, "");
                if (AverageDataB < 1024)
                    label_Read.Content  = FindResource("Read").ToString()  + ": " + Math.Round(AverageDataB, 2) + " Byte";
                else if ((AverageDataB / 1024) < 1024)
                    label_Read.Content = FindResource("Read").ToString() + ": " + Math.Round(AverageDataB / 1024, 2) + " KB";
                else if ((AverageDataB / 1048576) < 1024)
                    label_Read.Content = FindResource("Read").ToString() + ": " + Math.Round(AverageDataB / 1048576, 2) + " MB";
                else if ((AverageDataB / 1073741824) < 1024)
                    label_Read.Content = FindResource("Read").ToString() + ": " + Math.Round(AverageDataB / 1073741824, 2) + " GB";

                facelayer.setBorderColor(Chart.Transparent, Chart.softLighting(Chart.Top));
                facelayer.setLineWidth(3);
            }

            // Overwrites the image file on every tick.
            c.makeChart("XYChart.jpg");

        }

        public void ShowXYChart()
        {
            // The OnLoad cache option makes EndInit read the whole image into memory, which lets
            // fs be closed right after and the file be rewritten on the next tick or deleted by
            // ResetChart.
            FileStream fs = new System.IO.FileStream("XYChart.jpg", FileMode.Open);

            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            bi.StreamSource = fs;
            bi.CacheOption = BitmapCacheOption.OnLoad;
            bi.EndInit();
            fs.Close();

            imgXYChart.BeginInit();
            imgXYChart.Source = bi;
            imgXYChart.EndInit();
            
        }

        /// <summary>
        /// Stops the timer and returns the window to its idle state; Stop_Workload_Monitor_Click
        /// also calls it.
        /// </summary>
        public void ResetChart()
        {

            Btn_Monitor_Start.IsEnabled = true;
            Btn_Monitor_Start.Visibility = Visibility.Visible;
            Btn_Monitor_Stop.IsEnabled = false;
            Btn_Monitor_Stop.Visibility = Visibility.Hidden;
            label_Write.Visibility = Visibility.Hidden;
            label_Read.Visibility = Visibility.Hidden;
            rec_Write.Visibility = Visibility.Hidden;
            rec_Read.Visibility = Visibility.Hidden;
            label_YAxisTitle.Visibility = Visibility.Hidden;
            label_XAxisTitle.Visibility = Visibility.Hidden;

            timer.Stop();
            isRunning = false;
            // Array.Clear sets the timestamps to default(DateTime), which equals
            // DateTime.MinValue, so GenXYChart again sees "no sample yet".
            Array.Clear(dataSeriesA, 0, sampleSize);
            Array.Clear(dataSeriesB, 0, sampleSize);
            Array.Clear(AverageSerialDataA, 0, sampleSize);
            Array.Clear(AverageSerialDataB, 0, sampleSize);
            Array.Clear(timeStamps, 0, sampleSize);
            label_Write.Content = "";
            label_Read.Content  = "";
            // File.Delete does not throw when the file is absent, so a reset before any tick still
            // works.
            File.Delete("XYChart.jpg");
            imgXYChart.Source = null;

        }
        private void Run_Workload_Monitor_Click(object sender, RoutedEventArgs e)
        {

            Btn_Monitor_Start.IsEnabled = false;
            Btn_Monitor_Start.Visibility = Visibility.Hidden;
            Btn_Monitor_Stop.IsEnabled = true;
            Btn_Monitor_Stop.Visibility = Visibility.Visible;
            label_Write.Visibility = Visibility.Visible;
            label_Read.Visibility = Visibility.Visible;
            rec_Write.Visibility = Visibility.Visible;
            rec_Read.Visibility = Visibility.Visible;
            label_YAxisTitle.Visibility = Visibility.Visible;
            label_XAxisTitle.Visibility = Visibility.Visible;
            // Restarts the timestamp schedule from the current time.
            nextDataTime = DateTime.Now;
            timer.Start();
            isRunning = true;

            // CurrDev is set after timer.Start, but Tick runs through the UI message loop, so no
            // tick can run before this handler returns.
            CurrDev = DriveInfoLog.CurrDev;
            DriveInfoLog.isTesting = true;
        }
        private void timer_Tick(object sender, EventArgs e)
        {
            // Order matters: data first, then the image file, then loading that file.
            AppendNextData();
            GenXYChart();
            ShowXYChart();
        }

        private void Stop_Workload_Monitor_Click(object sender, RoutedEventArgs e)
        {
            // Second argument true shows Yes/No buttons.
            WindowMessageDialog dialog = new WindowMessageDialog(FindResource("The monitor process will be stop, do you want to continue?").ToString(), true);
            // ShowDialog returns false when the dialog is closed without Yes, so Close and No both
            // cancel the stop.
            if (!(bool)dialog.ShowDialog())
                return;

            Btn_Monitor_Start.IsEnabled = true;
            Btn_Monitor_Start.Visibility = Visibility.Visible;
            Btn_Monitor_Stop.IsEnabled = false;
            Btn_Monitor_Stop.Visibility = Visibility.Hidden;

            timer.Stop();
            isRunning = false;            
            
            // ResetChart repeats the button and timer changes above and also clears the data and
            // the image.
            ResetChart();
            DriveInfoLog.isTesting = false;

            // If a refresh was put off during the test, it is run now by sending the main window
            // back to the disk info view.
            if (DriveInfoLog.isRefreshInTesting)
            {
                DriveInfoLog.isRefreshInTesting = false;
                MainWindow mw = (MainWindow)System.Windows.Application.Current.MainWindow;
                mw.Back_to_Disk_Info();
            }
        }
    }
}
