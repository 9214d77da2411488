using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The clock's face and tray icon through MainForm behind the trial check (issue 10; jobs J5-J9); the settings the tests change are put back
public class FaceJobsTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own Settings, and Dispose
	/// puts back what that test changed.
	/// </summary>
	readonly Behind.Settings settings = new Behind.Settings();
	public void Dispose() { settings.Dispose(); }

	/// <summary>
	/// 786 is 0x0312. WndProc tells the hot key apart from other messages by this number.
	/// </summary>
	const int WM_HOTKEY = 786;
	static ClockConfig Cfg { get { return Behind.Get<ClockConfig>(typeof(MainForm), "config"); } }
	static T Static<T>(string name) { return Behind.Get<T>(typeof(MainForm), name); }

	// pixels of that colour in the area
	static int Count(Bitmap bitmap, Color color, Rectangle area)
	{
		int count = 0;
		for (int x = area.Left; x < area.Right; x++)
			for (int y = area.Top; y < area.Bottom; y++)
				if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb()) count++;
		return count;
	}
	static int Face(Color color)
	{
		Clock clock = Static<Clock>("clock");
		using (Bitmap bitmap = new Bitmap(clock.Width, clock.Height))
		{
			using (Graphics g = Graphics.FromImage(bitmap))
				Behind.Call(clock, "OnPaint", new PaintEventArgs(g, clock.ClientRectangle));
			// Gives the share of the face in that colour as a whole percentage, rounded down. For
			// example, 6000 red pixels on a 100 x 100 face give 60. The tests only ask for > 50 or
			// == 0.
			return Count(bitmap, color, clock.ClientRectangle) * 100 / (clock.Width * clock.Height);
		}
	}
	// WM_HOTKEY as the message loop hands it to the window, then the idle time that does the work
	static void HotKey(MainForm main)
	{
		Behind.Call(main, "WndProc", Message.Create(main.Handle, WM_HOTKEY, IntPtr.Zero, IntPtr.Zero));
		Behind.Call(main, "Application_Idle", main, EventArgs.Empty);
	}
	// the X server has the windows restacked once the requests of both connections have gone through
	static IntPtr Top(Point point, IntPtr expected)
	{
		IntPtr found = IntPtr.Zero;
		// Polls up to 50 times, 20 ms apart, about one second in all, and pumps messages between
		// tries. On timeout it returns the last window found, so the caller's Assert.Equal shows
		// which window is on top instead.
		for (int i = 0; i < 50 && (found = (IntPtr)Window("WindowFromPoint", point)) != expected; i++) { Thread.Sleep(20); Application.DoEvents(); }
		return found;
	}
	static object Window(string name, params object[] args) { return Behind.Call(typeof(MainForm), name, args); }

	[Fact] // J5: "Поверх окон" and Ctrl+A toggle on top; the Watch hot key sends the uncovered clock back and gives focus back
	public void OnTopTogglesAndHotKeySendsClockBackToPreviousWindow()
	{
		Cfg.StartCount = 9;
		using (MainForm main = Behind.Clock())
		using (Form other = new Form())
		{
			try
			{
				Menu menu = Static<ContextMenu>("menuCommonFull");
				bool top = main.TopMost;
				Behind.Click(menu, "Поверх окон");
				Assert.NotEqual(top, main.TopMost);
				// The about box is owned by the clock only while the clock is not on top.
				Assert.Equal(main.TopMost ? null : main, Static<Form>("helpAbout").Owner);
				// OnPopup sets the check marks, so Checked is read only after it.
				Behind.Call(menu, "OnPopup", EventArgs.Empty);
				Assert.Equal(main.TopMost, Behind.Find(menu, "Поверх окон").Checked);
				Behind.Key(main, Keys.Control | Keys.A);
				Assert.Equal(top, main.TopMost);
				// The second toggle is undone only if the clock started on top. The rest of the
				// test needs TopMost off so that the other form can cover it.
				if (top) Behind.Key(main, Keys.Control | Keys.A);

				// the user works in another window covering the clock
				other.StartPosition = FormStartPosition.Manual;
				other.Bounds = main.Bounds;
				other.Show();
				Application.DoEvents();
				Window("SetForegroundWindow", other.Handle);
				// The hot key must give focus back to the window the system reports. That handle
				// is kept, not other.Handle.
				IntPtr previous = (IntPtr)Window("GetForegroundWindow");
				Point centre = main.Location + new Size(main.Width / 2, main.Height / 2);
				// Precondition for the first hot key: the other form covers the clock's centre.
				Assert.Equal(other.Handle, Top(centre, other.Handle));
				HotKey(main);
				// A hot key on a covered clock records the foreground window in prevWnd.
				Assert.Equal(previous, Static<IntPtr>("prevWnd"));
				// Activate brings the clock forward through the window manager, which Xvfb has not
				main.BringToFront();
				Application.DoEvents();
				Assert.Equal(Static<Clock>("clock").Handle, Top(centre, Static<Clock>("clock").Handle));
				// A hot key on an uncovered clock sends it back: not on top, the other form over
				// it again, and focus returned to the recorded window.
				HotKey(main);
				Assert.False(main.TopMost);
				Assert.Equal(other.Handle, Top(centre, other.Handle));
				Assert.Equal(previous, Window("GetForegroundWindow"));
			}
			finally { main.Close(); }
		}
	}

	[Fact] // J6: "Показывать часы" hides the clock to the tray and a left click there brings it back; the icon follows Ctrl+T and "Панельная иконка"
	public void HiddenClockLeavesTrayIconAndIconFollowsItsSettings()
	{
		ClockConfig cfg = Cfg;
		cfg.StartCount = 9;
		using (MainForm main = Behind.Clock())
		{
			try
			{
				NotifyIcon icon = Static<ClockNotifyIcon>("notifyIcon").NotifyIcon;
				Behind.Click(Static<ContextMenu>("menuCommonMini"), "Показывать часы");
				Assert.False(main.Visible);
				Assert.True(icon.Visible);
				MouseEventArgs left = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
				Behind.Call(icon, "OnMouseDown", left);
				Behind.Call(icon, "OnMouseUp", left);
				Assert.True(main.Visible);
				Behind.Click(Static<ContextMenu>("menuCommonMini"), "Показывать часы");
				Assert.True(main.Visible && cfg.ShowClock);

				if (!main.TopMost) Behind.Key(main, Keys.Control | Keys.A);
				cfg.SysTrayIcon = true;
				for (int i = 0; i < 2; i++)
				{
					Behind.Key(main, Keys.Control | Keys.T);
					Assert.Equal(cfg.IconAlways, icon.Visible);
				}
				Behind.Click(Static<ContextMenu>("menuCommonFull"), "Панельная иконка");
				Assert.False(cfg.SysTrayIcon || icon.Visible);
			}
			finally { main.Close(); }
		}
	}

	[Fact] // J7: Ctrl+Shift+U/I/E draw the mark line on the tray icon under the hour, under the minutes on odd or even hours
	public void TrayIconMarkLineFollowsKeys()
	{
		ClockConfig cfg = Cfg;
		using (MainForm main = Behind.Clock())
		{
			try
			{
				ClockNotifyIcon icon = Static<ClockNotifyIcon>("notifyIcon");
				cfg.IconAlways = cfg.IconMarkLine = false;
				cfg.HourDigits = cfg.SysTrayIcon = true;
				Behind.Key(main, Keys.Control | Keys.T);
				// the icon shows the minutes instead of the hour in the first 3 seconds of a minute
				while (DateTime.Now.Second < 3 || DateTime.Now.Second > 56) Thread.Sleep(200);
				Func<Rectangle, int> mark = area =>
				{
					using (Bitmap bitmap = icon.NotifyIcon.Icon.ToBitmap())
						return Count(bitmap, cfg.IconLineColor, area);
				};
				Rectangle left = new Rectangle(0, 15, 8, 1), right = new Rectangle(8, 15, 8, 1);
				Assert.Equal(0, mark(right));
				Behind.Key(main, Keys.Control | Keys.Shift | Keys.U);
				Assert.Equal(8, mark(right));
				Assert.Equal(0, mark(left));
				Behind.Key(main, Keys.Control | Keys.Shift | Keys.I);
				bool odd = DateTime.Now.Hour % 2 == 1;
				Assert.Equal(odd ? 8 : 0, mark(left));
				Behind.Key(main, Keys.Control | Keys.Shift | Keys.E);
				Assert.Equal(odd ? 0 : 8, mark(left));
				Behind.Call(icon.NotifyIcon, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
				Assert.Contains(DateTime.Now.ToShortTimeString(), icon.NotifyIcon.Text);
			}
			finally { main.Close(); }
		}
	}

	[Fact] // J8: "Текушая дата" puts the date in the face's tooltip or takes it out; "/" shows date and time
	public void DateMenuItemChangesFaceTooltipAndSlashShowsDateTime()
	{
		ClockConfig cfg = Cfg;
		using (MainForm main = Behind.Clock())
		{
			try
			{
				Clock clock = Static<Clock>("clock");
				Func<string> tip = () => Behind.Get<ToolTip>(clock, "toolTip").GetToolTip(clock);
				string today = DateTime.Now.ToString("D", cfg.Localized ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture);
				for (int i = 0; i < 2; i++)
				{
					Behind.Click(Static<ContextMenu>("menuCommonFull"), "Текушая дата");
					Assert.Equal(cfg.ShowDate, tip().Contains(today));
				}
				Behind.Click(Static<ContextMenu>("menuCommonFull"), "Текушая дата");
				Behind.Key(main, Keys.OemQuestion);
				Assert.Contains(today, tip());
				Assert.Contains(DateTime.Now.ToShortTimeString(), tip());
			}
			finally { main.Close(); }
		}
	}

	[Fact] // J9: Ctrl+W paints the wallpaper on the face, Ctrl+Shift+W keeps a copy that the next start shows; a dropped picture replaces it; "Изображение" Нет hides it
	public void WallpaperAndDroppedPictureFillTheFace()
	{
		ClockConfig cfg = Cfg;
		string folder = Path.Combine(Path.GetTempPath(), "FaceJobsTests" + Guid.NewGuid().ToString("N"));
		string appData = Config.UserAppDataPath, schemes = Config.UserSchemesPath;
		Directory.CreateDirectory(folder);
		Func<string, Color, string> picture = (name, color) =>
		{
			string path = Path.Combine(folder, name);
			using (Bitmap bitmap = new Bitmap(40, 40))
			{
				using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(color);
				bitmap.Save(path);
			}
			return path;
		};
		Environment.SetEnvironmentVariable("WALLPAPER", picture("wall.png", Color.Red));
		Config.UserAppDataPath = Config.UserSchemesPath = folder;
		try
		{
			using (MainForm main = Behind.Clock())
			{
				Static<ClockPreferences>("preferences").Изображение = YesNo.Да;
				Behind.Key(main, Keys.Control | Keys.W);
				Assert.True(File.Exists(Path.Combine(folder, "Desktop_1.png")));
				Assert.True(Face(Color.Red) > 50);
				Behind.Key(main, Keys.Control | Keys.Shift | Keys.W);
				Assert.True(File.Exists(Path.Combine(folder, "SavedImage.png")));
				Assert.Equal("SavedImage", Path.GetFileNameWithoutExtension(cfg.ImageFile));
				main.Close();
			}
			Environment.SetEnvironmentVariable("WALLPAPER", null);
			using (MainForm main = Behind.Clock())
			{
				Assert.True(Face(Color.Red) > 50);
				DataObject drop = new DataObject(DataFormats.FileDrop, new[] { picture("blue.png", Color.Blue) });
				DragEventArgs over = new DragEventArgs(drop, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
				Behind.Call(main, "OnDragOver", over);
				Assert.Equal(DragDropEffects.Move, over.Effect);
				Behind.Call(main, "OnDragDrop", new DragEventArgs(drop, 0, 0, 0, DragDropEffects.All, over.Effect));
				Assert.True(Face(Color.Blue) > 50);
				Static<ClockPreferences>("preferences").Изображение = YesNo.Нет;
				Assert.Equal(0, Face(Color.Blue));
				main.Close();
			}
		}
		finally
		{
			Static<ClockPreferences>("preferences").Изображение = YesNo.Да;
			Environment.SetEnvironmentVariable("WALLPAPER", null);
			Config.UserAppDataPath = appData;
			Config.UserSchemesPath = schemes;
			Directory.Delete(folder, true);
		}
	}
}
