/*
 * Keeps one shared list of alarms, sorts it into fourteen groups (every day, work days, weekends,
 * each weekday, today, tomorrow, past and other dates) and keeps one AlarmForm per group. The
 * static constructor creates the group lists, reads saved form bounds and calls ResetAlarms(true).
 * That path closes the forms, loads alarms from disk, sorts them into groups and pads each group
 * with blank alarms to twelve rows before creating or updating its form. LookForAlarm checks a
 * copy of the alarms and passes due or early-warning ones to the ShowAlarm delegate. Code that
 * changes the shared list locks on it. Appearance setters pass values by property name to all or
 * some forms.
 */
using System;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using DialogResult = System.Windows.Forms.DialogResult;
using ImageLayout = System.Windows.Forms.ImageLayout;

/// <summary>
/// ONLY ALARMS
/// </summary>
static class AlarmManager
{
	/// <summary>
	/// Number of groups; it sizes the lists, aligns, bounds and forms arrays, and every per-group
	/// loop runs over it.
	/// </summary>
	private const int MaxTypes = 14;
	private static byte
		minAlarms = 2,
		maxAlarms = 7,
		sameAlign;
	private static bool
		sameBounds,
		beginInText,
		nameInAlarm = true,
		swapButtons,
		ownTextFont,
		sameTextFont,
		setTextsFont;
	private static Rectangle sameBound;
	private static Font alarmsTextFont = null;
	/// <summary>
	/// The day on which shown flags were last cleared. It is read from and written to the alarms
	/// file, and ClearShownAlarms acts only once the current day is later.
	/// </summary>
	private static DateTime clearDate = AlarmInfo.Today;

	public static ClearPast ClearPast = Local.ClearAlarms;
	public static int KeepAlarms = 7;
	private static AlarmForm[] forms;
	/// <summary>
	/// Master list of every alarm, including blank padding rows. The group lists hold the same
	/// objects, and changes to it lock on this instance.
	/// </summary>
	internal static ArrayList alarms = new ArrayList();
	private static ArrayList[] lists = new ArrayList[MaxTypes];
	internal static byte[] aligns = new byte[MaxTypes];
	internal static Rectangle[] bounds = new Rectangle[MaxTypes];
	/// <summary>
	/// Twelve flags passed to the Past and AllDates forms; the other groups get the all-false times
	/// array.
	/// </summary>
	private static bool[] dates = new bool[] {true,true,true,true,true,true,true,true,true,true,true,true};
	private static bool[] times = new bool[12];
	private static AlarmsComparer alarmsComparer = new AlarmsComparer();
	public static ShowAlarm ShowAlarm;

	/// <summary>
	/// The lists must exist before ResetAlarms fills them, and the first ClearAlarms(bool) call
	/// inside ResetAlarms allocates the forms array.
	/// </summary>
	static AlarmManager()
	{
		for(int i=0; i<MaxTypes; i++)
		{
			lists[i] = new ArrayList();
		}
		LoadBounds();
		ResetAlarms(true);
	}

	/// <summary>
	/// Returns false only when the alarm is past, is not an unshown Anyway alarm, and the ClearPast
	/// policy drops it. The policy keeps it while it is less than an hour old (PastPassedHour),
	/// less than a minute old (PastNextMinute), still dated today (PastOnNextDay) or at most
	/// KeepAlarms days old (PastAfterDays). Example: an alarm 30 minutes old under PastPassedHour
	/// gives (int)-0.5 = 0, so it is kept. Any other non-PastDontClear policy drops it.
	/// </summary>
	public static bool IsToSetAlarm(AlarmInfo alarm)
	{
		TimeSpan ts = alarm.DTime-AlarmInfo.Now;
		ClearPast clear = ClearPast;
		return !(alarm.IsInPast && (!alarm.Anyway||alarm.IsShown) &&
			((clear != Local.PastDontClear) &&
				((clear != Local.PastPassedHour || (int)ts.TotalHours != 0)
					&& (clear != Local.PastNextMinute || (int)ts.TotalMinutes != 0) &&
					(clear != Local.PastOnNextDay || !alarm.IsThisDays) &&
					(clear != Local.PastAfterDays || -alarm.Days > KeepAlarms))));
	}

	/// <summary>
	/// Counts only entries that are both in use and kept, out of the group at index part.
	/// </summary>
	public static int GetAlarmCount(int part)
	{
		int result = 0;
		foreach(AlarmInfo alarm in lists[part])
		{
			if(alarm.UseIt && alarm.KeepInfo) result++;
		}
		return result;
	}

