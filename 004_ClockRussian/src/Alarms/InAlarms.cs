/*
 * Keeps the alarm list and shows it in fourteen alarm forms, one per group of alarms. On first use
 * the static constructor loads the saved form bounds and then calls ResetAlarms(true), which reads
 * the alarms file, sorts the alarms by time and sorts them into group lists. Each list is padded
 * to twelve entries with blank alarms, and each list is bound to its AlarmForm. The shared alarms
 * list is locked with Monitor whenever it changes. Readers such as LookForAlarm and SaveAlarms
 * work on the copy returned by Alarms. Appearance setters pass each value to every form by
 * property name.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Collections;

/// <summary>
/// Orders AlarmInfo objects by DTime so that Sort in SetAlarms leaves every group list in time
/// order; both arguments must be AlarmInfo.
/// </summary>
internal class AComparer : IComparer {
    public int Compare(object obj1, object obj2) {
        AlarmInfo one = obj1 as AlarmInfo;
        AlarmInfo two = obj2 as AlarmInfo;
        return(DateTime.Compare(one.DTime, two.DTime));
    }
}

/// <summary>
/// Slots 0 to 6 hold fixed groups and slots 7 to 13 hold one weekday each as 7 plus the DayOfWeek
/// value, so Sunday is 7 and Saturday is 13; lists, forms, bounds and aligns all share this
/// indexing.
/// </summary>
internal static class InAlarms {
    private const int MaxTypes = 7 + 7;
    private static byte minAlarms = 2;
    private static byte maxAlarms = 7;
    public static int KeepAlarms = 7;
    private static bool sameBounds;
    private static bool beginInText;
    private static bool nameInAlarm = true;
    private static bool swapButtons;
    private static bool ownTextFont;
    private static bool sameTextFont;
    private static bool setTextsFont;
    private static Font alarmsTextFont;
    /// <summary>
    /// Marks the last day on which shown flags were cleared; it is saved with the alarms so the
    /// daily clearing runs once per day.
    /// </summary>
    private static DateTime clearDate = AlarmInfo.Today;
    public static ClearPast ClearPast = Local.ClearAlarms;
    private static byte sameAlign;
    private static Rectangle sameBound;
    private static AlarmForm[] forms;
    internal static ArrayList alarms = new ArrayList();
    private static ArrayList[] lists = new ArrayList[MaxTypes];
    internal static byte[] aligns = new byte[MaxTypes];
    internal static Rectangle[] bounds = new Rectangle[MaxTypes];
    private static AComparer alarmsComparer = new AComparer();
    public static ShowAlarm ShowAlarm;
    private static Form ownerForm;

    /// <summary>
    /// The lists must exist before ResetAlarms runs, because it fills them.
    /// </summary>
    static InAlarms() {
        for (int index = 0; index < MaxTypes; ++index)
            lists[index] = new ArrayList();
        LoadBounds();
        ResetAlarms(true);
    }

    /// <summary>
    /// Returns false only for a past alarm that is not Anyway, or is already shown, when the
    /// ClearPast policy says to drop it. Under PastPassedHour an alarm 59 minutes old gives
    /// TotalHours of about -0.98, which casts to 0, so it is kept. Under PastAfterDays, with
    /// KeepAlarms at 7, an alarm with Days of -8 is dropped because 8 &gt; 7.
    /// </summary>
    public static bool IsToSetAlarm(AlarmInfo alarm) {
        TimeSpan diffTime = alarm.DTime - AlarmInfo.Now;
        ClearPast clear = ClearPast;
        if (alarm.IsInPast && (!alarm.Anyway || alarm.IsShown) && clear != Local.PastDontClear &&
                (clear != Local.PastPassedHour || (int)diffTime.TotalHours != 0) &&
                (clear != Local.PastNextMinute || (int)diffTime.TotalMinutes != 0) &&
                (clear != Local.PastOnNextDay || !alarm.IsThisDays) &&
                (clear != Local.PastAfterDays || -alarm.Days > KeepAlarms))
            return(false);
        return(true);
    }

    /// <summary>
    /// Counts only alarms that are both enabled and kept, so blank padding entries are counted only
    /// if their flags say so.
    /// </summary>
    public static int GetAlarmCount(int part) {
        int count = 0;
        IEnumerator e = lists[part].GetEnumerator();
        while (e.MoveNext()) {
            AlarmInfo alarm = (AlarmInfo)e.Current;
            if (alarm.UseIt && alarm.KeepInfo)
                count++;
        }
        return(count);
    }

    public static void ClearShownAlarm(AlarmInfo info) {
        if (info.IsSpecial)
            info.ClearShown();
    }

    /// <summary>
    /// Runs once per new day: when Today passes clearDate, the shown flags of special alarms are
    /// cleared in the snapshot and in every group list, and then clearDate moves forward.
    /// </summary>
    public static void ClearShownAlarms() {
        DateTime toDay = AlarmInfo.Today;
        if (toDay > clearDate) {
            IEnumerator e = InAlarms.Alarms.GetEnumerator();
            while (e.MoveNext())
                ClearShownAlarm((AlarmInfo)e.Current);

            foreach (ArrayList list in lists)
                for (int k = 0; k < list.Count; k++)
                    ClearShownAlarm((AlarmInfo)list[k]);
            clearDate = toDay;
        }
    }

    /// <summary>
    /// With full set, the alarms are saved, reloaded from file and the daily shown flags refreshed;
    /// with full unset, the group lists are only rebuilt from memory.
    /// </summary>
    public static void ResetAlarms(bool full) {
        ClearAlarms(full);
        SetAlarms(full);
        if (full)
            ClearShownAlarms();
    }

    /// <summary>
    /// Empties everything and rebuilds the groups, so each form ends up with twelve fresh blank
    /// alarms; the lock is reentrant, so SetAlarms can take it again.
    /// </summary>
    public static void ClearAlarms() {
        CloseAlarms();
        foreach (ArrayList list in lists)
            list.Clear();
        ArrayList all = alarms;
        Monitor.Enter(all);
            alarms.Clear();
            SetAlarms(false);
        Monitor.Exit(all);
    }

    /// <summary>
    /// Removes the alarms of one group from the master list, then rebuilds all groups from the
    /// alarms that remain.
    /// </summary>
    public static void ClearAlarms(int index) {
        CloseAlarms();
        IEnumerator e = lists[index].GetEnumerator();
        ArrayList all = alarms;
        Monitor.Enter(all);
        while (e.MoveNext()) {
            all.Remove((AlarmInfo)e.Current);
        }
        foreach (ArrayList list in lists)
            list.Clear();
        SetAlarms(false);
        Monitor.Exit(all);
    }

    /// <summary>
    /// The first call, from the static constructor, only allocates the forms array; later calls
    /// hide the forms, optionally save, and empty the group lists before they are refilled.
    /// </summary>
    public static void ClearAlarms(bool save) {
        if (forms == null) {
            forms = new AlarmForm[MaxTypes];
        } else {
            CloseAlarms();
            if (save)
                SaveAlarms();
            foreach (ArrayList list in lists)
                list.Clear();
        }
    }

    /// <summary>
    /// Holds the master list lock for the whole rebuild so that LookForAlarm's snapshot never sees
    /// a half-built state.
    /// </summary>
    public static void SetAlarms(bool load) {
        AlarmInfo alarm;
        int i;
        DateTime date;
        ArrayList list = alarms;
        Monitor.Enter(list);

        if (load)
            LoadAlarms();
        list.Sort(alarmsComparer);
        IEnumerator e = list.GetEnumerator();
        while (e.MoveNext()) {
            alarm = (AlarmInfo)e.Current;
            // Recurring kinds are tested before dated ones. Dated alarms for today and past alarms
            // go through IsToSetAlarm, so expired ones are left out of their groups.
            if (alarm.KeepInfo)
                if (alarm.IsEveryDay)
                    lists[2].Add(alarm);
                else if (alarm.IsWorkDays)
                    lists[3].Add(alarm);
                else if (alarm.IsHoliDays)
                    lists[4].Add(alarm);
                else if (alarm.IsDayOfWeek)
                    lists[7 + alarm.DayOfWeek].Add(alarm);
                else if (alarm.IsThisDays) {
                    if (IsToSetAlarm(alarm))
                        lists[0].Add(alarm);
                } else if (alarm.IsPastDays) {
                    if (IsToSetAlarm(alarm))
                        lists[6].Add(alarm);
                } else if (alarm.IsTomorrow)
                    lists[1].Add(alarm);
                else
                    lists[5].Add(alarm);
        }

        DateTime now = AlarmInfo.Now;
        DateTime today = AlarmInfo.Today;
        TimeSpan diffToday = now - today;
        TimeSpan aDay = new TimeSpan(1, 0, 0, 0);
        TimeSpan twoDays = new TimeSpan(2, 0, 0, 0);
        // Every form shows exactly twelve rows. If a group holds 3 alarms, 9 blank alarms are
        // added both to that group and to the master list; a group with more than 12 is shown with
        // a count of 12.
        for (i = 0; i < MaxTypes; i++) {
            int count = lists[i].Count;
            if (count > 12)
                count = 12;
            else {
                int missing = 12 - count;
                date = now;
                // Blank alarms get a date that fits their group: tomorrow, yesterday, two days
                // ahead, or the group's base date plus the current time of day.
                if (i < 7)
                    switch (i) {
                    case 1:
                        date = now + aDay;
                        break;
                    case 6:
                        date = today - aDay;
                        break;
                    case 5:
                        date = now + twoDays;
                        break;
                    case 2:
                        date = AlarmInfo.EveryDay + diffToday;
                        break;
                    case 3:
                        date = AlarmInfo.WorkDays + diffToday;
                        break;
                    case 4:
                        date = AlarmInfo.HoliDays + diffToday;
                        break;
                    }
                else
                    date = AlarmInfo.Weekday(i) + diffToday;

                for (int j = 0; j < missing; j++) {
                    alarm = new AlarmInfo(date);
                    lists[i].Add(alarm);
                    list.Add(alarm);
                }
                count += missing;
            }
            // Forms are created once and only rebound afterwards; slots 5 and 6 get every check
            // flag set to true.
            if (forms[i] == null)
                forms[i] = new AlarmForm("Clock.NET - Alarms. " + Local.strDays[i], Local.strChecks, Array.ConvertAll(Local.strChecks, check => i == 6 || i == 5), lists[i], count);
            else
                forms[i].UpdateAlarms(lists[i]);
        }
        Monitor.Exit(list);
    }

    /// <summary>
    /// Reads fourteen rectangles, fourteen alignment bytes, then the shared alignment and shared
    /// rectangle, in the same order that SaveBounds writes them. If the file is short or broken,
    /// the read stops silently and the remaining entries keep their current values.
    /// </summary>
    private static void LoadBounds() {
        string path = Common.TestSchemeExt(Config.AlarmBoundsPath);
        FileReader reader = null;
        if (!File.Exists(path)) return;
        try {
            reader = new FileReader(path);
            int j = 0;
            while (j < MaxTypes)
                bounds[j++] = new Rectangle(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
            j = 0;
            while (j < MaxTypes)
                aligns[j++] = reader.ReadByte();
            sameAlign = reader.ReadByte();
            sameBound = new Rectangle(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
        } catch {
        }
        if (reader != null)
            reader.Close();
    }

    /// <summary>
    /// The write order must match LoadBounds exactly, or the saved bounds are read back into the
    /// wrong slots.
    /// </summary>
    public static void SaveBounds() {
        FileWriter writer = null;
        try {
            writer = new FileWriter(Common.TestSchemeExt(Config.AlarmBoundsPath));
            foreach (Rectangle rect in bounds) {
                writer.Write(rect.X);
                writer.Write(rect.Y);
                writer.Write(rect.Width);
                writer.Write(rect.Height);
            }
            foreach (byte align in aligns)
                writer.Write(align);
            writer.Write(sameAlign);
            writer.Write(sameBound.X);
            writer.Write(sameBound.Y);
            writer.Write(sameBound.Width);
            writer.Write(sameBound.Height);
        } catch {
        }
        if (writer != null)
            writer.Close();
    }

    /// <summary>
    /// The file holds a version byte, the clearDate ticks, and then AlarmInfo records until a read
    /// throws, which ends the loop. The list is cleared only after the header has been read.
    /// </summary>
    private static void LoadAlarms() {
        ArrayList list = alarms;
        string path = Config.AlarmInfosPath;
        if (!File.Exists(path)) return;
        FileReader reader = null;
        Monitor.Enter(list);
        try {
            reader = new FileReader(path);
            byte version = reader.ReadByte();
            clearDate = new DateTime(reader.ReadInt64());
            list.Clear();
            while (true)
                list.Add(new AlarmInfo(reader, version));
        } catch {
        }
        Monitor.Exit(list);
        if (reader != null)
            reader.Close();
    }

    /// <summary>
    /// Writes version 1 and clearDate. Kept dated alarms that IsToSetAlarm would drop are left out,
    /// so expired alarms disappear from the file.
    /// </summary>
    public static void SaveAlarms() {
        FileWriter writer = null;
        try {
            writer = new FileWriter(Config.AlarmInfosPath);
            writer.Write((byte)1);
            writer.Write(clearDate.Ticks);
            IEnumerator e = Alarms.GetEnumerator();
            while (e.MoveNext()) {
                AlarmInfo alarm = (AlarmInfo)e.Current;
                if (alarm.KeepInfo && (alarm.IsThisDays || alarm.IsPastDays) && !IsToSetAlarm(alarm))
                    continue;
                else if (alarm.KeepInfo)
                    alarm.Save(writer);
            }
        } catch {
        }
        if (writer != null)
            writer.Close();
    }

    /// <summary>
    /// Returns the first visible form in slot order, or null if none is visible.
    /// </summary>
    public static Form ShownForm {
        get {
            foreach (AlarmForm form in forms) {
                if (form.Visible)
                    return(form);
            }
            return(null);
        }
    }

    /// <summary>
    /// A hidden form is refreshed from memory before it is shown; a visible one is only activated.
    /// The owner is set each time.
    /// </summary>
    private static void ShowForm(AlarmForm formToShow) {
        if (formToShow != null) {
            if (!formToShow.Visible) {
                ResetAlarms(false);
                formToShow.Visible = true;
            }
            formToShow.Activate();
            formToShow.Owner = ownerForm;
        }
    }

    /// <summary>
    /// Searches by reference, so only the same AlarmInfo object matches. It returns -1 when the
    /// alarm is in no group, and then ShowForm does nothing.
    /// </summary>
    public static int GetGroup(AlarmInfo alarm) {
        for (int k = 0; k < MaxTypes; ++k) {
            IEnumerator e = lists[k].GetEnumerator();
            while (e.MoveNext()) {
                if ((AlarmInfo)e.Current == alarm)
                    return(k);
            }
        }
        return(-1);
    }

    public static void ShowForm(AlarmInfo alarm) {
        ShowForm(GetGroup(alarm));
    }

    public static void ShowForm(string name) {
        ShowForm(GetForm(name));
    }

    public static void ShowForm(int index) {
        ShowForm(GetForm(index));
    }

    public static void SetVisibleOwner(Form owner) {
        ownerForm = owner;
        Form form = ShownForm;
        if (form != null)
            form.Owner = owner;
    }

    public static bool BeginInText { get { return(beginInText); } set { beginInText = value; } }
    public static bool NameInAlarm { get { return(nameInAlarm); } set { nameInAlarm = value; } }

    private static void SetFormsProperty(string name, object item) {
        for (int i = 0; i < MaxTypes; i++)
            SetFormProperty(i, name, item);
    }

    private static void SetFormProperty(int index, string name, object item) {
        Common.SetProperty(GetForm(index), name, item);
    }

    private static void SetFormBack(int index, Color color) {
        SetFormProperty(index, "FormBack", color);
    }

    private static void SetFormText(int index, Color color) {
        SetFormProperty(index, "FormText", color);
    }

    private static void SetCalendarColors(int index, MonthCalendar calendar) {
        GetForm(index).SetCalendarColors(calendar);
    }

    /// <summary>
    /// Compares each enabled, kept alarm against the current time. Recurring alarms that do not
    /// apply today are skipped, and the rest are moved to today's date.
    /// </summary>
    public static void LookForAlarm() {
        DateTime date;
        AlarmInfo alarm;
        DateTime now = AlarmInfo.Now;
        DateTime today = AlarmInfo.Today;
        DayOfWeek dayOfWeek = today.DayOfWeek;
        bool isWeekend = dayOfWeek == DayOfWeek.Sunday || dayOfWeek == DayOfWeek.Saturday;
        IEnumerator e = Alarms.GetEnumerator();
        while (e.MoveNext()) {
            alarm = (AlarmInfo)e.Current;
            if (alarm.UseIt && alarm.KeepInfo) {
                date = alarm.DTime;
                if (alarm.IsSpecial) {
                    if ((!isWeekend || !alarm.IsHoliDays) &&
                            (isWeekend || !alarm.IsWorkDays) &&
                            (!alarm.IsEveryDay) && (!alarm.IsDayOfWeek || alarm.DayOfWeek != (int)dayOfWeek))
                        continue;
                    date = today + date.TimeOfDay;
                }
                bool alarmSet = false;
                // The window runs from 20 seconds before to 40 seconds after the due time. For an
                // alarm due at 08:00, a check at 07:59:30 gives 30 and fires, while a check at
                // 08:00:25 gives -25 and misses. A HasNotUse alarm only has that flag cleared,
                // without being shown.
                if (!alarm.HasInTime) {
                    double totalSeconds = (date - now).TotalSeconds;
                    if (totalSeconds > -20 && totalSeconds < 40) {
                        alarm.SetInTime();
                        if (alarm.HasNotUse) {
                            alarm.ClearNotUse();
                        } else {
                            ShowAlarm(alarm, false);
                        }
                        alarmSet = true;
                    }
                }
                // The early notice fires Prior minutes before the due time and uses the same
                // window. An Anyway alarm also fires at any time between the notice time and the
                // due time.
                if (!alarmSet && alarm.Prior != 0 && !alarm.HasInTime && !alarm.HasBefore) {
                    DateTime priorDate = date - new TimeSpan(0, alarm.Prior, 0);
                    double totalSeconds = (priorDate - now).TotalSeconds;
                    if (totalSeconds > -20 && (totalSeconds < 40 || alarm.Anyway && now > priorDate && now < date)) {
                        alarm.SetBefore();
                        ShowAlarm(alarm, true);
                        alarmSet = true;
                    }
                }
                // An Anyway alarm that was missed and never shown is shown late, once, after its
                // time has passed.
                if (!alarmSet && alarm.Anyway && !alarm.IsShown && now > date) {
                    alarm.SetIsUsed();
                    ShowAlarm(alarm, false);
                }
            }
        }
    }

    public static void CloseAlarms() {
        foreach (AlarmForm form in forms) {
            if (form.Visible) {
                form.Visible = false;
            }
        }
    }

    /// <summary>
    /// A negative index gives null, so a failed lookup passes null straight to ShowForm.
    /// </summary>
    public static AlarmForm GetForm(int index) {
        if (index < 0) return(null);
        return(forms[index]);
    }

    public static int GetIndex(AlarmForm form) {
        return(Array.IndexOf(forms, form));
    }

    public static AlarmForm GetForm(string name) {
        int index = GetIndex(name);
        if (index < 0) return(null);
        return(GetForm(index));
    }

    /// <summary>
    /// Matches the group name against Local.strDays without regard to case; the position found is
    /// the form's slot.
    /// </summary>
    public static int GetIndex(string name) {
        for (int i = 0; i < Local.strDays.Length; i++) {
            if (String.Compare(Local.strDays[i], name, true) == 0)
                return(i);
        }
        return(-1);
    }

    /// <summary>
    /// Returns a copy taken under the lock, so callers can enumerate it while SetAlarms changes the
    /// master list.
    /// </summary>
    public static ArrayList Alarms {
        get {
            ArrayList list = alarms;
            Monitor.Enter(list);
            object copy = list.Clone();
            Monitor.Exit(list);
            return((ArrayList)copy);
        }
    }

    public static bool SameBounds {
        get {
            return(sameBounds);
        }
        set {
            sameBounds = value;
        }
    }

    public static byte SameAlign {
        get {
            return(sameAlign);
        }
        set {
            sameAlign = value;
        }
    }

    public static bool SwapButtons {
        get {
            return(swapButtons);
        }
        set {
            swapButtons = value;
        }
    }

    public static Rectangle SameBound {
        get {
            return(sameBound);
        }
        set {
            sameBound = value;
        }
    }

    public static byte MinimumAlarms {
        get { return(minAlarms); }
        // The value is passed through Common.ValidateValue with the bounds 1 and 5; MaximumAlarms
        // uses 5 and 12.
        set { minAlarms = Common.ValidateValue(value, (byte)1, (byte)5); }
    }

    public static byte MaximumAlarms {
        get { return(maxAlarms); }
        set { maxAlarms = Common.ValidateValue(value, (byte)5, (byte)12); }
    }

    public static void SetCalendarColors(MonthCalendar calendar) {
        SetCalendarColors(6, calendar);
        SetCalendarColors(5, calendar);
    }

    public static Color ThisDaysBack {
        set {
            SetFormBack(0, value);
        }
    }

    public static Color TomorrowBack {
        set {
            SetFormBack(1, value);
        }
    }

    public static Color EveryDayBack {
        set {
            SetFormBack(2, value);
        }
    }

    public static Color PastDaysBack {
        set {
            SetFormBack(6, value);
        }
    }

    public static Color SomeDaysBack {
        set {
            SetFormBack(5, value);
        }
    }

    /// <summary>
    /// Slot 3 and weekday slots 8 to 12, which are Monday to Friday, share the work-day colour.
    /// </summary>
    public static Color WorkDaysBack {
        set {
            SetFormBack(3, value);
            for (int day = 1; day <= 5; day++) {
                SetFormBack(7 + day, value);
            }
        }
    }

    /// <summary>
    /// Slot 4 and weekday slots 7 and 13, which are Sunday and Saturday, share the holiday colour.
    /// </summary>
    public static Color HoliDaysBack {
        set {
            SetFormBack(4, value);
            SetFormBack(7, value);
            SetFormBack(7 + 6, value);
        }
    }

    public static bool CanSetFont { set { setTextsFont = value; SetTextsFont(); } }

    /// <summary>
    /// Nothing is applied until CanSetFont is true. The own font wins, then the shared message
    /// font, else null.
    /// </summary>
    public static void SetTextsFont() {
        if (setTextsFont)
            SetFormsProperty("TextFont", ownTextFont ? alarmsTextFont : sameTextFont ? MessageForm.InfoFont : null);
    }

    /// <summary>
    /// Own font and shared font exclude each other: turning either one on turns the other off.
    /// </summary>
    public static bool OwnTextFont { get { return(ownTextFont); } set { if (ownTextFont = value) sameTextFont = false; SetTextsFont(); } }
    public static bool SameTextFont { get { return(sameTextFont); } set { if (sameTextFont = value) ownTextFont = false; SetTextsFont(); } }
    public static Font AlarmsTextFont { set { if (Common.SetFont(ref alarmsTextFont, value)) SetTextsFont(); } }
    public static Color FormsBack { set { SetFormsProperty("FormBack", value); } }
    public static Color FormsText { set { SetFormsProperty("FormText", value); } }
    public static Color MessagesBack { set { SetFormsProperty("DescBack", value); } }
    public static Color MessagesText { set { SetFormsProperty("DescFore", value); } }
    public static bool ShowSigns { set { SetFormsProperty("ShowSigns", value); } }
    public static Color OpenSign { set { SetFormsProperty("OpenSign", value); } }
    public static Color SoundSign { set { SetFormsProperty("SoundSign", value); } }
    public static Color AnywaySign { set { SetFormsProperty("AnywaySign", value); } }
    public static Color PriorMinText { set { SetFormsProperty("UpDnFore", value); } }
    public static bool ToolTips { set { SetFormsProperty("ToolTips", value); } }
    public static bool PaintedForms { set { SetFormsProperty("PaintedForms", value); } }
    public static bool GradientBack { set { SetFormsProperty("GradientBack", value); } }
    public static bool ColorsCommon { set { SetFormsProperty("ColorsCommon", value); } }
    public static bool ColorsSystem { set { SetFormsProperty("ColorsSystem", value); } }
    public static bool AnywayCheck { set { SetFormsProperty("AnywayCheck", value); } }
    public static bool ThickBorder { set { SetFormsProperty("ThickBorder", value); } }
    public static string AnywayText { set { SetFormsProperty("AnywayText", value); } }
    public static string TimeFormat { set { SetFormsProperty("TimeFormat", value); } }
    public static FlatStyle AlarmCheckType { set { SetFormsProperty("CheckType", value); } }
    public static BorderStyle AlarmBoxType { set { SetFormsProperty("BoxType", value); } }
    public static ContextMenu ContextMenu { set { SetFormsProperty("ContextMenu", value); } }
}
