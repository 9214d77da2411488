using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using FontsClock;
using Xunit;

// The clock's tool jobs through MainForm behind the trial check: data folder (J11), hour shift (J16), start-up link (J17), calendar (J18),
// screen saver (J28), control panels (J29), Help/About (J30)
public class ToolsJobsTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own empty folder; "N"
	/// leaves the Guid without dashes.
	/// </summary>
	readonly string folder = Path.Combine(Path.GetTempPath(), "ToolsJobsTests" + Guid.NewGuid().ToString("N"));
	readonly Behind.Settings settings = new Behind.Settings();
	readonly MainForm main;
	readonly ClockConfig cfg;

	public ToolsJobsTests()
	{
		Directory.CreateDirectory(folder);
		main = Behind.Clock();
		cfg = Behind.Get<ClockConfig>(typeof(MainForm), "config");
	}

	public void Dispose()
	{
		main.Dispose();
		settings.Dispose();
		Directory.Delete(folder, true);
	}

	static AlarmInfo Add(DateTime time, string text)
	{
		AlarmInfo info = new AlarmInfo(time, AlarmInfo.PriorTime, text);
		info.UseIt = true;
		// The list is changed under a lock on itself, like other code that locks it.
		lock(AlarmManager.alarms) AlarmManager.alarms.Add(info);
		return info;
	}

	static bool HasAlarm(string text)
	{
		foreach (AlarmInfo info in AlarmManager.Alarms) if (info.Descr == text) return true;
		return false;
	}

	[Fact] // J16: the zone clock's time runs N hours ahead and its alarms live in AlarmInfos+N.dat, apart from the home ones
	public void HourShiftShiftsTimeAndSwapsToTheZonesAlarmFile()
	{
		ClockPreferences preferences = Behind.Get<ClockPreferences>(typeof(MainForm), "preferences");
		string data = Config.UserAppDataPath;
		// The alarm files are written here, so the test can look for AlarmInfos+3.dat in its own
		// folder.
		Config.UserAppDataPath = folder;
		try
		{
			preferences.СдвигЧасовой = 3;
			Assert.InRange((Common.Now - DateTime.Now).TotalHours, 2.99, 3.01);
			Add(AlarmInfo.Today.AddDays(5).AddHours(9), "В поясе");
			// Going back to shift 0 writes the zone's alarms to AlarmInfos+3.dat and reloads the
			// home ones, so the zone alarm must vanish here and return at shift 3.
			preferences.СдвигЧасовой = 0;
			Assert.True(File.Exists(Path.Combine(folder, "AlarmInfos+3.dat")));
			Assert.False(HasAlarm("В поясе"));
			preferences.СдвигЧасовой = 3;
			Assert.True(HasAlarm("В поясе"));
		}
		finally
		{
			// The shift is reset before the data path is restored, so the zone's file is written
			// into the temp folder rather than the user's data folder.
			preferences.СдвигЧасовой = 0;
			Config.UserAppDataPath = data;
		}
	}

	[Fact] // J17: "В группе Startup" copies the clock's link into the Startup folder and deletes it again
	public void StartupItemCopiesTheLinkAndDeletesIt()
	{
		// Mono has no Startup folder: SpecialFolder.Startup is "", so the link goes to the current folder
		Assert.Equal("", Environment.GetFolderPath(Environment.SpecialFolder.Startup));
		string startUp = Directory.CreateDirectory(Path.Combine(folder, "Startup")).FullName;
		string link = Path.Combine(startUp, "Clock Russian.lnk"), current = Environment.CurrentDirectory, program = Config.ApplicationPath;
		File.WriteAllText(Path.Combine(folder, "Clock.lnk"), "ярлык");
		// The link is copied into the current folder on Mono, so the current folder is made the
		// fake Startup folder.
		Environment.CurrentDirectory = startUp;
		// Clock.lnk is looked for in ApplicationPath, so its text "ярлык" is what the copied link
		// must contain.
		Config.ApplicationPath = folder;
		cfg.OnStartUp = false;
		try
		{
			Menu menu = Behind.Get<ContextMenu>(typeof(MainForm), "menuCommonFull");
			Behind.Click(menu, "В группе Startup");
			Assert.True(cfg.OnStartUp);
			Assert.Equal("ярлык", File.ReadAllText(link));
			Behind.Click(menu, "В группе Startup");
			Assert.False(File.Exists(link));
		}
		finally
		{
			Config.ApplicationPath = program;
			Environment.CurrentDirectory = current;
		}
	}

	[Fact] // J18: "ВыделятьДни" bolds the days of future alarms, Esc hides the calendar, Ctrl+Enter shows it, its place is kept
	public void CalendarBoldsAlarmDaysHidesOnEscAndKeepsItsPlace()
	{
		ClockPreferences preferences = Behind.Get<ClockPreferences>(typeof(MainForm), "preferences");
		MonthCalendarForm calendar = MainForm.monthCalendar;
		AlarmInfo alarm = null;
		Point place = cfg.CalenLocation;
		try
		{
			preferences.ВыделятьДни = YesNo.Да;
			Assert.True(calendar.Visible);
			Point moved = Screen.PrimaryScreen.WorkingArea.Location + new Size(120, 90); // away from the edges it would snap to
			calendar.Location = moved;
			Behind.Key(calendar, Keys.Escape);
			Assert.False(calendar.Visible);
			Assert.False(calendar.IsDisposed);
			// The calendar's place reaches cfg only when the preferences are gathered.
			Behind.Call(main, "GetPreferences");
			Assert.Equal(moved, cfg.CalenLocation);
			alarm = Add(AlarmInfo.Today.AddDays(5).AddHours(9), "В календаре");
			Behind.Key(main, Keys.Control | Keys.Enter);
			Assert.True(calendar.Visible);
			// Only dates are compared, since the bolded days may carry a time of day.
			Assert.Contains(alarm.DTime.Date, Array.ConvertAll(calendar.MonthCalendar.BoldedDates, day => day.Date));
		}
		finally
		{
			// If an earlier assert failed, alarm is still null and Remove finds nothing.
			lock(AlarmManager.alarms) AlarmManager.alarms.Remove(alarm);
			preferences.ВыделятьДни = YesNo.Нет;
			calendar.Hide();
			cfg.CalenLocation = place;
		}
	}

	[Fact] // J11: Shift+F2 hands the data folder to the shell, before the trial check that opening Preferences passes through
	public void ShiftF2OpensTheDataFolderInsteadOfPreferences()
	{
		// Shift is also held as a modifier, so code that reads the modifier state sees it and not
		// just the key data.
		Behind.Hold(Keys.Shift);
		try
		{
			Behind.Key(main, Keys.Shift | Keys.F2);	// Mono 6.8 has no shell opener for folders (mono/mono#19836): nothing opens
		}
		finally { Behind.Hold(Keys.None); }
		Assert.False(Program.IsClosing);
		Assert.False(Behind.Get<Form>(typeof(MainForm), "formPreferences").Visible);
		Assert.True(main.Visible);
	}

	[DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
	[DllImport("libX11.so.6")] static extern IntPtr XDefaultRootWindow(IntPtr display);
	[DllImport("libX11.so.6")] static extern int XResetScreenSaver(IntPtr display);
	[DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);
	[DllImport("libXss.so.1")] static extern IntPtr XScreenSaverAllocInfo();
	[DllImport("libXss.so.1")] static extern int XScreenSaverQueryInfo(IntPtr display, IntPtr drawable, IntPtr info);

	[Fact] // J28: Ctrl+F1 and Ctrl+Shift+J turn the X screen saver on
	public void CtrlF1AndCtrlShiftJStartTheScreenSaver()
	{
		IntPtr display = XOpenDisplay(IntPtr.Zero), info = XScreenSaverAllocInfo();
		Func<int> state = delegate
		{
			Thread.Sleep(100); // the clock's own X connection
			XScreenSaverQueryInfo(display, XDefaultRootWindow(display), info);
			// XScreenSaverInfo begins with a pointer-sized window id, so state is the int right
			// after it.
			return Marshal.ReadInt32(info, IntPtr.Size); // XScreenSaverInfo.state: 0 off, 1 on
		};
		try
		{
			foreach (Keys keys in new[] { Keys.Control | Keys.F1, Keys.Control | Keys.Shift | Keys.J })
			{
				// Each key starts from a reset saver, so a "1" can come only from that key.
				XResetScreenSaver(display);
				Assert.Equal(0, state());
				Behind.Key(main, keys);
				Assert.Equal(1, state());
			}
		}
		finally
		{
			XResetScreenSaver(display);
			Marshal.FreeHGlobal(info); // XFree is free()
			XCloseDisplay(display);
		}
	}

	[Fact] // J29: "Изменить язык" and "Изменить время" open the control panels by control.exe
	public void ControlPanelItemsStartControlExe()
	{
		string log = Path.Combine(folder, "stubs.log"), path = Environment.GetEnvironmentVariable("PATH");
		// Windows finds control.exe in System32; Mono on the PATH
		Environment.SetEnvironmentVariable("PATH", AppDomain.CurrentDomain.BaseDirectory + Path.PathSeparator + path);
		Environment.SetEnvironmentVariable("STUBS_LOG", log);
		try
		{
			Menu menu = Behind.Get<ContextMenu>(typeof(MainForm), "menuSettings");
			string[] items = { "Изменить язык", "Изменить время" };
			for (int item = 0; item < items.Length; item++)
			{
				Behind.Click(menu, items[item]);
				// each control.exe writes on its own: the next starts once the line of the one before is there
				for (int wait = 0; wait < 50 && (!File.Exists(log) || File.ReadAllLines(log).Length <= item); wait++) Thread.Sleep(100);
			}
			// The lines must come in menu order, which the waits above ensure.
			Assert.Equal(new[] { "control.exe international", "control.exe date/time" }, File.ReadAllLines(log));
		}
		finally
		{
			Environment.SetEnvironmentVariable("PATH", path);
			Environment.SetEnvironmentVariable("STUBS_LOG", null);
		}
	}

	[Fact] // J30: F1 shows Help/About with the help text, and its sky twinkles with stars
	public void F1ShowsAboutWithHelpTextAndStars()
	{
		Behind.Key(main, Keys.F1);
		HelpAbout about = Behind.Get<HelpAbout>(typeof(MainForm), "helpAbout");
		try
		{
			Assert.True(about.Visible);
			TextBox text = (TextBox)about.Controls[0];
			RibbonInSky sky = (RibbonInSky)about.Controls[1].Controls[0].Controls[0].Controls[0]; // AboutGroup, GroupBox, Panel
			Assert.Contains("настольные часы", text.Text);
			Thread.Sleep(1500); // stars wait 0.2-5 s before they light up
			int lit = 0;
			using (Bitmap bitmap = new Bitmap(sky.Width, sky.Height))
			{
				sky.DrawToBitmap(bitmap, new Rectangle(Point.Empty, sky.Size));
				foreach (object star in Behind.Get<Array>(Behind.Get<object>(sky, "theSky"), "stars"))
				{
					Point place = Behind.Get<Point>(star, "place");
					// Colours are compared as ARGB, because Color equality also compares names.
					if (bitmap.GetPixel(place.X, place.Y).ToArgb() != Color.Black.ToArgb()) lit++;
				}
			}
			Assert.True(lit > 0);
		}
		finally { about.Hide(); }
	}
}