	public static void ClearShownAlarm(AlarmInfo info)
	{
		if(info.IsSpecial) info.ClearShown();
	}

	/// <summary>
	/// Runs at most once per day change. It clears the shown state of IsSpecial alarms in both the
	/// master copy and the group lists, then records today so the next call does nothing until the
	/// date advances.
	/// </summary>
	public static void ClearShownAlarms()
	{
		DateTime now = AlarmInfo.Today;
		if(now > clearDate)
		{
			for(int i=0; i<Alarms.Count; i++)
			{
				ClearShownAlarm((AlarmInfo)Alarms[i]);
			}
			foreach(ArrayList list in lists)
			{
				for(int i=0; i<list.Count; i++)
				{
					ClearShownAlarm((AlarmInfo)list[i]);
				}
			}
			clearDate = now;
		}
	}

	/// <summary>
	/// With full set, it saves current alarms, reloads them from disk and clears daily shown flags.
	/// Otherwise it only regroups the alarms in memory.
	/// </summary>
	public static void ResetAlarms(bool full)
	{
		ClearAlarms(full);
		SetAlarms(full);
		if(full) ClearShownAlarms();
	}

	/// <summary>
	/// Empties everything, then SetAlarms(false) rebuilds each group from blank padding rows only.
	/// </summary>
	public static void ClearAlarms()
	{
		CloseAlarms();
		foreach(ArrayList list in lists)
		{
			list.Clear();
		}
		lock(alarms)
		{
			alarms.Clear();
			SetAlarms(false);
		}
	}

	/// <summary>
	/// Removes the group's alarms from the master list, then empties and rebuilds every group,
	/// because SetAlarms refills all groups from the master list.
	/// </summary>
	public static void ClearAlarms(int index)
	{
		CloseAlarms();
		ArrayList dayAlarms = lists[index];
		lock(AlarmManager.alarms)
		{
			foreach(AlarmInfo info in dayAlarms)
			{
				AlarmManager.alarms.Remove(info);
			}
			foreach(ArrayList list in lists) list.Clear();
			SetAlarms(false);
		}
	}

	/// <summary>
	/// On the first call this only allocates the forms array. Later calls hide the forms,
	/// optionally save, and empty the group lists; SetAlarms would otherwise add duplicates.
	/// </summary>
	public static void ClearAlarms(bool save)
	{
		if(forms == null)
		{
			forms = new AlarmForm[MaxTypes];
		}
		else
		{
			CloseAlarms();
			if(save) SaveAlarms();
			foreach(ArrayList list in lists)
			{
				list.Clear();
			}
		}
	}

