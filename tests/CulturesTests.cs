/*
 * Tests two Windows Forms programs, CulturesList and CulturesPlus, by loading their assemblies by
 * name and reaching internal types, static fields and non-public methods through reflection. Each
 * test points the program's Preferences at a private temp folder, creates and shows its MainForm,
 * then drives it through ProcessDialogKey, ProcessCmdKey, the ColumnClick handler or context-menu
 * items. It checks the ListView, the clipboard, Program.ExitCode and the saved preferences file.
 * The constructor switches the thread to en-US, and Dispose closes the last form and undoes the
 * culture and folder changes.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Cultures List (001_part) and Cultures Plus (002_part): their classes are internal, so they are reached by reflection.
public class CulturesTests : IDisposable
{
	/// <summary>
	/// Lets GetField and GetMethod find private, protected, static and instance members alike.
	/// </summary>
	const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
	/// <summary>
	/// A fresh Guid gives every test object its own folder, so preference files never carry over
	/// between tests.
	/// </summary>
	readonly string folder = Path.Combine(Path.GetTempPath(), "cultures-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Taken before the constructor changes the culture, so Dispose can restore the thread's
	/// culture.
	/// </summary>
	readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;
	/// <summary>
	/// Only the most recently opened form; Open overwrites it, so a test that opens twice relies on
	/// the first form having closed itself.
	/// </summary>
	Form form;

	public CulturesTests()
	{
		Directory.CreateDirectory(folder);
		// With en-US current, that culture is the one drawn in blue, and the sort checks compare
		// in English order.
		Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
	}

	public void Dispose()
	{
		if (form != null) form.Dispose();
		// Pumps the messages left by disposal before the culture is restored and the folder is
		// removed.
		Application.DoEvents();
		Thread.CurrentThread.CurrentCulture = culture;
		Directory.Delete(folder, true);
	}

	/// <summary>
	/// Assembly.GetType returns null for an unknown name, so a wrong type name surfaces as a
	/// NullReferenceException in Get or Set.
	/// </summary>
	static Type Class(string program, string name) { return Assembly.Load(program).GetType(name); }
	static object Get(string program, string type, string name) { return Class(program, type).GetField(name, All).GetValue(null); }
	static void Set(string program, string type, string name, object value) { Class(program, type).GetField(name, All).SetValue(null, value); }
	static object Call(object target, string name, params object[] args)
	{
		Type type = target.GetType();
		while (type.GetMethod(name, All) == null) type = type.BaseType;
		return type.GetMethod(name, All).Invoke(target, args);
	}
	static ListView List(string program) { return (ListView)Get(program, "MainForm", "list"); }
	/// <summary>
	/// Assumes the program selects an item on start; with no selection, indexing SelectedItems
	/// throws.
	/// </summary>
	static ListViewItem Selected(string program) { return List(program).SelectedItems[0]; }
	static bool Key(Form form, Keys keys) { return (bool)Call(form, "ProcessDialogKey", keys); }

	Form Open(string program, bool loaded = false)
	{
		// Must be set before MainForm is constructed, since the form reads Preferences while it is
		// being built.
		Set(program, "Preferences", "IsLoaded", loaded);
		Set(program, "Preferences", "CommonPath", Path.Combine(folder, program + ".dat"));
		// nonPublic true allows a non-public MainForm constructor.
		form = (Form)Activator.CreateInstance(Class(program, "MainForm"), true);
		form.Show();
		// Lets the pending show and load messages run so the list is filled before the test reads
		// it.
		Application.DoEvents();
		return form;
	}

	[Theory]
	[InlineData("CulturesList", "Culture Display Code ISO ISO Wnd")]
	[InlineData("CulturesPlus", "Culture Display Code Code (d) Time Date Long Date Weekday Month")]
	public void ListsSpecificCulturesSortedByEnglishNameWithTheCurrentInBlue(string program, string headers)
	{
		Open(program);
		var items = List(program).Items.Cast<ListViewItem>().ToList();
		Assert.Equal(headers, string.Join(" ", List(program).Columns.Cast<ColumnHeader>().Select(column => column.Text)));
		Assert.Equal(CultureInfo.GetCultures(CultureTypes.SpecificCultures).Length, items.Count);
		Assert.All(items, item => Assert.False(((CultureInfo)item.Tag).IsNeutralCulture));
		// The displayed order must equal a CurrentCulture sort of the same texts.
		Assert.Equal(items.Select(item => item.Text).OrderBy(text => text, StringComparer.CurrentCulture), items.Select(item => item.Text));
		Assert.Equal("en-US", ((CultureInfo)items.Single(item => item.ForeColor == Color.MediumBlue).Tag).Name);
	}

	[Fact]
	public void CtrlNSwitchesCulturesListBetweenSpecificAndNeutral()
	{
		Open("CulturesList");
		// Ctrl+N switches to neutral cultures and Ctrl+M back to specific ones; both must report
		// the key as handled.
		Assert.True(Key(form, Keys.Control | Keys.N));
		Assert.All(List("CulturesList").Items.Cast<ListViewItem>(), item => Assert.True(((CultureInfo)item.Tag).IsNeutralCulture));
		Assert.True(Key(form, Keys.Control | Keys.M));
		Assert.All(List("CulturesList").Items.Cast<ListViewItem>(), item => Assert.False(((CultureInfo)item.Tag).IsNeutralCulture));
	}

	[Fact]
	public void CtrlNSwitchesTheDisplayColumnOfCulturesPlus()
	{
		// A non-English culture, so the Display column starts with a width that Ctrl+N can change.
		Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
		Open("CulturesPlus");
		var display = List("CulturesPlus").Columns[1];
		int width = display.Width;
		Assert.True(Key(form, Keys.Control | Keys.N));
		Assert.NotEqual(width, display.Width);
		Assert.True(Key(form, Keys.Control | Keys.M));
		Assert.Equal(width, display.Width);
	}

	[Theory]
	[InlineData("CulturesList")]
	[InlineData("CulturesPlus")]
	public void HeaderClickSortsByTheColumnAndKeepsTheSelectionVisible(string program)
	{
		Open(program);
		ListView list = List(program);
		list.Items.Cast<ListViewItem>().Last().Selected = true;
		// Column 2 holds the culture code; the selected last item must still intersect the client
		// area after the reorder.
		Call(form, "ListView_ColumnClick", list, new ColumnClickEventArgs(2));
		var codes = list.Items.Cast<ListViewItem>().Select(item => item.SubItems[2].Text).ToList();
		Assert.Equal(codes.OrderBy(code => code, StringComparer.CurrentCulture), codes);
		Assert.True(list.ClientRectangle.IntersectsWith(list.SelectedItems[0].Bounds));
	}

	[Theory]
	[InlineData("CulturesList")]
	[InlineData("CulturesPlus")]
	public void CopiesNameCodeLineListAndTheNthVisibleColumn(string program)
	{
		Open(program);
		ListView list = List(program);
		var culture = (CultureInfo)Selected(program).Tag;
		// Ctrl+Insert copies only the culture name; the empty Message is never read by this check.
		Assert.True((bool)Call(list, "ProcessCmdKey", new Message(), Keys.Control | Keys.Insert));
		Assert.Equal(culture.Name, Clipboard.GetText());
		list.ContextMenu.MenuItems.Cast<MenuItem>().Single(item => item.Text == "Copy Line").PerformClick();
		Assert.StartsWith(culture.EnglishName + "\t" + culture.Name + "\t", Clipboard.GetText());
		list.ContextMenu.MenuItems.Cast<MenuItem>().Single(item => item.Text == "Copy List").PerformClick();
		// Copy List writes one CRLF-terminated line per item.
		Assert.Equal(list.Items.Count, Clipboard.GetText().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Length);
		Key(form, Keys.Control | Keys.D2);    // the Display column is hidden under an English culture
		Assert.Equal(culture.Name, Clipboard.GetText());
	}

	[Theory]
	[InlineData("CulturesList")]
	[InlineData("CulturesPlus")]
	public void EnterClosesWithTheLcidAndEscCloses(string program)
	{
		Open(program);
		int lcid = ((CultureInfo)Selected(program).Tag).LCID;
		// Enter stores the selected LCID in Program.ExitCode and closes the form.
		Key(form, Keys.Enter);
		Assert.Equal(lcid, Get(program, "Program", "ExitCode"));
		Assert.True(form.IsDisposed);
		Open(program);
		Key(form, Keys.Escape);
		Assert.True(form.IsDisposed);
	}

	[Theory]
	[InlineData("CulturesList")]
	[InlineData("CulturesPlus")]
	public void BoundsAndWidthsAreSavedOnClosingAndComeBackInsideTheWorkingArea(string program)
	{
		Open(program);
		List(program).Columns[2].Width = 77;
		// Starts partly off-screen, so the reload must move the form back into the working area
		// while keeping its size.
		form.Bounds = new Rectangle(-50, -40, 820, 450);
		Rectangle bounds = form.Bounds;
		form.Close();
		using (var reader = new BinaryReader(File.OpenRead((string)Get(program, "Preferences", "CommonPath"))))
		{
			// The file begins with four Int32 values, X, Y, width and height, followed by the
			// width of column 2.
			Assert.Equal(bounds, new Rectangle(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32()));
			Assert.Equal(77, reader.ReadInt32());
		}
		Open(program, true);    // as the next start that finds the file
		Assert.True(SystemInformation.WorkingArea.Contains(form.Bounds));
		Assert.Equal(new Size(820, 450), form.Size);
		Assert.Equal(77, List(program).Columns[2].Width);
	}

	[Theory]
	[InlineData("CulturesList")]
	[InlineData("CulturesPlus")]
	public void SecondStartLeavesTheFirstWindow(string program)
	{
		string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program + ".exe");
		using (Process first = Process.Start("mono", "\"" + exe + "\""))
		{
			try
			{
				// The second start must find the first window already up and exit with code 0,
				// leaving the first running.
				Thread.Sleep(5000);    // until its window is up
				using (Process second = Process.Start("mono", "\"" + exe + "\""))
				{
					Assert.True(second.WaitForExit(10000));
					Assert.Equal(0, second.ExitCode);
				}
				Assert.False(first.HasExited);
			}
			finally { if (!first.HasExited) first.Kill(); }
		}
	}

	[Theory]
	[InlineData("CulturesList")]
	[InlineData("CulturesPlus")]
	public void InSystemAsksForTheRegionalControlPanel(string program)
	{
		string log = Path.Combine(folder, "stubs.log"), directory = Environment.CurrentDirectory;
		// control.exe beside the program writes its command line to the file named by STUBS_LOG.
		Environment.SetEnvironmentVariable("STUBS_LOG", log);
		Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;    // control.exe is beside the program
		try
		{
			Open(program);
			List(program).ContextMenu.MenuItems.Cast<MenuItem>().Single(item => item.Text == "In System").PerformClick();
			// Polls up to 50 times at 100 ms, about five seconds, for the log to appear.
			for (int wait = 0; wait < 50 && !File.Exists(log); wait++) Thread.Sleep(100);
			Assert.Equal("control.exe international", File.ReadAllText(log).Trim());
		}
		finally
		{
			Environment.CurrentDirectory = directory;
			Environment.SetEnvironmentVariable("STUBS_LOG", null);
		}
	}

	[Fact]
	public void LcidHeaderClickSwitchesDecimalAndHexadecimal()
	{
		Open("CulturesPlus");
		ListView list = List("CulturesPlus");
		ListViewItem item = list.Items[0];
		int lcid = ((CultureInfo)item.Tag).LCID;
		// Clicking the code header toggles between decimal and hexadecimal; for example, LCID 1033
		// is shown as 409 with no prefix.
		Call(form, "ListView_ColumnClick", list, new ColumnClickEventArgs(3));
		Assert.Equal("Code (h)", list.Columns[3].Text);
		Assert.Equal(lcid.ToString("X"), item.SubItems[3].Text);
		Call(form, "ListView_ColumnClick", list, new ColumnClickEventArgs(3));
		Assert.Equal("Code (d)", list.Columns[3].Text);
		Assert.Equal(lcid.ToString(), item.SubItems[3].Text);
	}
}
