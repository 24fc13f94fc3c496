/*
 * Drives a settings window for three power schedules on the selected drive: a countdown shutdown,
 * weekly boot/shutdown times, and a boot or shutdown on a chosen day of the month. Shutdowns are
 * timed locally: each one stores its seconds left in a field, and a one-second Windows Forms timer
 * counts that field down and runs the system shutdown command when it reaches zero. Boots are
 * handed to the native RTC_SetAlarm entry point, and RTC_CancelAlarm clears them. Checkbox click
 * handlers check the inputs, call the native library, start or stop the timers and then save
 * everything to Properties.Settings. The Set*Setting methods load the controls back from the saved
 * settings, and the *Continue methods then rebuild the countdowns from those controls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace SSDWidget
{
	public partial class WindowRTC : Window
	{
		/// <summary>
		/// Native boot-alarm setter for the drive picked by phyno and busType. Every caller in this
		/// class treats a return value of 0 as success and any other value as failure.
		/// </summary>
		[DllImport("SSDWidgetFunc.dll", EntryPoint = "RTC_SetAlarm")]
		public static extern int lpDLLRTC_SetAlarm(int phyno, int busType, int alarm_day, int alarm_week, int alarm_hour, int alarm_min, int wada_bit, int cycle_alarm, int alarm_setting);
		/// <summary>
		/// Native call that clears the drive's alarm. The periodic and specific alarms both use
		/// this one call, and so does the Cancel button, and each treats 0 as success.
		/// </summary>
		[DllImport("SSDWidgetFunc.dll", EntryPoint = "RTC_CancelAlarm")]
		public static extern int lpDLLRTC_CancelAlarm(int phyno, int busType);


		/// <summary>
		/// Countdown length in minutes as read from the combo box, which offers 1 to 99.
		/// </summary>
		private int countdown_shutdown_min = 1;
		/// <summary>
		/// Seconds left before the countdown shutdown. It is set to minutes × 60 when the countdown
		/// starts and goes down by one on each tick. The value -1 marks a countdown that has
		/// already fired, so later ticks do nothing.
		/// </summary>
		private double countdown_shutdown_timercount = 0;
		/// <summary>
		/// A new instance is created on every start, so a stop call only reaches the instance
		/// created most recently.
		/// </summary>
		private Timer CountdownShutdownTimer;

		/// <summary>
		/// Shutdown time and boot time for the periodic alarm, in hours 0–23 and minutes 0–59,
		/// taken from the periodic combo boxes.
		/// </summary>
		private int periodic_shutdown_min;
		private int periodic_shutdown_hour;
		private int periodic_boot_min;
		private int periodic_boot_hour;

		/// <summary>
		/// Seconds from now until the next checked weekday at the periodic shutdown time, one field
		/// per weekday. Each one counts down and is set to -1 once its shutdown fires.
		/// </summary>
		private double periodic_shutdown_timercount_sun = 0;
		private double periodic_shutdown_timercount_mon = 0;
		private double periodic_shutdown_timercount_tue = 0;
		private double periodic_shutdown_timercount_wed = 0;
		private double periodic_shutdown_timercount_thu = 0;
		private double periodic_shutdown_timercount_fri = 0;
		private double periodic_shutdown_timercount_sat = 0;

		/// <summary>
		/// One one-second timer per weekday, so each checked day counts down on its own.
		/// </summary>
		private Timer PeriodicShutdownTimerSun;
		private Timer PeriodicShutdownTimerMon;
		private Timer PeriodicShutdownTimerTue;
		private Timer PeriodicShutdownTimerWed;
		private Timer PeriodicShutdownTimerThu;
		private Timer PeriodicShutdownTimerFri;
		private Timer PeriodicShutdownTimerSat;


		/// <summary>
		/// Day of month (1–31), hour and minute shared by the specific boot alarm and the specific
		/// shutdown. specific_day must be set before SpecifcShutdownMonth is called, because that
		/// method reads it.
		/// </summary>
		private int specific_min;
		private int specific_hour;
		private int specific_day = 1;
		/// <summary>
		/// Seconds left until the specific shutdown, using the same 0 → shut down and -1 → done
		/// scheme as the other counts.
		/// </summary>
		private double specific_shutdown_timercount = 0;
		private Timer SpecifcBootShutdownTimer;


		/// <summary>
		/// Fills the combo boxes so that each item's value equals its index for hours and minutes
		/// (0-based). The countdown minutes (1–99) and the day of month (1–31) have values equal to
		/// index + 1, which is why the load methods subtract 1 for those two.
		/// </summary>
		public WindowRTC()
		{
			InitializeComponent();

			for (int i = 1; i < 100; i++)
			{
				comboBox_CountDownShutdown_Min.Items.Add(i);
			}
			comboBox_CountDownShutdown_Min.SelectedIndex = 0;
			comboBox_CountDownShutdown_Min.MaxDropDownHeight = 220;


			for (int i = 0; i < 24; i++)
				comboBox_PeriodicBootHour.Items.Add(i);
			comboBox_PeriodicBootHour.SelectedIndex = 0;
			comboBox_PeriodicBootHour.MaxDropDownHeight = 220;
			for (int i = 0; i < 60; i++)
				comboBox_PeriodicBootMin.Items.Add(i);
			comboBox_PeriodicBootMin.SelectedIndex = 0;
			comboBox_PeriodicBootMin.MaxDropDownHeight = 220;

			for (int i = 0; i < 24; i++)
				comboBox_PeriodicShutdownHour.Items.Add(i);
			comboBox_PeriodicShutdownHour.SelectedIndex = 0;
			comboBox_PeriodicShutdownHour.MaxDropDownHeight = 220;
			for (int i = 0; i < 60; i++)
				comboBox_PeriodicShutdownMin.Items.Add(i);
			comboBox_PeriodicShutdownMin.SelectedIndex = 0;
			comboBox_PeriodicShutdownMin.MaxDropDownHeight = 220;

			for (int i = 1; i <= 31; i++)
				comboBox_SpecifcBootShutdownDay.Items.Add(i);
			comboBox_SpecifcBootShutdownDay.SelectedIndex = 0;
			comboBox_SpecifcBootShutdownDay.MaxDropDownHeight = 220;
			for (int i = 0; i < 24; i++)
				comboBox_SpecifcBootShutdownHour.Items.Add(i);
			comboBox_SpecifcBootShutdownHour.SelectedIndex = 0;
			comboBox_SpecifcBootShutdownHour.MaxDropDownHeight = 220;
			for (int i = 0; i < 60; i++)
				comboBox_SpecifcBootShutdownMin.Items.Add(i);
			comboBox_SpecifcBootShutdownMin.SelectedIndex = 0;
			comboBox_SpecifcBootShutdownMin.MaxDropDownHeight = 220;
		}


		/// <summary>
		/// Sets the header label to the "Disk" resource text, the physical drive number and the
		/// model name of the drive at DriveInfoLog.CurrDev.
		/// </summary>
		public void SetInfo()
		{
			string str = this.FindResource("Disk").ToString() + " " + DriveInfoLog.Phyno[DriveInfoLog.CurrDev] + "     " + DriveInfoLog.ModelName[DriveInfoLog.CurrDev];
			label_DiskNumber_ModelName.Content = str;
		}


		/// <summary>
		/// Places this window 168 units below the given top, at the same left edge.
		/// </summary>
		public void SetLocate(double top, double left)
		{
			this.Top = top + 168;
			this.Left = left;
		}


		/// <summary>
		/// The Cancel button is enabled if any of the three alarm checkboxes is checked. It is the
		/// default button only while all three are off, because IsDefault is always set to the
		/// opposite of IsEnabled.
		/// </summary>
		public void SetCancelAlarmButtonStatus()
		{
			Btn_RTC_Cancel.IsEnabled = false;
			Btn_RTC_Cancel.IsDefault = true;

			if (checkBox_CountdownShutdown.IsChecked.Value == true)
			{
				Btn_RTC_Cancel.IsEnabled = true;
				Btn_RTC_Cancel.IsDefault = false;
			}

			if (checkBox_PeriodicBootShutdown.IsChecked.Value == true)
			{
				Btn_RTC_Cancel.IsEnabled = true;
				Btn_RTC_Cancel.IsDefault = false;
			}

			if (checkBox_SpecifcBootShutdown.IsChecked.Value == true)
			{
				Btn_RTC_Cancel.IsEnabled = true;
				Btn_RTC_Cancel.IsDefault = false;
			}
		}


		/// <summary>
		/// Blocks the countdown combo box while the countdown is active. Marking the preview event
		/// handled stops the drop-down from opening, so the minutes cannot change under a running
		/// timer.
		/// </summary>
		private void comboBox_CountDownShutdown_Min_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (checkBox_CountdownShutdown.IsChecked.Value == true)
			{
				WindowMessageDialog dialog = new WindowMessageDialog("Please disable Countdown Shutdown Alarm before setting.", false);
				dialog.ShowDialog();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Does the same for the periodic controls: the drop-down stays closed while the periodic
		/// alarm is enabled.
		/// </summary>
		private void comboBox_PeriodicBootShutdown_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (checkBox_PeriodicBootShutdown.IsChecked.Value == true)
			{
				WindowMessageDialog dialog = new WindowMessageDialog("Please disable Periodic Alarm before setting.", false);
				dialog.ShowDialog();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Does the same for the specific-day controls while that alarm is enabled.
		/// </summary>
		private void comboBox_SpecifcBootShutdown_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (checkBox_SpecifcBootShutdown.IsChecked.Value == true)
			{
				WindowMessageDialog dialog = new WindowMessageDialog("Please disable Specific Alarm before setting.", false);
				dialog.ShowDialog();
				e.Handled = true;
			}
		}


		/// <summary>
		/// Runs "shutdown /s /t 0" with no console window, which asks Windows to shut down at once.
		/// Every timer path ends here.
		/// </summary>
		private void ShutdownSystem()
		{
			ProcessStartInfo ps = new ProcessStartInfo("shutdown", "/s /t 0");
			ps.CreateNoWindow = true;
			ps.UseShellExecute = false;
			System.Diagnostics.Process.Start(ps);
		}


		/// <summary>
		/// Starts a one-second tick for the countdown and saves the current countdown settings.
		/// countdown_shutdown_timercount must already hold the seconds, because the first tick
		/// reads it.
		/// </summary>
		public void StartCountdownShutdownTimer()
		{
			CountdownShutdownTimer = new System.Windows.Forms.Timer();
			CountdownShutdownTimer.Interval = 1000;
			CountdownShutdownTimer.Tick += new EventHandler(countdown_shutdown_timer_Tick);
			CountdownShutdownTimer.Start();

			SaveCountdownShutdownSetting();
		}

		/// <summary>
		/// Stops the timer if one was ever created, then saves in either case. A stop before any
		/// start still writes the checkbox state.
		/// </summary>
		public void StopCountdownShutdownTimer()
		{
			if (CountdownShutdownTimer != null)
			{
				CountdownShutdownTimer.Stop();
			}

			SaveCountdownShutdownSetting();
		}


		/// <summary>
		/// Starts the one-second tick for the specific shutdown. specific_shutdown_timercount must
		/// already be computed, as SpecifcBootShutdownContinue and the click handler do.
		/// </summary>
		public void StartSpecifcShutdownTimer()
		{
			SpecifcBootShutdownTimer = new System.Windows.Forms.Timer();
			SpecifcBootShutdownTimer.Interval = 1000;
			SpecifcBootShutdownTimer.Tick += new EventHandler(specific_shutdown_timer_Tick);
			SpecifcBootShutdownTimer.Start();

			SaveSpecifcBootShutdownSetting();
		}

		public void StopSpecifcShutdownTimer()
		{
			if (SpecifcBootShutdownTimer != null)
			{
				SpecifcBootShutdownTimer.Stop();
			}

			SaveSpecifcBootShutdownSetting();
		}


		/// <summary>
		/// Stops all seven weekday timers. Each stop also saves the periodic settings, so the
		/// settings are written seven times.
		/// </summary>
		public void StopPeriodicShutdownTimer()
		{
			StopPeriodicShutdownTimerSun();
			StopPeriodicShutdownTimerMon();
			StopPeriodicShutdownTimerTue();
			StopPeriodicShutdownTimerWed();
			StopPeriodicShutdownTimerThu();
			StopPeriodicShutdownTimerFri();
			StopPeriodicShutdownTimerSat();
		}

		/// <summary>
		/// The weekday start methods are all the same except for which timer, handler and count
		/// they use. Each one saves the periodic settings after starting.
		/// </summary>
		public void StartPeriodicShutdownTimerSun()
		{
			PeriodicShutdownTimerSun = new System.Windows.Forms.Timer();
			PeriodicShutdownTimerSun.Interval = 1000;
			PeriodicShutdownTimerSun.Tick += new EventHandler(periodic_shutdown_timer_sun_Tick);
			PeriodicShutdownTimerSun.Start();

			SavePeriodicBootShutdownSetting();
		}

		public void StopPeriodicShutdownTimerSun()
		{
			if (PeriodicShutdownTimerSun != null)
			{
				PeriodicShutdownTimerSun.Stop();
			}

			SavePeriodicBootShutdownSetting();
		}


		public void StartPeriodicShutdownTimerMon()
		{
			PeriodicShutdownTimerMon = new System.Windows.Forms.Timer();
			PeriodicShutdownTimerMon.Interval = 1000;
			PeriodicShutdownTimerMon.Tick += new EventHandler(periodic_shutdown_timer_mon_Tick);
			PeriodicShutdownTimerMon.Start();

			SavePeriodicBootShutdownSetting();
		}

		public void StopPeriodicShutdownTimerMon()
		{
			if (PeriodicShutdownTimerMon != null)
			{
				PeriodicShutdownTimerMon.Stop();
			}

			SavePeriodicBootShutdownSetting();
		}


		public void StartPeriodicShutdownTimerTue()
		{
			PeriodicShutdownTimerTue = new System.Windows.Forms.Timer();
			PeriodicShutdownTimerTue.Interval = 1000;
			PeriodicShutdownTimerTue.Tick += new EventHandler(periodic_shutdown_timer_tue_Tick);
			PeriodicShutdownTimerTue.Start();

			SavePeriodicBootShutdownSetting();
		}

		public void StopPeriodicShutdownTimerTue()
		{
			if (PeriodicShutdownTimerTue != null)
			{
				PeriodicShutdownTimerTue.Stop();
			}

			SavePeriodicBootShutdownSetting();
		}


		public void StartPeriodicShutdownTimerWed()
		{
			PeriodicShutdownTimerWed = new System.Windows.Forms.Timer();
			PeriodicShutdownTimerWed.Interval = 1000;
			PeriodicShutdownTimerWed.Tick += new EventHandler(periodic_shutdown_timer_wed_Tick);
			PeriodicShutdownTimerWed.Start();

			SavePeriodicBootShutdownSetting();
		}

		public void StopPeriodicShutdownTimerWed()
		{
			if (PeriodicShutdownTimerWed != null)
			{
				PeriodicShutdownTimerWed.Stop();
			}

			SavePeriodicBootShutdownSetting();
		}


		public void StartPeriodicShutdownTimerThu()
		{
			PeriodicShutdownTimerThu = new System.Windows.Forms.Timer();
			PeriodicShutdownTimerThu.Interval = 1000;
			PeriodicShutdownTimerThu.Tick += new EventHandler(periodic_shutdown_timer_thu_Tick);
			PeriodicShutdownTimerThu.Start();

			SavePeriodicBootShutdownSetting();
		}

		public void StopPeriodicShutdownTimerThu()
		{
			if (PeriodicShutdownTimerThu != null)
			{
				PeriodicShutdownTimerThu.Stop();
			}

			SavePeriodicBootShutdownSetting();
		}


		public void StartPeriodicShutdownTimerFri()
		{
			PeriodicShutdownTimerFri = new System.Windows.Forms.Timer();
			PeriodicShutdownTimerFri.Interval = 1000;
			PeriodicShutdownTimerFri.Tick += new EventHandler(periodic_shutdown_timer_fri_Tick);
			PeriodicShutdownTimerFri.Start();

			SavePeriodicBootShutdownSetting();
		}

		public void StopPeriodicShutdownTimerFri()
		{
			if (PeriodicShutdownTimerFri != null)
			{
				PeriodicShutdownTimerFri.Stop();
			}

			SavePeriodicBootShutdownSetting();
		}


		public void StartPeriodicShutdownTimerSat()
		{
			PeriodicShutdownTimerSat = new System.Windows.Forms.Timer();
			PeriodicShutdownTimerSat.Interval = 1000;
			PeriodicShutdownTimerSat.Tick += new EventHandler(periodic_shutdown_timer_sat_Tick);
			PeriodicShutdownTimerSat.Start();

			SavePeriodicBootShutdownSetting();
		}

		public void StopPeriodicShutdownTimerSat()
		{
			if (PeriodicShutdownTimerSat != null)
			{
				PeriodicShutdownTimerSat.Stop();
			}

			SavePeriodicBootShutdownSetting();
		}


		/// <summary>
		/// Countdown tick. At 0 it first resets the controls to their defaults and then stops the
		/// timer, so the save inside the stop records the countdown as disabled before the machine
		/// shuts down. Example: 5 minutes gives 300, which reaches 0 after 300 ticks, and the next
		/// tick shuts down, about 301 seconds after start.
		/// </summary>
		public void countdown_shutdown_timer_Tick(object sender, EventArgs e)
		{
			if (countdown_shutdown_timercount == 0)
			{
				SetCountdownShutdownDefaultSetting();
				StopCountdownShutdownTimer();

				// Setting -1 makes neither branch match on later ticks, so the shutdown command
				// runs only once for each start.
				countdown_shutdown_timercount = -1;
				ShutdownSystem();
			}
			else  if (countdown_shutdown_timercount > 0)
			{
				countdown_shutdown_timercount--;
			}
		}


		/// <summary>
		/// Specific-day tick. It does not reset the checkbox, so the saved settings stay enabled
		/// after the shutdown fires.
		/// </summary>
		public void specific_shutdown_timer_Tick(object sender, EventArgs e)
		{
			if (specific_shutdown_timercount == 0)
			{
				specific_shutdown_timercount = -1;
				ShutdownSystem();
			}
			else if (specific_shutdown_timercount > 0)
			{
				specific_shutdown_timercount--;
			}
		}


		/// <summary>
		/// Weekday tick. After it fires, the count stays at -1 until PeriodicBootShutdownContinue
		/// or the periodic click handler computes it again.
		/// </summary>
		public void periodic_shutdown_timer_sun_Tick(object sender, EventArgs e)
		{
			if (periodic_shutdown_timercount_sun == 0)
			{
				periodic_shutdown_timercount_sun = -1;
				ShutdownSystem();
			}
			else if (periodic_shutdown_timercount_sun > 0)
			{
				periodic_shutdown_timercount_sun--;
			}
		}

		public void periodic_shutdown_timer_mon_Tick(object sender, EventArgs e)
		{
			if (periodic_shutdown_timercount_mon == 0)
			{
				periodic_shutdown_timercount_mon = -1;
				ShutdownSystem();
			}
			else if (periodic_shutdown_timercount_mon > 0)
			{
				periodic_shutdown_timercount_mon--;
			}
		}

		public void periodic_shutdown_timer_tue_Tick(object sender, EventArgs e)
		{
			if (periodic_shutdown_timercount_tue == 0)
			{
				periodic_shutdown_timercount_tue = -1;
				ShutdownSystem();
			}
			else if (periodic_shutdown_timercount_tue > 0)
			{
				periodic_shutdown_timercount_tue--;
			}
		}

		public void periodic_shutdown_timer_wed_Tick(object sender, EventArgs e)
		{
			if (periodic_shutdown_timercount_wed == 0)
			{
				periodic_shutdown_timercount_wed = -1;
				ShutdownSystem();
			}
			else if (periodic_shutdown_timercount_wed > 0)
			{
				periodic_shutdown_timercount_wed--;
			}
		}

		public void periodic_shutdown_timer_thu_Tick(object sender, EventArgs e)
		{
			if (periodic_shutdown_timercount_thu == 0)
			{
				periodic_shutdown_timercount_thu = -1;
				ShutdownSystem();
			}
			else if (periodic_shutdown_timercount_thu > 0)
			{
				periodic_shutdown_timercount_thu--;
			}
		}

		public void periodic_shutdown_timer_fri_Tick(object sender, EventArgs e)
		{
			if (periodic_shutdown_timercount_fri == 0)
			{
				periodic_shutdown_timercount_fri = -1;
				ShutdownSystem();
			}
			else if (periodic_shutdown_timercount_fri > 0)
			{
				periodic_shutdown_timercount_fri--;
			}
		}

		public void periodic_shutdown_timer_sat_Tick(object sender, EventArgs e)
		{
			if (periodic_shutdown_timercount_sat == 0)
			{
				periodic_shutdown_timercount_sat = -1;
				ShutdownSystem();
			}
			else if (periodic_shutdown_timercount_sat > 0)
			{
				periodic_shutdown_timercount_sat--;
			}
		}


		/// <summary>
		/// Unchecks the countdown and selects index 0, which is the 1-minute item.
		/// </summary>
		private void SetCountdownShutdownDefaultSetting()
		{
			checkBox_CountdownShutdown.IsChecked = false;
			comboBox_CountDownShutdown_Min.SelectedIndex = 0;
		}

		/// <summary>
		/// Loads the countdown controls from settings. A saved value of 5 minutes selects index 4,
		/// and a saved 0 or a negative value falls back to index 0 (1 minute).
		/// </summary>
		public void SetCountdownShutdownSetting()
		{
			checkBox_CountdownShutdown.IsChecked = Properties.Settings.Default.isCountdownShutdownEnable;
			comboBox_CountDownShutdown_Min.SelectedIndex = (Properties.Settings.Default.CountDownShutdownMin > 0 ? Properties.Settings.Default.CountDownShutdownMin - 1 : 0);
		}

		/// <summary>
		/// Saves the selected item's value (its minutes) rather than its index, which is why the
		/// loader subtracts 1. This throws if no item is selected.
		/// </summary>
		public void SaveCountdownShutdownSetting()
		{
			Properties.Settings.Default.isCountdownShutdownEnable = checkBox_CountdownShutdown.IsChecked.Value;
			Properties.Settings.Default.CountDownShutdownMin = int.Parse(comboBox_CountDownShutdown_Min.SelectedValue.ToString());

			Properties.Settings.Default.Save();
		}

		/// <summary>
		/// Restarts the countdown from the current controls, usually after
		/// SetCountdownShutdownSetting has loaded them. If the box is unchecked it only stops the
		/// timer and saves. Otherwise the count starts over from the full minutes; it does not
		/// resume the time that was left.
		/// </summary>
		public void CountdownShutdownContinue()
		{
			if (checkBox_CountdownShutdown.IsChecked.Value == false)
			{
				StopCountdownShutdownTimer();
				return;
			}

			countdown_shutdown_min = int.Parse(comboBox_CountDownShutdown_Min.SelectedValue.ToString());
			countdown_shutdown_timercount = countdown_shutdown_min * 60;
			StartCountdownShutdownTimer();
		}


		/// <summary>
		/// Runs after WPF has already toggled the box, so IsChecked is the new state. Unchecking
		/// resets the controls, stops the timer and updates the Cancel button. Checking starts a
		/// fresh countdown. Neither path calls the native library, because the countdown is kept
		/// only in this program.
		/// </summary>
		private void checkBox_CountdownShutdown_Click(object sender, RoutedEventArgs e)
		{
			if (checkBox_CountdownShutdown.IsChecked.Value == false)
			{
				SetCountdownShutdownDefaultSetting();
				StopCountdownShutdownTimer();
				SetCancelAlarmButtonStatus();

				WindowMessageDialog dialog2 = new WindowMessageDialog("Countdown Shutdown Alarm is disabled.", false);
				dialog2.ShowDialog();
				return;
			}

			SetCancelAlarmButtonStatus();
			countdown_shutdown_min = int.Parse(comboBox_CountDownShutdown_Min.SelectedValue.ToString());
			countdown_shutdown_timercount = countdown_shutdown_min * 60;
			StartCountdownShutdownTimer();
			WindowMessageDialog dialog = new WindowMessageDialog("Countdown Shutdown Alarm is enabled.", false);
			dialog.ShowDialog();
		}


		/// <summary>
		/// Clears the periodic master switch and both the shutdown and boot sections: their
		/// selectors, the time combos set to 00:00, and all fourteen weekday boxes.
		/// </summary>
		private void SetPeriodicBootShutdownDefaultSetting()
		{
			checkBox_PeriodicBootShutdown.IsChecked = false;

			checkBox_SelPeriodicShutdown.IsChecked = false;
			comboBox_PeriodicShutdownMin.SelectedIndex = 0;
			comboBox_PeriodicShutdownHour.SelectedIndex = 0;
			checkBox_PeriodicShutdownSun.IsChecked = false;
			checkBox_PeriodicShutdownMon.IsChecked = false;
			checkBox_PeriodicShutdownTue.IsChecked = false;
			checkBox_PeriodicShutdownWed.IsChecked = false;
			checkBox_PeriodicShutdownThu.IsChecked = false;
			checkBox_PeriodicShutdownFri.IsChecked = false;
			checkBox_PeriodicShutdownSat.IsChecked = false;

			checkBox_SelPeriodicBoot.IsChecked = false;
			comboBox_PeriodicBootMin.SelectedIndex = 0;
			comboBox_PeriodicBootHour.SelectedIndex = 0;
			checkBox_PeriodicBootSun.IsChecked = false;
			checkBox_PeriodicBootMon.IsChecked = false;
			checkBox_PeriodicBootTue.IsChecked = false;
			checkBox_PeriodicBootWed.IsChecked = false;
			checkBox_PeriodicBootThu.IsChecked = false;
			checkBox_PeriodicBootFri.IsChecked = false;
			checkBox_PeriodicBootSat.IsChecked = false;
		}

		/// <summary>
		/// Loads the periodic controls. The saved hour and minute are item values, used directly as
		/// indexes, which works because those lists start at 0.
		/// </summary>
		public void SetPeriodicBootShutdownSetting()
		{
			checkBox_PeriodicBootShutdown.IsChecked = Properties.Settings.Default.isPeriodicBootShutdownEnable;

			checkBox_SelPeriodicShutdown.IsChecked = Properties.Settings.Default.isPeriodicShutdownEnable;
			comboBox_PeriodicShutdownMin.SelectedIndex = Properties.Settings.Default.PeriodicShutdownMin;
			comboBox_PeriodicShutdownHour.SelectedIndex = Properties.Settings.Default.PeriodicShutdownHour;
			checkBox_PeriodicShutdownSun.IsChecked = Properties.Settings.Default.isPeriodicShutdownSunEnable;
			checkBox_PeriodicShutdownMon.IsChecked = Properties.Settings.Default.isPeriodicShutdownMonEnable;
			checkBox_PeriodicShutdownTue.IsChecked = Properties.Settings.Default.isPeriodicShutdownTueEnable;
			checkBox_PeriodicShutdownWed.IsChecked = Properties.Settings.Default.isPeriodicShutdownWedEnable;
			checkBox_PeriodicShutdownThu.IsChecked = Properties.Settings.Default.isPeriodicShutdownThuEnable;
			checkBox_PeriodicShutdownFri.IsChecked = Properties.Settings.Default.isPeriodicShutdownFriEnable;
			checkBox_PeriodicShutdownSat.IsChecked = Properties.Settings.Default.isPeriodicShutdownSatEnable;

			checkBox_SelPeriodicBoot.IsChecked = Properties.Settings.Default.isPeriodicBootEnable;
			comboBox_PeriodicBootMin.SelectedIndex = Properties.Settings.Default.PeriodicBootMin;
			comboBox_PeriodicBootHour.SelectedIndex = Properties.Settings.Default.PeriodicBootHour;
			checkBox_PeriodicBootSun.IsChecked = Properties.Settings.Default.isPeriodicBootSunEnable;
			checkBox_PeriodicBootMon.IsChecked = Properties.Settings.Default.isPeriodicBootMonEnable;
			checkBox_PeriodicBootTue.IsChecked = Properties.Settings.Default.isPeriodicBootTueEnable;
			checkBox_PeriodicBootWed.IsChecked = Properties.Settings.Default.isPeriodicBootWedEnable;
			checkBox_PeriodicBootThu.IsChecked = Properties.Settings.Default.isPeriodicBootThuEnable;
			checkBox_PeriodicBootFri.IsChecked = Properties.Settings.Default.isPeriodicBootFriEnable;
			checkBox_PeriodicBootSat.IsChecked = Properties.Settings.Default.isPeriodicBootSatEnable;
		}

		/// <summary>
		/// Saves every periodic control. Hour and minute are parsed from the selected item values.
		/// </summary>
		public void SavePeriodicBootShutdownSetting()
		{
			Properties.Settings.Default.isPeriodicBootShutdownEnable = checkBox_PeriodicBootShutdown.IsChecked.Value;

			Properties.Settings.Default.isPeriodicShutdownEnable = checkBox_SelPeriodicShutdown.IsChecked.Value;
			Properties.Settings.Default.PeriodicShutdownMin = int.Parse(comboBox_PeriodicShutdownMin.SelectedValue.ToString());
			Properties.Settings.Default.PeriodicShutdownHour = int.Parse(comboBox_PeriodicShutdownHour.SelectedValue.ToString());
			Properties.Settings.Default.isPeriodicShutdownSunEnable = checkBox_PeriodicShutdownSun.IsChecked.Value;
			Properties.Settings.Default.isPeriodicShutdownMonEnable = checkBox_PeriodicShutdownMon.IsChecked.Value;
			Properties.Settings.Default.isPeriodicShutdownTueEnable = checkBox_PeriodicShutdownTue.IsChecked.Value;
			Properties.Settings.Default.isPeriodicShutdownWedEnable = checkBox_PeriodicShutdownWed.IsChecked.Value;
			Properties.Settings.Default.isPeriodicShutdownThuEnable = checkBox_PeriodicShutdownThu.IsChecked.Value;
			Properties.Settings.Default.isPeriodicShutdownFriEnable = checkBox_PeriodicShutdownFri.IsChecked.Value;
			Properties.Settings.Default.isPeriodicShutdownSatEnable = checkBox_PeriodicShutdownSat.IsChecked.Value;

			Properties.Settings.Default.isPeriodicBootEnable = checkBox_SelPeriodicBoot.IsChecked.Value;
			Properties.Settings.Default.PeriodicBootMin = int.Parse(comboBox_PeriodicBootMin.SelectedValue.ToString());
			Properties.Settings.Default.PeriodicBootHour = int.Parse(comboBox_PeriodicBootHour.SelectedValue.ToString());
			Properties.Settings.Default.isPeriodicBootSunEnable = checkBox_PeriodicBootSun.IsChecked.Value;
			Properties.Settings.Default.isPeriodicBootMonEnable = checkBox_PeriodicBootMon.IsChecked.Value;
			Properties.Settings.Default.isPeriodicBootTueEnable = checkBox_PeriodicBootTue.IsChecked.Value;
			Properties.Settings.Default.isPeriodicBootWedEnable = checkBox_PeriodicBootWed.IsChecked.Value;
			Properties.Settings.Default.isPeriodicBootThuEnable = checkBox_PeriodicBootThu.IsChecked.Value;
			Properties.Settings.Default.isPeriodicBootFriEnable = checkBox_PeriodicBootFri.IsChecked.Value;
			Properties.Settings.Default.isPeriodicBootSatEnable = checkBox_PeriodicBootSat.IsChecked.Value;

			Properties.Settings.Default.Save();
		}


		/// <summary>
		/// Recomputes the weekday shutdown counts from the controls and starts a timer for each
		/// checked day. It reads only the weekday boxes and time combos, and makes no native call;
		/// the boot alarm is left as the native side already holds it.
		/// </summary>
		public void PeriodicBootShutdownContinue()
		{
			periodic_shutdown_min = int.Parse(comboBox_PeriodicShutdownMin.SelectedValue.ToString());
			periodic_shutdown_hour = int.Parse(comboBox_PeriodicShutdownHour.SelectedValue.ToString());

			// Rounding through a string with seconds precision drops the milliseconds, so now and
			// each target differ by a whole number of seconds.
			DateTime now = Convert.ToDateTime(System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));

			bool sunChecked = checkBox_PeriodicShutdownSun.IsChecked.Value;
			bool monChecked = checkBox_PeriodicShutdownMon.IsChecked.Value;
			bool tueChecked = checkBox_PeriodicShutdownTue.IsChecked.Value;
			bool wedChecked = checkBox_PeriodicShutdownWed.IsChecked.Value;
			bool thuChecked = checkBox_PeriodicShutdownThu.IsChecked.Value;
			bool friChecked = checkBox_PeriodicShutdownFri.IsChecked.Value;
			bool satChecked = checkBox_PeriodicShutdownSat.IsChecked.Value;

			if (sunChecked)
			{
				// Builds today's date at the chosen time, then moves it to this week's Sunday.
				// DayOfWeek runs from Sunday = 0 to Saturday = 6, so the offset for weekday d is d
				// − today.
				DateTime target = Convert.ToDateTime(string.Format("{0:yyyy/MM/dd} {1:00}:{2:00}:{3:00}", System.DateTime.Now, periodic_shutdown_hour, periodic_shutdown_min, 0));
				target = target.AddDays(0 - (int)now.DayOfWeek);

				periodic_shutdown_timercount_sun = target.Subtract(now).TotalSeconds;

				// A negative count means this week's occurrence has passed, so it moves one week
				// ahead. Example: now Wednesday 10:00, Monday 08:00 checked: 1 − 3 = −2 days gives
				// Monday 08:00 in the past; adding 7 days gives next Monday, 424800 seconds away.
				// A count of exactly 0 is kept and fires on the first tick.
				if (periodic_shutdown_timercount_sun < 0)
				{
					target = target.AddDays(7);
					periodic_shutdown_timercount_sun = target.Subtract(now).TotalSeconds;
				}

				StartPeriodicShutdownTimerSun();
			}

			if (monChecked)
			{
				DateTime target = Convert.ToDateTime(string.Format("{0:yyyy/MM/dd} {1:00}:{2:00}:{3:00}", System.DateTime.Now, periodic_shutdown_hour, periodic_shutdown_min, 0));
				target = target.AddDays(1 - (int)now.DayOfWeek);

				periodic_shutdown_timercount_mon = target.Subtract(now).TotalSeconds;

				if (periodic_shutdown_timercount_mon < 0)
				{
					target = target.AddDays(7);
					periodic_shutdown_timercount_mon = target.Subtract(now).TotalSeconds;
				}

				StartPeriodicShutdownTimerMon();
			}

			if (tueChecked)
			{
				DateTime target = Convert.ToDateTime(string.Format("{0:yyyy/MM/dd} {1:00}:{2:00}:{3:00}", System.DateTime.Now, periodic_shutdown_hour, periodic_shutdown_min, 0));
				target = target.AddDays(2 - (int)now.DayOfWeek);

				periodic_shutdown_timercount_tue = target.Subtract(now).TotalSeconds;

				if (periodic_shutdown_timercount_tue < 0)
				{
					target = target.AddDays(7);
					periodic_shutdown_timercount_tue = target.Subtract(now).TotalSeconds;
				}

				StartPeriodicShutdownTimerTue();
			}

			if (wedChecked)
			{
				DateTime target = Convert.ToDateTime(string.Format("{0:yyyy/MM/dd} {1:00}:{2:00}:{3:00}", System.DateTime.Now, periodic_shutdown_hour, periodic_shutdown_min, 0));
				target = target.AddDays(3 - (int)now.DayOfWeek);

				periodic_shutdown_timercount_wed = target.Subtract(now).TotalSeconds;

				if (periodic_shutdown_timercount_wed < 0)
				{
					target = target.AddDays(7);
					periodic_shutdown_timercount_wed = target.Subtract(now).TotalSeconds;
				}

				StartPeriodicShutdownTimerWed();
			}

			if (thuChecked)
			{
				DateTime target = Convert.ToDateTime(string.Format("{0:yyyy/MM/dd} {1:00}:{2:00}:{3:00}", System.DateTime.Now, periodic_shutdown_hour, periodic_shutdown_min, 0));
				target = target.AddDays(4 - (int)now.DayOfWeek);

				periodic_shutdown_timercount_thu = target.Subtract(now).TotalSeconds;

				if (periodic_shutdown_timercount_thu < 0)
				{
					target = target.AddDays(7);
					periodic_shutdown_timercount_thu = target.Subtract(now).TotalSeconds;
				}

				StartPeriodicShutdownTimerThu();
			}

			if (friChecked)
			{
				DateTime target = Convert.ToDateTime(string.Format("{0:yyyy/MM/dd} {1:00}:{2:00}:{3:00}", System.DateTime.Now, periodic_shutdown_hour, periodic_shutdown_min, 0));
				target = target.AddDays(5 - (int)now.DayOfWeek);

				periodic_shutdown_timercount_fri = target.Subtract(now).TotalSeconds;

				if (periodic_shutdown_timercount_fri < 0)
				{
					target = target.AddDays(7);
					periodic_shutdown_timercount_fri = target.Subtract(now).TotalSeconds;
				}

				StartPeriodicShutdownTimerFri();
			}

			if (satChecked)
			{
				DateTime target = Convert.ToDateTime(string.Format("{0:yyyy/MM/dd} {1:00}:{2:00}:{3:00}", System.DateTime.Now, periodic_shutdown_hour, periodic_shutdown_min, 0));
				target = target.AddDays(6 - (int)now.DayOfWeek);

				periodic_shutdown_timercount_sat = target.Subtract(now).TotalSeconds;

				if (periodic_shutdown_timercount_sat < 0)
				{
					target = target.AddDays(7);
					periodic_shutdown_timercount_sat = target.Subtract(now).TotalSeconds;
				}

				StartPeriodicShutdownTimerSat();
			}
		}


		/// <summary>
		/// Enables or disables the periodic alarm after WPF has toggled the master checkbox. The
		/// order is: validate, handle disabling, make it exclusive with the specific alarm, compute
		/// the shutdown counts, set the native boot alarm, and only then start the timers and save.
		/// Every validation failure unchecks the master box and returns before any native call.
		/// </summary>
		private void checkBox_PeriodicBootShutdown_Click(object sender, RoutedEventArgs e)
		{
			int ret = 0;
			string msg = "";
			int phyno = DriveInfoLog.Phyno[DriveInfoLog.CurrDev];
			int busType = DriveInfoLog.busType[DriveInfoLog.CurrDev];

			bool sunChecked = false;
			bool monChecked = false;
			bool tueChecked = false;
			bool wedChecked = false;
			bool thuChecked = false;
			bool friChecked = false;
			bool satChecked = false;

			bool sunBootChecked = false;
			bool monBootChecked = false;
			bool tueBootChecked = false;
			bool wedBootChecked = false;
			bool thuBootChecked = false;
			bool friBootChecked = false;
			bool satBootChecked = false;


			// Enabling needs the shutdown part, the boot part, or both to be selected.
			if (checkBox_PeriodicBootShutdown.IsChecked.Value == true && checkBox_SelPeriodicShutdown.IsChecked.Value == false && checkBox_SelPeriodicBoot.IsChecked.Value == false)
			{
				checkBox_PeriodicBootShutdown.IsChecked = false;

				WindowMessageDialog dialog2 = new WindowMessageDialog("You need to enable one of the boot or shutdown alarm.", false);
				dialog2.ShowDialog();
				return;
			}

			// Rejects a boot and a shutdown at the same hour and minute on a shared weekday.
			// Comparing indexes is the same as comparing times, because those lists start at 0.
			if (checkBox_PeriodicBootShutdown.IsChecked.Value == true && checkBox_SelPeriodicBoot.IsChecked.Value == true && checkBox_SelPeriodicShutdown.IsChecked.Value == true && comboBox_PeriodicBootHour.SelectedIndex == comboBox_PeriodicShutdownHour.SelectedIndex && comboBox_PeriodicBootMin.SelectedIndex == comboBox_PeriodicShutdownMin.SelectedIndex)
			{
				if ((checkBox_PeriodicBootMon.IsChecked.Value == true && checkBox_PeriodicShutdownMon.IsChecked.Value == true) || (checkBox_PeriodicBootTue.IsChecked.Value == true && checkBox_PeriodicShutdownTue.IsChecked.Value == true) || (checkBox_PeriodicBootWed.IsChecked.Value == true && checkBox_PeriodicShutdownWed.IsChecked.Value == true) || (checkBox_PeriodicBootThu.IsChecked.Value == true && checkBox_PeriodicShutdownThu.IsChecked.Value == true) || (checkBox_PeriodicBootFri.IsChecked.Value == true && checkBox_PeriodicShutdownFri.IsChecked.Value == true) || (checkBox_PeriodicBootSat.IsChecked.Value == true && checkBox_PeriodicShutdownSat.IsChecked.Value == true) || (checkBox_PeriodicBootSun.IsChecked.Value == true && checkBox_PeriodicShutdownSun.IsChecked.Value == true))
				{
					checkBox_PeriodicBootShutdown.IsChecked = false;

					WindowMessageDialog dialog2 = new WindowMessageDialog("You can not set same time and same day of week for boot and shutdown alarm.", false);
					dialog2.ShowDialog();
					return;
				}
			}


			// Disabling: the controls are reset and the timers stopped only if the native cancel
			// returns 0. On failure the controls are left as they are and only the failure message
			// is shown.
			if (checkBox_PeriodicBootShutdown.IsChecked.Value == false)
			{
				ret = lpDLLRTC_CancelAlarm(phyno, busType);
				if (ret == 0)
				{
					msg = "Periodic Alarm is disabled.";
					SetPeriodicBootShutdownDefaultSetting();
					StopPeriodicShutdownTimer();
					SetCancelAlarmButtonStatus();
				}
				else
				{
					msg = "Disabled Periodic Alarm failed.";
				}

				WindowMessageDialog dialog2 = new WindowMessageDialog(msg, false);
				dialog2.ShowDialog();
				return;
			}

			SetCancelAlarmButtonStatus();

			// The periodic and specific alarms share the one native alarm, so turning this one on
			// first cancels the specific alarm once the user confirms. Declining unchecks the
			// periodic box again.
			if (checkBox_SpecifcBootShutdown.IsChecked.Value == true)
			{
				WindowMessageDialog dialog_2 = new WindowMessageDialog("You can only enable Periodic or Specific Alarm, one enable and the ohter will be disable. Do you want to continue?", true);
				if (dialog_2.ShowDialog().Value == false)
				{
					checkBox_PeriodicBootShutdown.IsChecked = false;
					return;
				}
				checkBox_SpecifcBootShutdown.IsChecked = false;
				StopSpecifcShutdownTimer();

				ret = lpDLLRTC_CancelAlarm(phyno, busType);
				if (ret == 0)
				{
					msg = "Specific Alarm is disabled.";
				}
				else
				{
					msg = "Disable Specific Alarm failed.";
				}

				WindowMessageDialog dialog2 = new WindowMessageDialog(msg, false);
				dialog2.ShowDialog();
				// ret is reset so that a failed cancel of the specific alarm does not count as a
				// failure of the periodic enable that follows.
				ret = 0;
			}



			// The shutdown counts are only computed here; the timers start later, after the native
			// boot call succeeds. If any step returns early, no timer is left running.
			if (checkBox_SelPeriodicShutdown.IsChecked.Value == true)
			{
				periodic_shutdown_min = int.Parse(comboBox_PeriodicShutdownMin.SelectedValue.ToString());
				periodic_shutdown_hour = int.Parse(comboBox_PeriodicShutdownHour.SelectedValue.ToString());

				DateTime now = Convert.ToDateTime(System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));


				sunChecked = checkBox_PeriodicShutdownSun.IsChecked.Value;
				monChecked = checkBox_PeriodicShutdownMon.IsChecked.Value;
				tueChecked = checkBox_PeriodicShutdownTue.IsChecked.Value;
				wedChecked = checkBox_PeriodicShutdownWed.IsChecked.Value;
				thuChecked = checkBox_PeriodicShutdownThu.IsChecked.Value;
				friChecked = checkBox_PeriodicShutdownFri.IsChecked.Value;
				satChecked = checkBox_PeriodicShutdownSat.IsChecked.Value;

				// At least one shutdown weekday must be checked; otherwise the enable is undone.
				if (sunChecked == false && monChecked == false && tueChecked == false && wedChecked == false && thuChecked == false && friChecked == false && satChecked == false)
				{
					checkBox_PeriodicBootShutdown.IsChecked = false;

					WindowMessageDialog dialog2 = new WindowMessageDialog("You need to enable at least one day of week of shutdown alarm.", false);
					dialog2.ShowDialog();
					return;
				}

				// The same weekday maths as PeriodicBootShutdownContinue: this week's day d at the
				// chosen time, moved 7 days ahead if it has already passed.
				if (sunChecked)
				{
					DateTime target = Convert.ToDateTime(string.Format("{0:yyyy/MM/dd} {1:00}:{2:00}:{3:00}", System.DateTime.Now, periodic_shutdown_hour, periodic_shutdown_min, 0));
					target = target.AddDays(0 - (int)now.DayOfWeek);

					periodic_shutdown_timercount_sun = target.Subtract(now).TotalSeconds;

					if (periodic_shutdown_timercount_sun < 0)
					{
						target = target.AddDays(7);
						periodic_shutdown_timercount_sun = target.Subtract(now).TotalSeconds;
					}
				}

				if (monChecked)
				{
					DateTime target = Convert.ToDateTime(string.Format("{0:yyyy/MM/dd} {1:00}:{2:00}:{3:00}", System.DateTime.Now, periodic_shutdown_hour, periodic_shutdown_min, 0));
					target = target.AddDays(1 - (int)now.DayOfWeek);

					periodic_shutdown_timercount_mon = target.Subtract(now).TotalSeconds;

					if (periodic_shutdown_timercount_mon < 0)
					{
						target = target.AddDays(7);
						periodic_shutdown_timercount_mon = target.Subtract(now).TotalSeconds;
					}
				}

				if (tueChecked)
				{
					DateTime target = Convert.ToDateTime(string.Format("{0:yyyy/MM/dd} {1:00}:{2:00}:{3:00}", System.DateTime.Now, periodic_shutdown_hour, periodic_shutdown_min, 0));
					target = target.AddDays(2 - (int)now.DayOfWeek);

					periodic_shutdown_timercount_tue = target.Subtract(now).TotalSeconds;

					if (periodic_shutdown_timercount_tue < 0)
					{
						target = target.AddDays(7);
						periodic_shutdown_timercount_tue = target.Subtract(now).TotalSeconds;
					}
				}

				if (wedChecked)
				{
					DateTime target = Convert.ToDateTime(string.Format("{0:yyyy/MM/dd} {1:00}:{2:00}:{3:00}", System.DateTime.Now, periodic_shutdown_hour, periodic_shutdown_min, 0));
					target = target.AddDays(3 - (int)now.DayOfWeek);

					periodic_shutdown_timercount_wed = target.Subtract(now).TotalSeconds;

					if (periodic_shutdown_timercount_wed < 0)
					{
						target = target.AddDays(7);
						periodic_shutdown_timercount_wed = target.Subtract(now).TotalSeconds;
					}
				}

				if (thuChecked)
				{
					DateTime target = Convert.ToDateTime(string.Format("{0:yyyy/MM/dd} {1:00}:{2:00}:{3:00}", System.DateTime.Now, periodic_shutdown_hour, periodic_shutdown_min, 0));
					target = target.AddDays(4 - (int)now.DayOfWeek);

					periodic_shutdown_timercount_thu = target.Subtract(now).TotalSeconds;

					if (periodic_shutdown_timercount_thu < 0)
					{
						target = target.AddDays(7);
						periodic_shutdown_timercount_thu = target.Subtract(now).TotalSeconds;
					}
				}

				if (friChecked)
				{
					DateTime target = Convert.ToDateTime(string.Format("{0:yyyy/MM/dd} {1:00}:{2:00}:{3:00}", System.DateTime.Now, periodic_shutdown_hour, periodic_shutdown_min, 0));
					target = target.AddDays(5 - (int)now.DayOfWeek);

					periodic_shutdown_timercount_fri = target.Subtract(now).TotalSeconds;

					if (periodic_shutdown_timercount_fri < 0)
					{
						target = target.AddDays(7);
						periodic_shutdown_timercount_fri = target.Subtract(now).TotalSeconds;
					}
				}

				if (satChecked)
				{
					DateTime target = Convert.ToDateTime(string.Format("{0:yyyy/MM/dd} {1:00}:{2:00}:{3:00}", System.DateTime.Now, periodic_shutdown_hour, periodic_shutdown_min, 0));
					target = target.AddDays(6 - (int)now.DayOfWeek);

					periodic_shutdown_timercount_sat = target.Subtract(now).TotalSeconds;

					if (periodic_shutdown_timercount_sat < 0)
					{
						target = target.AddDays(7);
						periodic_shutdown_timercount_sat = target.Subtract(now).TotalSeconds;
					}
				}
			}


			// Boot part: reads the boot time and weekdays, then sets the native alarm. When no
			// boot is selected, ret is still 0 here, so the shutdown-only setup counts as success.
			if (checkBox_SelPeriodicBoot.IsChecked.Value == true)
			{
				periodic_boot_min = int.Parse(comboBox_PeriodicBootMin.SelectedValue.ToString());
				periodic_boot_hour = int.Parse(comboBox_PeriodicBootHour.SelectedValue.ToString());

				sunBootChecked = checkBox_PeriodicBootSun.IsChecked.Value;
				monBootChecked = checkBox_PeriodicBootMon.IsChecked.Value;
				tueBootChecked = checkBox_PeriodicBootTue.IsChecked.Value;
				wedBootChecked = checkBox_PeriodicBootWed.IsChecked.Value;
				thuBootChecked = checkBox_PeriodicBootThu.IsChecked.Value;
				friBootChecked = checkBox_PeriodicBootFri.IsChecked.Value;
				satBootChecked = checkBox_PeriodicBootSat.IsChecked.Value;

				if (sunBootChecked == false && monBootChecked == false && tueBootChecked == false && wedBootChecked == false && thuBootChecked == false && friBootChecked == false && satBootChecked == false)
				{
					checkBox_PeriodicBootShutdown.IsChecked = false;

					WindowMessageDialog dialog2 = new WindowMessageDialog("You need to enable at least one day of week of boot alarm.", false);
					dialog2.ShowDialog();
					return;
				}


				// Weekday bitmask with Sunday as bit 0 through Saturday as bit 6. Example: Monday
				// and Friday give 2 + 32 = 34.
				int alarm_week = ((sunBootChecked ? 1 : 0) +
							  (monBootChecked ? 2 : 0) +
							  (tueBootChecked ? 4 : 0) +
							  (wedBootChecked ? 8 : 0) +
							  (thuBootChecked ? 16 : 0) +
							  (friBootChecked ? 32 : 0) +
							  (satBootChecked ? 64 : 0));
				int alarm_day = 0;
				int cycle_alarm = 1;
				int alarm_setting = 0;
				ret = lpDLLRTC_SetAlarm(phyno, busType, alarm_day, alarm_week, periodic_boot_hour, periodic_boot_min, alarm_day, cycle_alarm, alarm_setting);
			}



			// On success, starts a timer only for the checked weekdays and saves. On failure,
			// stops every weekday timer. The master checkbox stays checked in both cases.
			if (ret == 0)
			{
				msg = "Periodic Alarm is enabled.";

				if (checkBox_SelPeriodicShutdown.IsChecked.Value == true)
				{
					if (sunChecked == true) StartPeriodicShutdownTimerSun();
					if (monChecked == true) StartPeriodicShutdownTimerMon();
					if (tueChecked == true) StartPeriodicShutdownTimerTue();
					if (wedChecked == true) StartPeriodicShutdownTimerWed();
					if (thuChecked == true) StartPeriodicShutdownTimerThu();
					if (friChecked == true) StartPeriodicShutdownTimerFri();
					if (satChecked == true) StartPeriodicShutdownTimerSat();
				}

				SavePeriodicBootShutdownSetting();
			}
			else
			{
				StopPeriodicShutdownTimer();
				msg = "Enable Periodic Alarm failed.";
			}


			WindowMessageDialog dialog = new WindowMessageDialog(msg, false);
			dialog.ShowDialog();
		}


		/// <summary>
		/// Clears the specific master switch and both selectors, and selects 00:00 on day 1.
		/// </summary>
		private void SetSpecifcBootShutdownDefaultSetting()
		{
			checkBox_SpecifcBootShutdown.IsChecked = false;

			checkBox_SelSpecifcShutdown.IsChecked = false;
			
			checkBox_SelSpecifcBoot.IsChecked = false;
			
			comboBox_SpecifcBootShutdownMin.SelectedIndex = 0;
			comboBox_SpecifcBootShutdownHour.SelectedIndex = 0;
			comboBox_SpecifcBootShutdownDay.SelectedIndex = 0;
		}

		/// <summary>
		/// Loads the specific controls. Only the shutdown flag is saved, so when the alarm is
		/// enabled the boot selector is set to the opposite of it: exactly one of boot and shutdown
		/// is checked. When the alarm is off, both are cleared.
		/// </summary>
		public void SetSpecifcBootShutdownSetting()
		{
			checkBox_SpecifcBootShutdown.IsChecked = Properties.Settings.Default.isSpecifcBootShutdownEnable;

			checkBox_SelSpecifcShutdown.IsChecked = Properties.Settings.Default.isSpecifcShutdownEnable;
			if(checkBox_SpecifcBootShutdown.IsChecked.Value == true)
			{
				if(checkBox_SelSpecifcShutdown.IsChecked.Value == true)
				{
					checkBox_SelSpecifcBoot.IsChecked = false;
				}
				else
				{
					checkBox_SelSpecifcBoot.IsChecked = true;
				}
			}
			else
			{
				checkBox_SelSpecifcShutdown.IsChecked = false;
				
				checkBox_SelSpecifcBoot.IsChecked = false;
			}
			

			comboBox_SpecifcBootShutdownMin.SelectedIndex = Properties.Settings.Default.SpecifcShutdownMin;
			comboBox_SpecifcBootShutdownHour.SelectedIndex = Properties.Settings.Default.SpecifcShutdownHour;
			// The day is saved as 1–31, so it is shifted to a 0-based index. A saved value of 0 or
			// below selects day 1.
			comboBox_SpecifcBootShutdownDay.SelectedIndex = (Properties.Settings.Default.SpecifcShutdownDay > 0 ? Properties.Settings.Default.SpecifcShutdownDay - 1 : 0);
		}

		/// <summary>
		/// Saves the item values; day is 1–31 and hour and minute equal their indexes. There is no
		/// boot flag to save, because the loader infers it from the shutdown flag.
		/// </summary>
		public void SaveSpecifcBootShutdownSetting()
		{
			Properties.Settings.Default.isSpecifcBootShutdownEnable = checkBox_SpecifcBootShutdown.IsChecked.Value;
			Properties.Settings.Default.isSpecifcShutdownEnable = checkBox_SelSpecifcShutdown.IsChecked.Value;
			Properties.Settings.Default.SpecifcShutdownMin = int.Parse(comboBox_SpecifcBootShutdownMin.SelectedValue.ToString());
			Properties.Settings.Default.SpecifcShutdownHour = int.Parse(comboBox_SpecifcBootShutdownHour.SelectedValue.ToString());
			Properties.Settings.Default.SpecifcShutdownDay = int.Parse(comboBox_SpecifcBootShutdownDay.SelectedValue.ToString());

			Properties.Settings.Default.Save();
		}

		/// <summary>
		/// The first month from the given one that has specific_day; a shorter month is passed over.
		/// </summary>
		private DateTime SpecifcShutdownMonth(DateTime month)
		{
			// Example: specific_day 31 with an April date moves to May, because April has 30 days.
			// Days 1–28 never loop, and the loop always ends within a few months because every
			// year has months with 31 days.
			while (specific_day > DateTime.DaysInMonth(month.Year, month.Month))
			{
				month = month.AddMonths(1);
			}
			return month;
		}

		/// <summary>
		/// Recomputes the specific shutdown count from the controls and starts its timer, without
		/// calling the native library. It starts the timer even if the shutdown selector is off.
		/// </summary>
		public void SpecifcBootShutdownContinue()
		{
			specific_min = int.Parse(comboBox_SpecifcBootShutdownMin.SelectedValue.ToString());
			specific_hour = int.Parse(comboBox_SpecifcBootShutdownHour.SelectedValue.ToString());
			specific_day = int.Parse(comboBox_SpecifcBootShutdownDay.SelectedValue.ToString());

			DateTime now = Convert.ToDateTime(System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));


			// Only the year and month of the date from SpecifcShutdownMonth are used; the day
			// comes from specific_day. Example: now April 10, day 31 → May 31 at the chosen time.
			DateTime target = Convert.ToDateTime(string.Format("{0:yyyy/MM}/{1:00} {2:00}:{3:00}:{4:00}", SpecifcShutdownMonth(System.DateTime.Now), specific_day, specific_hour, specific_min, 0));
			specific_shutdown_timercount = target.Subtract(now).TotalSeconds;

			// If this month's date has passed, the same lookup starts from next month. Example:
			// now January 31 15:00, day 31 at 09:00 → January is past; January plus one month is
			// February, which has too few days, so the result is March 31 09:00.
			if (specific_shutdown_timercount < 0)
			{
				target = Convert.ToDateTime(string.Format("{0:yyyy/MM}/{1:00} {2:00}:{3:00}:{4:00}", SpecifcShutdownMonth(System.DateTime.Now.AddMonths(1)), specific_day, specific_hour, specific_min, 0));
				specific_shutdown_timercount = target.Subtract(now).TotalSeconds;
			}

			StartSpecifcShutdownTimer();
		}


		/// <summary>
		/// Enables or disables the specific alarm after WPF has toggled the master box. Boot and
		/// shutdown are exclusive here, so the result is either a local shutdown timer or a native
		/// boot alarm. The selector check comes first and applies whether the box is being checked
		/// or unchecked.
		/// </summary>
		private void checkBox_SpecifcBootShutdown_Click(object sender, RoutedEventArgs e)
		{
			int ret = 0;
			string msg = "";
			int phyno = DriveInfoLog.Phyno[DriveInfoLog.CurrDev];
			int busType = DriveInfoLog.busType[DriveInfoLog.CurrDev];


			if (checkBox_SelSpecifcShutdown.IsChecked.Value == false && checkBox_SelSpecifcBoot.IsChecked.Value == false)
			{
				checkBox_SpecifcBootShutdown.IsChecked = false;

				WindowMessageDialog dialog2 = new WindowMessageDialog("You need to enable one of the boot or shutdown alarm.", false);
				dialog2.ShowDialog();
				return;
			}

			// Disabling: as with the periodic alarm, the controls are reset only when the native
			// cancel returns 0.
			if (checkBox_SpecifcBootShutdown.IsChecked.Value == false)
			{
				ret = lpDLLRTC_CancelAlarm(phyno, busType);
				if (ret == 0)
				{
					msg = "Specific Alarm is disabled.";
					SetSpecifcBootShutdownDefaultSetting();
					StopSpecifcShutdownTimer();
					SetCancelAlarmButtonStatus();
				}
				else
				{
					msg = "Disable Specific Alarm failed.";
				}

				WindowMessageDialog dialog2 = new WindowMessageDialog(msg, false);
				dialog2.ShowDialog();
				return;
			}

			SetCancelAlarmButtonStatus();

			// Turns off the periodic alarm first, with the user's confirmation, because both
			// alarms share the one native alarm.
			if (checkBox_PeriodicBootShutdown.IsChecked.Value == true)
			{
				WindowMessageDialog dialog_2 = new WindowMessageDialog("You can only enable Periodic or Specific Alarm, one enable and the ohter will be disable. Do you want to continue?", true);
				if (dialog_2.ShowDialog().Value == false)
				{
					checkBox_SpecifcBootShutdown.IsChecked = false;
					return;
				}
				checkBox_PeriodicBootShutdown.IsChecked = false;
				StopPeriodicShutdownTimer();

				ret = lpDLLRTC_CancelAlarm(phyno, busType);
				if (ret == 0)
				{
					msg = "Periodic Alarm is disabled.";
				}
				else
				{
					msg = "Disable Periodic Alarm failed.";
				}

				WindowMessageDialog dialog2 = new WindowMessageDialog(msg, false);
				dialog2.ShowDialog();
				// Resets ret so that a failed periodic cancel does not mark this enable as failed.
				ret = 0;
			}



			// Shutdown mode: only the count is computed here. The timer starts below, once ret
			// shows success.
			if (checkBox_SelSpecifcShutdown.IsChecked.Value == true)
			{
				specific_min = int.Parse(comboBox_SpecifcBootShutdownMin.SelectedValue.ToString());
				specific_hour = int.Parse(comboBox_SpecifcBootShutdownHour.SelectedValue.ToString());
				specific_day = int.Parse(comboBox_SpecifcBootShutdownDay.SelectedValue.ToString());


				DateTime now = Convert.ToDateTime(System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));

				DateTime target = Convert.ToDateTime(string.Format("{0:yyyy/MM}/{1:00} {2:00}:{3:00}:{4:00}", SpecifcShutdownMonth(System.DateTime.Now), specific_day, specific_hour, specific_min, 0));
				specific_shutdown_timercount = target.Subtract(now).TotalSeconds;

				if (specific_shutdown_timercount < 0)
				{
					target = Convert.ToDateTime(string.Format("{0:yyyy/MM}/{1:00} {2:00}:{3:00}:{4:00}", SpecifcShutdownMonth(System.DateTime.Now.AddMonths(1)), specific_day, specific_hour, specific_min, 0));
					specific_shutdown_timercount = target.Subtract(now).TotalSeconds;
				}
			}

			// Boot mode: passes the day of month with weekday mask 0, leaving scheduling to the
			// native alarm. No local timer is used.
			if (checkBox_SelSpecifcBoot.IsChecked.Value == true)
			{
				specific_min = int.Parse(comboBox_SpecifcBootShutdownMin.SelectedValue.ToString());
				specific_hour = int.Parse(comboBox_SpecifcBootShutdownHour.SelectedValue.ToString());
				specific_day = int.Parse(comboBox_SpecifcBootShutdownDay.SelectedValue.ToString());

				int wada_bit = 1;
				int cycle_alarm = 1;
				int alarm_setting = 0;
				ret = lpDLLRTC_SetAlarm(phyno, busType, specific_day, 0, specific_hour, specific_min, wada_bit, cycle_alarm, alarm_setting);
			}


			// Success starts the shutdown timer if shutdown mode is selected, then saves. Failure
			// stops the timer and leaves the master box checked.
			if (ret == 0)
			{
				msg = "Specific Alarm is enabled.";

				if (checkBox_SelSpecifcShutdown.IsChecked.Value == true)
				{
					StartSpecifcShutdownTimer();
				}

				SaveSpecifcBootShutdownSetting();
			}
			else
			{
				msg = "Enable Specific Alarm failed.";
				StopSpecifcShutdownTimer();
			}


			WindowMessageDialog dialog = new WindowMessageDialog(msg, false);
			dialog.ShowDialog();
		}


		/// <summary>
		/// After confirmation, one native cancel clears the drive's alarm. If it returns 0, all
		/// three local schedules are reset and stopped, and each stop also saves. On failure
		/// nothing local changes.
		/// </summary>
		private void Btn_RTC_Cancel_Click(object sender, RoutedEventArgs e)
		{
			WindowMessageDialog dialog1 = new WindowMessageDialog("Do you want to disable all S.P.M. alarm?", true);
			if (dialog1.ShowDialog().Value == false)
			{
				return;
			}

			int phyno = DriveInfoLog.Phyno[DriveInfoLog.CurrDev];
			int busType = DriveInfoLog.busType[DriveInfoLog.CurrDev];
			int ret = lpDLLRTC_CancelAlarm(phyno, busType);
			string msg = "";

			if (ret == 0)
			{
				msg = "All S.P.M. alarm are disabled.";

				SetCountdownShutdownDefaultSetting();
				StopCountdownShutdownTimer();

				SetPeriodicBootShutdownDefaultSetting();
				StopPeriodicShutdownTimer();

				SetSpecifcBootShutdownDefaultSetting();
				StopSpecifcShutdownTimer();

				SetCancelAlarmButtonStatus();
			}
			else
			{
				msg = "Disabled all S.P.M. alarm failed.";
			}

			WindowMessageDialog dialog = new WindowMessageDialog(msg, false);
			dialog.ShowDialog();
		}


		/// <summary>
		/// The two selectors act like radio buttons: clicking one checks it and unchecks the other,
		/// even if it was already checked, so one of them is always selected.
		/// </summary>
		private void checkBox_SelSpecifcBoot_Click(object sender, RoutedEventArgs e)
		{
			checkBox_SelSpecifcBoot.IsChecked = true;
			checkBox_SelSpecifcShutdown.IsChecked = false;
		}

		private void checkBox_SelSpecifcShutdown_Click(object sender, RoutedEventArgs e)
		{
			checkBox_SelSpecifcBoot.IsChecked = false;
			checkBox_SelSpecifcShutdown.IsChecked = true;
		}

		/// <summary>
		/// Keeps the periodic boot controls from opening while the periodic alarm is enabled, the
		/// same way the other preview handlers do.
		/// </summary>
		private void checkBox_PeriodicBoot_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (checkBox_PeriodicBootShutdown.IsChecked.Value == true)
			{
				WindowMessageDialog dialog = new WindowMessageDialog("Please disable Alarm of Periodic before setting.", false);
				dialog.ShowDialog();
				e.Handled = true;
			}
		}
	}
}