	/// <summary>
	/// The first matching flag decides the group, so the order of tests matters. Today and Past
	/// alarms that IsToSetAlarm rejects stay in the master list but get no group. Monitor locks are
	/// reentrant, so LoadAlarms can lock the same list again.
	/// </summary>
	public static void SetAlarms(bool load)
	{
		ArrayList alarms = AlarmManager.alarms;
		lock(alarms)
		{
			if(load) LoadAlarms();
			alarms.Sort(alarmsComparer);
			foreach(AlarmInfo info in alarms)
			{
				if(info.KeepInfo)
				{
					if(info.IsEveryDay) lists[(int)AlarmItem.Everyday].Add(info);
					else if(info.IsWorkDays) lists[(int)AlarmItem.WorkDays].Add(info);
					else if(info.IsHoliDays) lists[(int)AlarmItem.Weekends].Add(info);
					else if(info.IsDayOfWeek) lists[(int)AlarmItem.Sunday+info.DayOfWeek].Add(info);
					else if(info.IsThisDays) {if(IsToSetAlarm(info)) lists[(int)AlarmItem.Today].Add(info);}
					else if(info.IsPastDays) {if(IsToSetAlarm(info)) lists[(int)AlarmItem.Past].Add(info);}
					else if(info.IsTomorrow) lists[(int)AlarmItem.Tomorrow].Add(info);
					else lists[(int)AlarmItem.AllDates].Add(info);
				}
			}
			// Reference points for blank rows: today's time of day is added to the base dates of
			// repeating groups, Past blanks fall on yesterday at midnight, and AllDates blanks
			// fall two days ahead.
			DateTime nowDT = AlarmInfo.Now;
			DateTime nowDate = AlarmInfo.Today;
			TimeSpan nowTime = nowDT-nowDate;
			TimeSpan tomorrow = new TimeSpan(1,0,0,0);
			TimeSpan after = new TimeSpan(2,0,0,0);
			for(int i=0; i<MaxTypes; i++)
			{
				int count = lists[i].Count;
				// A group over twelve keeps all its entries, but its form is created with a count
				// of twelve.
				if(count > 12) count = 12;
				else
				{
					// Pads to twelve rows. Example: a group with 3 alarms gets 9 blank AlarmInfo
					// objects, added to both the group and the master list.
					int more = 12-count;
					DateTime dateTime = nowDT;
					switch(i)
					{
						case (int)AlarmItem.Today: dateTime = nowDT; break;
						case (int)AlarmItem.Tomorrow: dateTime = nowDT+tomorrow; break;
						case (int)AlarmItem.Past: dateTime = nowDate-tomorrow; break;
						case (int)AlarmItem.AllDates: dateTime = nowDT+after; break;
						case (int)AlarmItem.Everyday: dateTime = AlarmInfo.EveryDay+nowTime; break;
						case (int)AlarmItem.WorkDays: dateTime = AlarmInfo.WorkDays+nowTime; break;
						case (int)AlarmItem.Weekends: dateTime = AlarmInfo.HoliDays+nowTime; break;
						default: dateTime = AlarmInfo.Weekday(i)+nowTime; break;
					}
					for(int k=0; k<more; k++)
					{
						AlarmInfo info = new AlarmInfo(dateTime);
						lists[i].Add(info);
						alarms.Add(info);
					}
					count += more;
				}
				// Each form is built once, with the padded count. Later calls only hand it the new
				// list.
				if(forms[i] == null)
				{
					forms[i] = new AlarmForm("Clock.NET - Напоминалки. "+Local.strDays[i],Local.strChecks,(i==(int)AlarmItem.Past||i==(int)AlarmItem.AllDates?dates:times),lists[i],count);
				}
				else
				{
					forms[i].UpdateAlarms(lists[i]);
				}
			}
		}
	}

	/// <summary>
	/// File layout: 14 rectangles as four Int32 values each, 14 align bytes, sameAlign, then
	/// sameBound. Read errors are swallowed, so values read before the failure stay set. SaveBounds
	/// must write the same order.
	/// </summary>
	private static void LoadBounds()
	{
		string boundPath = Common.TestSchemeExt(Config.AlarmBoundsPath);
		if(!File.Exists(boundPath)) return;
		FileReader reader = null;
		try
		{
			reader = new FileReader(boundPath);
			for(int i=0; i<MaxTypes; i++)
			{
				bounds[i] = new Rectangle(
					reader.ReadInt32(),reader.ReadInt32(),
					reader.ReadInt32(),reader.ReadInt32());
			}
			for(int i=0; i<MaxTypes; i++)
			{
				aligns[i] = reader.ReadByte();
			}
			sameAlign = reader.ReadByte();
			sameBound = new Rectangle(
				reader.ReadInt32(),reader.ReadInt32(),
				reader.ReadInt32(),reader.ReadInt32());
		}
		catch {}
		if(reader != null) reader.Close();
	}

	public static void SaveBounds()
	{
		FileWriter writer = null;
		try
		{
			writer = new FileWriter(Common.TestSchemeExt(Config.AlarmBoundsPath));
			foreach(Rectangle bound in bounds)
			{
				writer.Write(bound.X);
				writer.Write(bound.Y);
				writer.Write(bound.Width);
				writer.Write(bound.Height);
			}
			foreach(byte align in aligns)
			{
				writer.Write(align);
			}
			writer.Write(sameAlign);
			writer.Write(sameBound.X);
			writer.Write(sameBound.Y);
			writer.Write(sameBound.Width);
			writer.Write(sameBound.Height);
		}
		catch {}
		if(writer != null) writer.Close();
	}

	/// <summary>
	/// File layout: a version byte, the clearDate ticks, then AlarmInfo records. The endless loop
	/// ends only when a read throws, normally at end of file, and the catch keeps the records read
	/// so far. The master list is cleared only after the header is read.
	/// </summary>
	private static void LoadAlarms()
	{
		string dataPath = Config.AlarmInfosPath;
		if(!File.Exists(dataPath)) return;
		FileReader reader = null;
		ArrayList alarms = AlarmManager.alarms;
		Monitor.Enter(alarms);
		try
		{
			reader = new FileReader(dataPath);
			byte version = reader.ReadByte();
			clearDate = new DateTime(reader.ReadInt64());
			alarms.Clear();
			while(true)
			{
				alarms.Add(new AlarmInfo(reader, version));
			}
		}
		catch {}
		Monitor.Exit(alarms);
		if(reader != null) reader.Close();
	}

