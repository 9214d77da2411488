using System;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using FontsClock;
using Xunit;

// The clock's session jobs through MainForm behind the trial check (issue 10): alarms (J19-J21), window juggling (J31),
// state indicators (J32), exit (J33). The files the clock writes go to a temporary folder.
public class SessionJobsTests : IDisposable
{
	readonly string folder = Path.Combine(Path.GetTempPath(), "SessionJobsTests" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Saved before the constructor replaces them; Dispose restores them by index, so the order
	/// here and there must agree.
	/// </summary>
	readonly string[] paths = { Config.UserAppDataPath, Config.AlarmBoundsPath, Config.PreferencesPath, Config.SetSchemesPath, Config.ApplicationPath };
	readonly ShowAlarm showAlarm = AlarmManager.ShowAlarm;
	readonly Behind.Settings settings = new Behind.Settings();

	public SessionJobsTests()
	{
		RuntimeHelpers.RunClassConstructor(typeof(MainForm).TypeHandle); // the settings are read as for the other tests
		Directory.CreateDirectory(Path.Combine(folder, "Images")); // the program's folder, where the face pictures are looked for
		Config.ApplicationPath = Config.UserAppDataPath = folder;
		Config.AlarmBoundsPath = Path.Combine(folder, "AlarmBounds.cfg");
		Config.PreferencesPath = Path.Combine(folder, "Preferences.cfg");
		Config.SetSchemesPath = Path.Combine(folder, "Schemes");
		// A closed clock from an earlier test would otherwise leave the clock exiting.
		Exiting = false;
		AlarmManager.ShowAlarm = null; // only this test's clock answers the alarms
	}

	public void Dispose()
	{
		// Releases any key held by a test, so a later test does not see Shift or Control still
		// down.
		Behind.Hold(Keys.None);
		Exiting = false;
		AlarmManager.ShowAlarm = showAlarm;
		Config.UserAppDataPath = paths[0];
		Config.AlarmBoundsPath = paths[1];
		Config.PreferencesPath = paths[2];
		Config.SetSchemesPath = paths[3];
		Config.ApplicationPath = paths[4];
		settings.Dispose();
		Directory.Delete(folder, true);
	}

	// a clock that closed once stays "exiting" (its Idle and saving do nothing) until this is reset
	static bool Exiting { set { typeof(MainForm).GetField("exiting", Behind.Any).SetValue(null, value); } }
	static ClockConfig Cfg { get { return MainForm.config; } }

	static AlarmInfo Add(DateTime time, string text)
	{
		AlarmInfo info = new AlarmInfo(time, AlarmInfo.PriorTime, text);
		info.UseIt = true;
		lock(AlarmManager.alarms) AlarmManager.alarms.Add(info);
		AlarmManager.ResetAlarms(false);
		return info;
	}

	static MenuItem Popup(string caption)
	{
		MenuItem menu = Behind.Find(Behind.Get<ContextMenu>(typeof(MainForm), "menuCommonFull"), caption);
		// Items are refreshed when the menu pops up, so each lookup raises the popup first.
		Behind.Call(menu, "OnPopup", EventArgs.Empty);
		return menu;
	}

	static void Release()
	{
		// Alarm forms run from index 0 to 13; each is released so no list stays open for the next
		// test.
		for (int i = 0; i < 14; i++) Behind.Release(AlarmManager.GetForm(i));
	}

	[Fact] // J19: a day item of "Напоминалки" and Ctrl+1 show that day's list at its place, as high as its shown rows; "+" adds one
	public void DayItemAndCtrlDigitShowThatDaysAlarmList()
	{
		const int day = (int)AlarmItem.Tomorrow;
		using (MainForm main = Behind.Clock())
		{
			try
			{
				// the bounds kept from an open before the list had the size of its rows
				AlarmManager.bounds[day] = AlarmManager.SameBound = new Rectangle(100, 120, 382, 300);
				AlarmManager.aligns[day] = AlarmManager.SameAlign = 0;
				Behind.Click(Popup("Напоминалки"), "Завтра");
				AlarmForm tomorrow = AlarmManager.GetForm(day);
				Assert.True(tomorrow.Visible);
				Assert.Equal(12, Behind.Get<AlarmControl[]>(tomorrow, "alarms").Length);
				Func<int> rows = () => Behind.Get<Control>(tomorrow, "lastAlarm").Bottom;
				Assert.Equal(new Point(100, 120), tomorrow.Location);
				Assert.Equal(rows(), tomorrow.ClientSize.Height);
				Assert.InRange(tomorrow.Width, tomorrow.MinimumSize.Width, tomorrow.MaximumSize.Width);
				int height = tomorrow.Height;
				Behind.Get<Button>(tomorrow, "btnPlus").PerformClick();
				Assert.Equal(rows(), tomorrow.ClientSize.Height);
				// The added row makes the window taller, and the client area still matches the
				// rows.
				Assert.True(tomorrow.Height > height);
				// the clock has the focus, no row of the list: Ctrl+0 (no warning) and Ctrl+Alt+Up (a minute on) change nothing
				Behind.Get<Clock>(typeof(MainForm), "clock").Focus();
				foreach (Keys keys in new[] { Keys.Control | Keys.D0, Keys.Control | Keys.Alt | Keys.Up })
					Behind.Call(tomorrow, "OnKeyDown", new KeyEventArgs(keys));
				Behind.Key(main, Keys.Control | Keys.D1);
				Assert.True(AlarmManager.GetForm((int)AlarmItem.Everyday).Visible);
			}
			finally { Release(); }
		}
	}

	[Fact] // J20: "Количество" adds the counts to the day items; Shift+click marks a day "don't show", Ctrl+click deletes its alarms
	public void AlarmGroupItemsCountMarkAndDeleteTheirAlarms()
	{
		const int saturday = (int)AlarmItem.Saturday;
		using (MainForm main = Behind.Clock())
		{
			ClockConfig cfg = Cfg;
			bool counts = cfg.SetAlarmCount;
			cfg.SetAlarmCount = false;
			cfg.LetDontShowAlarm(saturday);
			try
			{
				AlarmInfo info = Add(AlarmInfo.Weekday(saturday) + new TimeSpan(8, 0, 0), "Рынок");
				Add(AlarmInfo.Weekday((int)AlarmItem.Sunday) + new TimeSpan(9, 0, 0), "Церковь");
				int sunday = AlarmManager.GetAlarmCount((int)AlarmItem.Sunday);
				Behind.Click(Popup("День недели"), "Количество");
				// With counts on, a day item reads the day name, a tab and the count.
				MenuItem item = Behind.Find(Popup("День недели"), "Суббота\t" + AlarmManager.GetAlarmCount(saturday));
				Assert.False(item.DefaultItem);
				Behind.Hold(Keys.Shift);
				Behind.Click(Popup("День недели"), item.Text);
				Popup("День недели");
				Assert.True(item.DefaultItem);
				Behind.Hold(Keys.Control);
				Behind.Click(Popup("День недели"), item.Text);
				Popup("День недели");
				// After Ctrl+click the count is gone from the text and the alarm is in no group
				// (-1).
				Assert.Equal(new object[] { "Суббота", -1 }, new object[] { item.Text, AlarmManager.GetGroup(info) });
				Assert.Equal(sunday, AlarmManager.GetAlarmCount((int)AlarmItem.Sunday));	// the other days' lists are not doubled
			}
			finally
			{
				cfg.SetAlarmCount = counts;
				cfg.LetDontShowAlarm(saturday);
			}
		}
	}

	[Fact] // J21: a due alarm at the minute tick meets the trial check, which refuses: start-up link off, data saved, the clock closes
	public void DueAlarmAtMinuteTickMeetsRefusingTrialCheck()
	{
		using (MainForm main = Behind.Clock())
		{
			ClockConfig cfg = Cfg;
			cfg.OnStartUp = true;
			AlarmInfo info = Add(AlarmInfo.Now.AddSeconds(30), "Обед");	// kept at second 10: due (-20 to 40 s) at any second now
			Behind.Call(main, "EveryMinute", main, EventArgs.Empty);
			// the idle handler runs again and again; earlier clocks may have left it other work first
			for (int idle = 0; idle < 3 && Behind.Get<bool>(typeof(MainForm), "lookForAlarm"); idle++)
				Behind.Call(main, "Application_Idle", main, EventArgs.Empty);
			Assert.True(info.HasInTime);
			Assert.False(cfg.OnStartUp);
			Assert.True(File.Exists(Config.AlarmInfosPath));
			Assert.True(main.IsDisposed);
		}
	}

	[Fact] // J21 behind the check: the message of a prior warning shows the alarm's text and minutes left; "Сообщения" answers OK
	public void AlarmMessageShowsPriorWarningAndAnswers()
	{
		while (Math.Abs(AlarmInfo.Now.Second - 10) < 2) Thread.Sleep(100);
		DateTime now = AlarmInfo.Now;	// an alarm keeps its time at second 10: 5 minutes and some seconds from now
		// Alarm times are kept at second 10: at 12:00:30 plus 5 minutes would be kept as 12:05:10,
		// only 4:40 ahead, so a minute more is added to make 5:40 and show "5".
		AlarmInfo info = new AlarmInfo(now.AddMinutes(now.Second > 10 ? 6 : 5), AlarmInfo.PriorTime, "Позвонить");
		info.SetBefore();
		using (AlarmMessageForm form = new AlarmMessageForm(info, true, false))
		{
			Behind.Call(typeof(MainForm), "SetAlarmAnimation", form, false);
			Behind.Call(typeof(MainForm), "SetAlarmLocation", form);
			form.Show();
			Assert.Equal("Позвонить", Behind.Get<Label>(form, "lblText").Text);
			Assert.Equal("5", Behind.Get<Control>(form, "lblMin").Controls[0].Text);
			((Button)form.AcceptButton).PerformClick();
			Assert.Equal(DialogResult.OK, form.DialogResult);
		}
		// an hour and more ahead, on this day or past midnight: all the minutes left
		info = new AlarmInfo(now.AddMinutes(now.Second > 10 ? 66 : 65), AlarmInfo.PriorTime, "Позвонить");
		info.SetBefore();
		using (AlarmMessageForm form = new AlarmMessageForm(info, true, false))
			Assert.Equal("65", Behind.Get<Control>(form, "lblMin").Controls[0].Text);
	}

	[Fact] // J31: Esc hides one child, Shift+Esc all, Enter shows the last again; the snapping items switch what moved forms do
	public void EscapeHidesChildrenEnterShowsLastAndSnappingItemsSwitch()
	{
		using (MainForm main = Behind.Clock())
		{
			AlarmForm list = AlarmManager.GetForm((int)AlarmItem.Tomorrow);
			try
			{
				Behind.Click(Popup("Напоминалки"), "Завтра");
				Behind.Key(main, Keys.Control | Keys.Enter);
				Form calendar = Behind.Get<Form>(typeof(MainForm), "monthCalendar");
				Behind.Key(main, Keys.Escape);
				// Esc hides exactly one of the two windows.
				Assert.NotEqual(list.Visible, calendar.Visible);
				Behind.Key(main, Keys.Shift | Keys.Escape);
				Assert.False(list.Visible || calendar.Visible);
				Behind.Key(main, Keys.Enter);
				Assert.True(calendar.Visible && !list.Visible);
				calendar.Hide();

				Func<bool>[] switched = { () => CapturedForm.CaptureThem, () => AlwaysLeadingForm.LeadThem, () => main.CaptureIt };
				string[] items = { "Равнять формы", "Вести захваченные", "Выравнивать часы" };
				for (int i = 0; i < items.Length; i++)
				{
					bool was = switched[i]();
					Behind.Click(Popup("Предпочтения"), items[i]);
					Assert.Equal(!was, switched[i]());
					Assert.Equal(!was, Behind.Find(Popup("Предпочтения"), items[i]).Checked);
					// The second click puts the switch back, so the shared setting is left as
					// found.
					Behind.Click(Popup("Предпочтения"), items[i]);
					Assert.Equal(was, switched[i]());
				}
			}
			finally { Release(); }
		}
	}

	[Fact] // J32: the border leaves the Caps Lock colour once Caps Lock is off, opacity follows activation, forms follow the system colour
	public void BorderOpacityAndColoursFollowTheirStates()
	{
		ClockConfig cfg = Cfg;
		bool[] scheme = { cfg.ColorScheme, cfg.SystemColor, cfg.ActiveColor };
		double opacity = cfg.Opacity, inactive = cfg.OpacityNA;
		cfg.ColorScheme = cfg.SystemColor = cfg.ActiveColor = InfoForm.ColorsCommon = true;
		cfg.Opacity = 0.9;
		cfg.OpacityNA = 0.5;
		try
		{
			using (MainForm main = Behind.Clock())
			using (InfoForm info = new InfoForm("Текст", " Инфо ", MessageBoxButtons.OK))
			{
				Clock clock = Behind.Get<Clock>(typeof(MainForm), "clock");
				// Caps Lock was on (Mono's Console.CapsLock never reads it on): the next idle sees it off
				typeof(MainForm).GetField("capsLock", Behind.Any).SetValue(null, true);
				clock.SetBorder(cfg.CapsLock, cfg.CapsAlpha);
				// the system colour was another before
				typeof(ExtendedForm).GetField("systemBack", Behind.Any).SetValue(null, Color.Black);
				info.ResetColors();
				Behind.Call(main, "Application_Idle", main, EventArgs.Empty);
				Assert.Equal(cfg.BorderColor, Behind.Get<Color>(clock, "borderColor"));
				Assert.Equal(Color.Black, info.BackColor);
				// The system colour has updated, but the form keeps its old colour on this idle.
				Assert.NotEqual(Color.Black, ExtendedForm.SystemBack);
				// Only a later idle, after this wait, passes the new system colour to the form.
				Thread.Sleep(900);
				Behind.Call(main, "Application_Idle", main, EventArgs.Empty);
				Assert.Equal(ExtendedForm.SystemBack, info.BackColor);

				Behind.Call(main, "OnDeactivate", EventArgs.Empty);
				Assert.Equal(0.5, main.Opacity, 2);
				Behind.Call(main, "OnActivated", EventArgs.Empty);
				Assert.Equal(0.9, main.Opacity, 2);
			}
		}
		finally
		{
			cfg.ColorScheme = scheme[0];
			cfg.SystemColor = scheme[1];
			cfg.ActiveColor = scheme[2];
			InfoForm.ColorsCommon = false;
			cfg.Opacity = opacity;
			cfg.OpacityNA = inactive;
			// Recomputes the colouring from the restored settings, so later tests do not see this
			// test's colours.
			Behind.Call(typeof(MainForm), "SetColoring");
		}
	}

	[Fact] // J33: "Закрыть часы" writes the alarms, their windows' bounds, the settings, the schemes' choice and the playlist, and closes the clock
	public void CloseClockSavesAlarmsSettingsAndPlaylist()
	{
		using (MainForm main = Behind.Clock())
		{
			ClockConfig cfg = Cfg;
			PlayerControl player = Behind.Get<PlayerControl>(typeof(MainForm), "mediaPlayer");
			cfg.LoadSaveList = true;
			cfg.PlaylistsFolder = folder;
			player.ClearList();
			// The file need not exist: only its name is looked for in the saved playlist.
			player.AddToList(Path.Combine(folder, "Песня.mp3"));
			Add(AlarmInfo.Today.AddDays(3) + new TimeSpan(10, 0, 0), "Отпуск");
			try
			{
				Behind.Click(Behind.Get<ContextMenu>(typeof(MainForm), "menuCommonFull"), "Закрыть часы");
				Assert.True(main.IsDisposed);
				Assert.Contains("Песня.mp3", File.ReadAllText(cfg.GetPlayListPath()));
				Assert.Contains("Отпуск", File.ReadAllText(Config.AlarmInfosPath));
				foreach (string name in new[] { "AlarmBounds", "Preferences", "Schemes" })
					Assert.NotEmpty(Directory.GetFiles(folder, name + "*"));
			}
			finally { player.ClearList(); }
		}
	}
}
