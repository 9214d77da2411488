/*
 * Tests the alarm lists against files in a fresh temporary folder, through the static
 * AlarmManager. The static constructor points Config.UserAppDataPath and the bounds file there
 * before any test runs. Add puts an enabled alarm straight into AlarmManager.alarms, and every
 * test shares that one list. Reloaded finds an alarm again by its description, so descriptions
 * must differ across tests. Private fields of AlarmForm and AlarmControl are reached by
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using FontsClock;
using Xunit;

// Alarms (J19-J21): AlarmManager keeps its files in Config.UserAppDataPath, here a temporary folder.
public class AlarmTests
{
	/// <summary>
	/// The "N" format gives 32 hex digits with no hyphens, so each run gets its own folder and
	/// never reads another run's files.
	/// </summary>
	static readonly string folder = Path.Combine(Path.GetTempPath(), "AlarmTests" + Guid.NewGuid().ToString("N"));

	static AlarmTests()
	{
		Directory.CreateDirectory(folder);
		Config.UserAppDataPath = folder;
		Config.AlarmBoundsPath = Path.Combine(folder, "AlarmBounds.cfg");
		Common.ShiftHour = 0;
	}

	static AlarmInfo Add(DateTime time, string text)
	{
		AlarmInfo info = new AlarmInfo(time, AlarmInfo.PriorTime, text);
		info.UseIt = true;
		lock(AlarmManager.alarms) AlarmManager.alarms.Add(info);
		return info;
	}

	static AlarmControl[] Rows(AlarmForm form)
	{
		// If the private field "alarms" is renamed, GetField returns null and GetValue throws
		// NullReferenceException.
		return (AlarmControl[])typeof(AlarmForm).GetField("alarms", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
	}

	static AlarmInfo Reloaded(string text)
	{
		// Returns the first alarm with that description, or null when none matches.
		foreach(AlarmInfo info in AlarmManager.Alarms) if(info.Descr == text) return info;
		return null;
	}

	[Fact] // J19: a day's list edited in its rows, saved at exit and read back
	public void AlarmsEditedInListAreSavedAndReadBackEqual()
	{
		AlarmForm form = AlarmManager.GetForm((int)AlarmDays.КаждыйДень);
		AlarmControl row = Rows(form)[0];
		// The row is loaded with UpdateInfo before the form setters and the text box change it,
		// and ReturnInfo writes it back afterwards.
		row.UpdateInfo();
		form.SetCheck(0, true);
		// The date is three days ahead, but the every-day list keeps only the time: the assert
		// expects EveryDay plus 7:45:10, ten seconds more than was set.
		form.SetTime(0, DateTime.Today.AddDays(3) + new TimeSpan(7, 45, 0));
		form.SetPrior(0, 12);
		((TextBox)typeof(AlarmControl).GetField("textBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(row)).Text = "Зарядка";
		row.ReturnInfo();
		AlarmInfo full = Add(AlarmInfo.Today.AddDays(1) + new TimeSpan(9, 30, 0), "Врач");
		full.Anyway = full.Replay = true;
		full.Sound = "/nowhere/melody.mp3";
		full.OpenF = "/nowhere/list.txt";
		full.SetBefore();

		AlarmManager.ResetAlarms(true); // saves, then loads the file anew

		AlarmInfo edited = Reloaded("Зарядка"), tomorrow = Reloaded("Врач");
		Assert.True(File.Exists(Config.AlarmInfosPath));
		// Being a different object proves that the alarm came from the reloaded file and not from
		// memory.
		Assert.NotSame(full, tomorrow);
		Assert.Equal(AlarmInfo.EveryDay + new TimeSpan(7, 45, 10), edited.DTime);
		Assert.Equal(new object[] {true, (byte)12, (int)AlarmItem.Everyday}, new object[] {edited.UseIt, edited.Prior, AlarmManager.GetGroup(edited)});
		// Comparing arrays checks every field in one assert, and the message shows all of them.
		Assert.Equal(new object[] {full.DTime, full.Prior, full.UseIt, full.Anyway, full.Replay, full.State, full.Sound, full.OpenF, (int)AlarmItem.Tomorrow},
			new object[] {tomorrow.DTime, tomorrow.Prior, tomorrow.UseIt, tomorrow.Anyway, tomorrow.Replay, tomorrow.State, tomorrow.Sound, tomorrow.OpenF, AlarmManager.GetGroup(tomorrow)});
	}

	[Fact] // rows of a list without dates: time moves within the day, the list's date stays
	public void RowTimeChangesWrapWithinTheListsDay()
	{
		AlarmForm form = AlarmManager.GetForm((int)AlarmItem.Sunday);
		AlarmControl row = Rows(form)[1];
		row.UpdateInfo();
		// ChangeTime(0) then ChangeTime(-1) must land on 23:59 of the list's own day, not the day
		// before.
		row.ChangeTime(0);
		row.ChangeTime(-1);
		Assert.Equal(AlarmInfo.Weekday((int)AlarmItem.Sunday) + new TimeSpan(23, 59, 0), row.DTime);
		row.ChangeTime(1);
		row.ReturnInfo();
		// One step forward from 23:59 wraps to the start of that list day, stored with ten seconds
		// and DayOfWeek 0.
		Assert.Equal(AlarmInfo.Weekday(7).AddSeconds(10), row.Info.DTime);
		Assert.Equal(0, row.Info.DayOfWeek);
	}

	[Fact] // J21: an alarm due now is shown, a prior warning PriorTime minutes early, a later one not yet
	public void LookForAlarmFindsDueAlarmAndPriorWarningOnly()
	{
		List<string> shown = new List<string>();
		// All three times are 30 seconds after Now: one is due, one is exactly PriorTime minutes
		// ahead, and one is 30 minutes further still.
		DateTime now = AlarmInfo.Now.AddSeconds(30);
		AlarmInfo due = Add(now, "Сейчас");
		AlarmInfo prior = Add(now.AddMinutes(AlarmInfo.PriorTime), "Скоро");
		AlarmInfo later = Add(now.AddMinutes(AlarmInfo.PriorTime + 30), "Потом");
		// The recorder marks warnings with " заранее", so a due showing and an early one can be
		// told apart.
		AlarmManager.ShowAlarm = delegate(AlarmInfo info, bool before) { shown.Add(info.Descr + (before ? " заранее" : "")); };
		AlarmManager.LookForAlarm();
		Assert.Contains("Сейчас", shown);
		Assert.Contains("Скоро заранее", shown);
		// Fails if the later alarm shows at all, or if the prior one shows as due instead of as a
		// warning.
		Assert.DoesNotContain(shown, text => text.StartsWith("Потом") || text == "Скоро");
	}

	[Fact] // past alarms are dropped from the lists as the ClearPast setting says
	public void ClearPastDropsWhatItsSettingSays()
	{
		AlarmInfo hourAgo = Add(AlarmInfo.Now.AddHours(-2), "Два часа назад");
		AlarmInfo daysAgo = Add(AlarmInfo.Today.AddDays(-3), "Три дня назад");
		AlarmInfo longAgo = Add(AlarmInfo.Today.AddDays(-10), "Десять дней назад");
		AlarmInfo anyway = Add(AlarmInfo.Today.AddDays(-10), "В любом случае");
		anyway.Anyway = true;
		// The setting is shared, so it is saved here and put back in finally.
		ClearPast clear = AlarmManager.ClearPast;
		try
		{
			var kept = new Dictionary<ClearPast, bool[]>();
			foreach(ClearPast setting in new[] {ClearPast.Никогда, ClearPast.ЧерезНесколькоДней, ClearPast.Сразу})
			{
				AlarmManager.ClearPast = setting;
				AlarmManager.KeepAlarms = 7;
				AlarmManager.ResetAlarms(false);
				// GetGroup is negative for an alarm that is no longer in any list.
				kept[setting] = Array.ConvertAll(new[] {hourAgo, daysAgo, longAgo, anyway}, info => AlarmManager.GetGroup(info) >= 0);
			}
			Assert.Equal(new[] {true, true, true, true}, kept[ClearPast.Никогда]);
			// With KeepAlarms 7, the three-day-old alarm stays and the ten-day-old one goes;
			// Anyway keeps its alarm under every setting.
			Assert.Equal(new[] {true, true, false, true}, kept[ClearPast.ЧерезНесколькоДней]);
			Assert.Equal(new[] {false, false, false, true}, kept[ClearPast.Сразу]);
		}
		finally { AlarmManager.ClearPast = clear; }
	}

	[Fact] // J20: "enable" one group's alarms after Shift+click switched several off
	public void EnablingOneGroupLeavesTheOthers()
	{
		ClockConfig current = ClockConfig.Current, cfg = new ClockConfig();
		// Current is written back after cfg is built, so it stays the config found before the
		// test.
		ClockConfig.Current = current;
		cfg.NewDontShowAlarm((int)AlarmItem.Today);
		cfg.NewDontShowAlarm((int)AlarmItem.Weekends);
		// Letting Today clears only Today: Weekends stays off, and Tomorrow, never set, reads
		// false.
		cfg.LetDontShowAlarm((int)AlarmItem.Today);
		Assert.False(cfg.GetDontShowAlarm((int)AlarmItem.Today));
		Assert.True(cfg.GetDontShowAlarm((int)AlarmItem.Weekends));
		Assert.False(cfg.GetDontShowAlarm((int)AlarmItem.Tomorrow));
	}
}