	/// <summary>
	/// Writes version byte 252, which LoadAlarms passes on to each AlarmInfo. Today and Past alarms
	/// that IsToSetAlarm would drop are not written.
	/// </summary>
	public static void SaveAlarms()
	{
		FileWriter writer = null;
		try
		{
			writer = new FileWriter(Config.AlarmInfosPath);
			writer.Write((byte)252);
			writer.Write(clearDate.Ticks);
			foreach(AlarmInfo info in Alarms)
			{
				if(info.KeepInfo && (!(info.IsThisDays || info.IsPastDays) || IsToSetAlarm(info))) info.Save(writer);
			}
		}
		catch {}
		if(writer != null) writer.Close();
	}

	/// <summary>
	/// Returns the first visible group form, or null if none is visible.
	/// </summary>
	public static Form ShownForm
	{
		get
		{
			foreach(AlarmForm form in forms)
			{
				if(form.Visible) return form;
			}
			return null;
		}
	}

	/// <summary>
	/// Groups are rebuilt only when the form is hidden, so rows and padding reflect the current
	/// time when it opens. An already visible form is just activated.
	/// </summary>
	private static void ShowForm(AlarmForm formToShow)
	{
		if(formToShow != null)
		{
			if(!formToShow.Visible)
			{
				ResetAlarms(false);
				formToShow.Visible = true;
			}
			formToShow.Activate();
			formToShow.Owner = ownerForm;
		}
	}

	/// <summary>
	/// Compares by reference and returns -1 when no group holds the alarm. GetForm(-1) then yields
	/// null, so ShowForm does nothing.
	/// </summary>
	public static int GetGroup(AlarmInfo alarm)
	{
		for(int i=0; i<MaxTypes; i++)
		{
			foreach(AlarmInfo info in lists[i])
			{
				if(info == alarm) return i;
			}
		}
		return -1;
	}

	public static void ShowForm(AlarmInfo alarm)
	{
		ShowForm(GetGroup(alarm));
	}

	/// <summary>
	/// The name is matched without regard to case against the group titles in Local.strDays.
	/// </summary>
	public static void ShowForm(string name)
	{
		ShowForm(GetForm(name));
	}

	public static void ShowForm(int index)
	{
		ShowForm(GetForm(index));
	}

	private static Form ownerForm;
	/// <summary>
	/// Stored so forms shown later get the same owner; a form visible now is updated at once.
	/// </summary>
	public static void SetVisibleOwner(Form owner)
	{
		ownerForm = owner;
		Form form = ShownForm;
		if(form != null) form.Owner = owner;
	}

	/// <summary>
	/// Returns a shallow copy taken under the lock, so callers can iterate without holding it while
	/// the original changes.
	/// </summary>
	public static ArrayList Alarms
	{
		get
		{
			ArrayList alarms = AlarmManager.alarms;
			lock(alarms) return (ArrayList)alarms.Clone();
		}
	}

	public static bool BeginInText
	{
		get {return beginInText;}
		set {beginInText = value;}
	}

	public static bool NameInAlarm
	{
		get {return nameInAlarm;}
		set {nameInAlarm = value;}
	}

	public static bool SameBounds
	{
		get {return sameBounds;}
		set {sameBounds = value;}
	}

	public static byte SameAlign
	{
		get {return sameAlign;}
		set {sameAlign = value;}
	}

	public static Rectangle SameBound
	{
		get {return sameBound;}
		set {sameBound = value;}
	}

	/// <summary>
	/// The value goes through Common.ValidateValue with bounds 1 and 5; MaximumAlarms uses bounds 5
	/// and 12.
	/// </summary>
	public static byte MinimumAlarms
	{
		get {return minAlarms;}
		set {minAlarms = Common.ValidateValue(value, (byte)1, (byte)5);}
	}

	public static byte MaximumAlarms
	{
		get {return maxAlarms;}
		set {maxAlarms = Common.ValidateValue(value, (byte)5, (byte)12);}
	}

	private static void SetFormProperty(int index, string name, object objValue)
	{
		Common.SetProperty(GetForm(index), name, objValue);
	}

	public static void SetCalendarColors(MonthCalendar calendar)
	{
		SetCalendarColors((int)AlarmItem.Past, calendar);
		SetCalendarColors((int)AlarmItem.AllDates, calendar);
	}

