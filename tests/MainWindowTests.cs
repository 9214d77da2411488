using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using Xunit;

// The clock's window (J1-J4): started, shown, switched to digits or full screen, moved and sized by keys
public class MainWindowTests : IDisposable
{
	readonly Behind.Settings settings = new Behind.Settings();
	public void Dispose() { settings.Dispose(); }

	// The child process of SchemeArgumentPicksTheSchemeFile: the clock opened under that process's command line
	public static class Child
	{
		public static void Main()
		{
			// The parent reads only standard output, compared against Rectangle.ToString of the
			// expected bounds.
			using (MainForm main = Behind.Clock()) Console.Write(main.Bounds);
			Console.Out.Flush();
			Environment.Exit(0);	// the answer is given: no wait for Mono's shutdown of the windows left behind
		}
	}

	static Clock Face { get { return Behind.Get<Clock>(typeof(MainForm), "clock"); } }

	static void Menu(string caption)
	{
		ContextMenu menu = Behind.Get<ContextMenu>(typeof(MainForm), "menuCommonFull");
		Behind.Call(menu, "OnPopup", EventArgs.Empty);
		Assert.True(Behind.Find(menu, caption).Visible);
		Behind.Click(menu, caption);
	}

	[Fact] // J1, issue 9: the window is shown, the face fills it and is drawn
	public void ClockWindowShowsTheDrawnFace()
	{
		using (MainForm main = Behind.Clock())
		{
			Clock clock = Face;
			Assert.True(main.Visible);
			Assert.Equal(MainForm.config.Bounds, main.Bounds);
			Assert.Equal(main.ClientRectangle, clock.Bounds);
			// the face drawn at 10:10:30, not now: when the minute hand lies on the hour hand it hides it
			typeof(Clock).GetField("time", Behind.Any).SetValue(clock, DateTime.Today.AddHours(10).AddMinutes(10).AddSeconds(30));
			using (Bitmap face = new Bitmap(clock.Width, clock.Height))
			{
				clock.DrawToBitmap(face, clock.ClientRectangle);
				int second = 0, hour = 0;
				for (int x = 0; x < face.Width; x++)
					for (int y = 0; y < face.Height; y++)
					{
						int argb = face.GetPixel(x, y).ToArgb();
						if (argb == MainForm.config.SecondColor.ToArgb()) second++;
						if (argb == MainForm.config.HourColor.ToArgb()) hour++;
					}
				// More than 10 pixels in each colour means both the second hand and the hour hand
				// were drawn.
				Assert.True(second > 10 && hour > 10);
			}
			main.Close();
		}
	}