	public static Color ThisDaysBack
	{
		set {SetFormBack((int)AlarmItem.Today,value);}
	}

	public static Color TomorrowBack
	{
		set {SetFormBack((int)AlarmItem.Tomorrow,value);}
	}

	public static Color EveryDayBack
	{
		set {SetFormBack((int)AlarmItem.Everyday,value);}
	}

	public static Color PastDaysBack
	{
		set {SetFormBack((int)AlarmItem.Past,value);}
	}

	public static Color SomeDaysBack
	{
		set {SetFormBack((int)AlarmItem.AllDates,value);}
	}

	/// <summary>
	/// Also colors the five weekday groups that follow Sunday, which relies on AlarmItem listing
	/// weekdays in order from Sunday.
	/// </summary>
	public static Color WorkDaysBack
	{
		set
		{
			SetFormBack((int)AlarmItem.WorkDays,value);
			for(int i=1; i<=5; i++) SetFormBack((int)AlarmItem.Sunday+i, value);
		}
	}

	public static Color HoliDaysBack
	{
		set
		{
			SetFormBack((int)AlarmItem.Weekends,value);
			SetFormBack((int)AlarmItem.Sunday,value);
			SetFormBack((int)AlarmItem.Saturday,value);
		}
	}

	public static bool CanSetFont
	{
		set {setTextsFont = value; SetTextsFont();}
	}

	/// <summary>
	/// Does nothing until CanSetFont is true. Own font wins; otherwise the message form's info font
	/// is used if SameTextFont is set, else null.
	/// </summary>
	public static void SetTextsFont()
	{
		if(setTextsFont)
		{
			SetFormsProperty("TextFont", ownTextFont?alarmsTextFont:(sameTextFont?AlarmMessageForm.InfoFont:null));
		}
	}

	public static bool SwapButtons
	{
		get {return swapButtons;}
		set {swapButtons = value;}
	}

	public static bool OwnTextFont
	{
		get {return ownTextFont;}
		// Setting true turns SameTextFont off; the assignment inside the if keeps at most one of
		// the two on.
		set {if(ownTextFont = value) sameTextFont = false; SetTextsFont();}
	}

	public static bool SameTextFont
	{
		get {return sameTextFont;}
		set {if(sameTextFont = value) ownTextFont = false; SetTextsFont();}
	}

	public static Font AlarmsTextFont
	{
		// Forms are updated only when Common.SetFont reports a change.
		set {if(Common.SetFont(ref alarmsTextFont, value)) SetTextsFont();}
	}

	public static Color FormsBack
	{
		set {SetFormsProperty("FormBack", value);}
	}

	public static Color FormsText
	{
		set {SetFormsProperty("FormText", value);}
	}

	public static Color MessagesBack
	{
		set {SetFormsProperty("DescBack", value);}
	}

	public static Color MessagesText
	{
		set {SetFormsProperty("DescFore", value);}
	}

	public static bool ShowSigns
	{
		set {SetFormsProperty("ShowSigns", value);}
	}

	public static Color OpenSign
	{
		set {SetFormsProperty("OpenSign",value);}
	}

	public static Color SoundSign
	{
		set {SetFormsProperty("SoundSign",value);}
	}

	public static Color AnywaySign
	{
		set {SetFormsProperty("AnywaySign",value);}
	}

	public static Color PriorMinText
	{
		set {SetFormsProperty("UpDnFore",value);}
	}

	public static bool ToolTips
	{
		set {SetFormsProperty("ToolTips",value);}
	}

	public static bool LeadAlarms
	{
		set {SetFormsProperty("LeadAlarms",value);}
	}

	public static bool PaintedForms
	{
		set {SetFormsProperty("PaintedForms",value);}
	}

	public static bool GradientBack
	{
		set {SetFormsProperty("GradientBack",value);}
	}

	public static bool ColorsCommon
	{
		set {SetFormsProperty("ColorsCommon",value);}
	}

	public static bool ColorsSystem
	{
		set {SetFormsProperty("ColorsSystem",value);}
	}

	public static bool AnywayCheck
	{
		set {SetFormsProperty("AnywayCheck",value);}
	}

	public static bool ThickBorder
	{
		set {SetFormsProperty("ThickBorder",value);}
	}

	public static string AnywayText
	{
		set {SetFormsProperty("AnywayText",value);}
	}

	public static string TimeFormat
	{
		set {SetFormsProperty("TimeFormat",value);}
	}