	[Fact] // J1: "u:name" / "c:name" open the scheme of the user / common folder, a bare name also looks in the other one
	public void SchemeArgumentPicksTheSchemeFile()
	{
		string folder = Path.Combine(Path.GetTempPath(), "MainWindowTests" + Guid.NewGuid().ToString("N"));
		// the common schemes beside the program (Start.exe), the user's in Documents (HOME)
		string user = Path.Combine(folder, "Clock Schemes", "Russian"), common = Path.Combine(folder, "Clock Schemes");
		Directory.CreateDirectory(user);
		try
		{
			Action<string, string, Rectangle> scheme = (where, name, bounds) =>
				new ClockConfig { Bounds = bounds, KeepRatio = false }.Save(Path.Combine(where, name + ".cfg"));
			scheme(user, "Work", new Rectangle(40, 30, 150, 150));
			scheme(common, "Work", new Rectangle(300, 200, 90, 70));
			scheme(user, "Home", new Rectangle(60, 50, 100, 120));

			// Start.exe is saved into the temporary folder, which makes that folder the program's
			// folder for the child. Its Main only calls Child.Main.
			AssemblyBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("Start"), AssemblyBuilderAccess.Save, folder);
			TypeBuilder type = builder.DefineDynamicModule("Start", "Start.exe").DefineType("Program");
			MethodBuilder main = type.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), Type.EmptyTypes);
			ILGenerator il = main.GetILGenerator();
			il.Emit(OpCodes.Call, typeof(Child).GetMethod("Main"));
			il.Emit(OpCodes.Ret);
			type.CreateType();
			builder.SetEntryPoint(main);
			builder.Save("Start.exe");

			Func<string, string> run = argument =>
			{
				ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "Start.exe") + "\" " + argument);
				info.UseShellExecute = false;
				info.RedirectStandardOutput = true;
				info.EnvironmentVariables["HOME"] = folder;  // Documents and the settings folder
				// MONO_PATH lets Start.exe load the test assembly, where Child lives.
				info.EnvironmentVariables["MONO_PATH"] = AppDomain.CurrentDomain.BaseDirectory;
				using (Process process = Process.Start(info))
				{
					// Standard output is read to the end before WaitForExit. Otherwise a full pipe
					// could block the child and the wait would time out.
					string bounds = process.StandardOutput.ReadToEnd();
					Assert.True(process.WaitForExit(30000));
					return bounds;
				}
			};
			Assert.Equal(new Rectangle(40, 30, 150, 150).ToString(), run("u:Work"));
			// An upper-case "C:" also picks the common folder.
			Assert.Equal(new Rectangle(300, 200, 90, 70).ToString(), run("C:Work"));
			Assert.Equal(new Rectangle(60, 50, 100, 120).ToString(), run("Home"));
		}
		finally
		{
			Directory.Delete(folder, true);
		}
	}

	[Fact] // J2: Ctrl+D cuts the window to the digits, "Дигитальные" gives the face back; each mode keeps its own place
	public void DigitalModeCutsTheWindowToTheDigits()
	{
		ClockConfig cfg = MainForm.config;
		cfg.DigitalClock = false;
		using (MainForm main = Behind.Clock())
		using (Graphics g = main.CreateGraphics())
		{
			Rectangle analogue = main.Bounds;
			Assert.True(Behind.Key(main, Keys.Control | Keys.D));
			Assert.True(cfg.DigitalClock);
			Region digits = main.Region;    // the outline of the digits, vertically in the middle of the window
			RectangleF shape = digits.GetBounds(g);
			Assert.False(digits.IsEmpty(g));
			// The digits' outline lies inside the client area and is less than half the window's
			// height.
			Assert.True(main.ClientRectangle.Contains(Rectangle.Round(shape)) && shape.Height < main.Height / 2);

			Behind.Key(main, Keys.Down);
			// In digital mode a move is stored in DigitalBounds, while Bounds keeps the analogue
			// place.
			Assert.Equal(main.Bounds, cfg.DigitalBounds);
			Assert.Equal(analogue, cfg.Bounds);
			Menu("Дигитальные");
			Assert.False(cfg.DigitalClock);
			Assert.Equal(analogue, main.Bounds);
			main.Close();
		}
	}

	[Fact] // J3: "Полноэкранные" or Ctrl+F make the face fill the screen without its menu, any key gives the clock its place back
	public void FullScreenIsLeftByAnyKey()
	{
		MainForm.config.DigitalClock = false;
		using (MainForm main = Behind.Clock())
		{
			Rectangle place = main.Bounds;
			Menu("Полноэкранные");
			Assert.True(Face.FullScreen);
			Assert.Null(Face.ContextMenu);
			Assert.Equal(Screen.FromControl(main).Bounds, main.Bounds);
			// Full screen does not overwrite the stored place.
			Assert.Equal(place, MainForm.config.Bounds);
			Assert.True(Behind.Key(main, Keys.A));
			Assert.False(Face.FullScreen);
			Assert.NotNull(Face.ContextMenu);
			Assert.Equal(place, main.Bounds);
			Behind.Key(main, Keys.Control | Keys.F);
			Assert.Equal(Screen.FromControl(main).Bounds, main.Bounds);
			Behind.Key(main, Keys.Escape);
			Assert.Equal(place, main.Bounds);
			main.Close();
		}
	}

	[Fact] // J4: arrows move, Ctrl+arrows size, Home/End/PgDn push to the screen's edges, Ctrl+Shift+H keeps a size Ctrl+H gives back
	public void KeysMoveSizeAndKeepTheBoundsInThePreferences()
	{
		ClockConfig cfg = MainForm.config;
		cfg.DigitalClock = false;
		int step = cfg.PlusStep;
		Rectangle work = SystemInformation.WorkingArea;
		using (MainForm main = Behind.Clock())
		{
			Point at = main.Location;
			Behind.Key(main, Keys.Right);
			Behind.Key(main, Keys.Shift | Keys.Down);
			// Shift multiplies the step by 4. For example, PlusStep 5 moves by (5, 20).
			Assert.Equal(at + new Size(step, 4 * step), main.Location);
			Size size = main.ClientSize;
			Behind.Key(main, Keys.Control | Keys.Right);
			Assert.Equal(size.Width + step, main.ClientSize.Width);
			Behind.Key(main, Keys.Control | Keys.Shift | Keys.H);
			size = main.ClientSize;
			// Ctrl+Shift+H stores the current client size as AnalogSizeX and AnalogSizeY, which
			// Ctrl+H gives back.
			Assert.Equal(new Size(cfg.AnalogSizeX, cfg.AnalogSizeY), size);
			Behind.Key(main, Keys.Control | Keys.Up);
			Assert.NotEqual(size, main.ClientSize);
			Behind.Key(main, Keys.Control | Keys.H);
			Assert.Equal(size, main.ClientSize);
			Behind.Key(main, Keys.Home);
			// Keys.Next is PgDn. Home then PgDn put the window's bottom-left corner on the working
			// area's bottom-left corner.
			Behind.Key(main, Keys.Next);
			Assert.Equal(new Point(work.Left, work.Bottom), new Point(main.Left, main.Bottom));
			Behind.Key(main, Keys.End);
			Assert.Equal(work.Right, main.Right);
			Assert.Equal(main.Bounds, cfg.Bounds);
			main.Close();
		}
	}
}