	public static FlatStyle AlarmCheckType
	{
		set {SetFormsProperty("CheckType",value);}
	}

	public static BorderStyle AlarmBoxType
	{
		set {SetFormsProperty("BoxType",value);}
	}

	public static ContextMenu ContextMenu
	{
		set {SetFormsProperty("ContextMenu", value);}
	}

	private static void SetFormBack(int index, Color color)
	{
		SetFormProperty(index, "FormBack", color);
	}

	private static void SetFormText(int index, Color color)
	{
		SetFormProperty(index, "FormText", color);
	}

	/// <summary>
	/// Applies to all fourteen forms, which must already exist.
	/// </summary>
	private static void SetFormsProperty(string name, object objValue)
	{
		for(int i=0; i<MaxTypes; i++)
		{
			SetFormProperty(i, name, objValue);
		}
	}

	private static void SetCalendarColors(int index, MonthCalendar calendar)
	{
		GetForm(index).SetCalendarColors(calendar);
	}

	/// <summary>
	/// Meant for repeated calls. The 60-second window (20 s late to 40 s early) together with the
	/// per-alarm flags makes each stage fire once.
	/// </summary>
	public static void LookForAlarm()
	{
		DateTime nowDT = AlarmInfo.Now;
		DateTime nowDate = AlarmInfo.Today;
		DayOfWeek dayOfWeek = nowDate.DayOfWeek;
		bool isWeekends = dayOfWeek == DayOfWeek.Sunday || dayOfWeek == DayOfWeek.Saturday;
		foreach(AlarmInfo info in Alarms)
		{
			if(info.UseIt && info.KeepInfo)
			{
				DateTime dateTime = info.DTime;
				if(info.IsSpecial)
				{
					// A repeating alarm goes on only if today matches its kind (weekend, work day,
					// every day or its weekday). Its date is then replaced by today plus its time
					// of day.
					if((!isWeekends || !info.IsHoliDays) &&
						(isWeekends || !info.IsWorkDays) &&
						!info.IsEveryDay && (!info.IsDayOfWeek || info.DayOfWeek != (int)dayOfWeek)) continue;
					dateTime = nowDate+dateTime.TimeOfDay;
				}
				bool showed = false;
				if(!info.HasInTime)
				{
					// Example: an alarm at 12:00:00 checked at 11:59:30 gives 30 seconds, inside
					// the window, so it fires. With HasNotUse set, that occurrence only clears the
					// flag.
					double totalSeconds = (dateTime-nowDT).TotalSeconds;
					if(totalSeconds > -20d &&
						totalSeconds < 40d)
					{
						info.SetInTime();
						if(info.HasNotUse) info.ClearNotUse();
						else ShowAlarm(info, false);
						showed = true;
					}
				}
				if(!showed && info.Prior != 0 && !info.HasInTime && !info.HasBefore)
				{
					// Early warning Prior minutes ahead, e.g. Prior 5 on 12:00 gives 11:55. Anyway
					// alarms also warn at any time between that point and the alarm.
					DateTime dtPrior = dateTime-new TimeSpan(0,info.Prior,0);
					double totalSeconds = (dtPrior-nowDT).TotalSeconds;
					if((totalSeconds > -20d && totalSeconds < 40d)
						|| info.Anyway && (nowDT > dtPrior && nowDT < dateTime))
					{
						info.SetBefore();
						ShowAlarm(info, true);
						showed = true;
					}
				}
				// A missed Anyway alarm that was never shown is shown late.
				if(!showed && info.Anyway && !info.IsShown && nowDT > dateTime)
				{
					info.SetIsUsed();
					ShowAlarm(info, false);
				}
			}
		}
	}

	/// <summary>
	/// Only hides the forms, and assumes the forms array is filled.
	/// </summary>
	public static void CloseAlarms()
	{
		foreach(AlarmForm form in forms)
		{
			if(form.Visible)
			{
				form.Visible = false;
			}
		}
	}

	public static AlarmForm GetForm(int index)
	{
		return index<0?null:forms[index];
	}

	public static int GetIndex(AlarmForm form)
	{
		return Array.IndexOf(forms, form);
	}

	public static AlarmForm GetForm(string name)
	{
		int index = GetIndex(name);
		return index<0?null:GetForm(index);
	}

	public static int GetIndex(string name)
	{
		for(int i=0; i<Local.strDays.Length; i++)
		{
			if(string.Compare(Local.strDays[i],name,true)==0) return i;
		}
		return -1;
	}
}
