/*
 * Holds one alarm: its time, the warning lead in minutes, a description, a sound file and a file
 * to open, plus a bit-flag State recording which warnings have fired. Dates in the year 2000 stand
 * for repeating alarms rather than real dates: month 1 means every day, 2 work days, 3 holidays,
 * and 6 through 12 a weekday. Instances round-trip through Save and the BinaryReader constructor
 * in one fixed field order, and AlarmsComparer sorts them by DTime. The static Now and Today
 * switch to Common's clock while ShiftedAlarms is true.
 */
using System;
using System.IO;


class AlarmInfo
{
    // Alarm states

    const byte before = 1;
    const byte inTime = 2;
    const byte isUsed = 4;
    /// <summary>
    /// masked combines the three display flags, 1|2|4 = 7; notUse (8) is kept outside it.
    /// </summary>
    const byte masked = before | inTime | isUsed;

    const byte notUse = 8;
    /// <summary>
    /// clearU = 247 removes only notUse. clearF = 255-7-8 = 240 removes all four low flags, so
    /// ClearShown also resets notUse.
    /// </summary>
    const byte clearU = 255 - notUse;
    const byte clearF = 255 - masked - notUse;

    public byte State;       // Implementation state

    public byte Prior;       // Minutes to warn before
    public bool UseIt;       // Warn by play sound
    public bool Anyway;      // Do Anyway
    public bool Replay;
    public bool ForOne;

    public string Descr;     // set to string.Empty
    public string Sound;     // Filename to warn by play
    public string OpenF;     // Filename to run anyway

    System.DateTime dTime;   // DateTime of Alarm

    /// <summary>
    /// The default lead passed by the one-argument constructor.
    /// </summary>
    public static byte PriorTime  = 5; // Minutes to warn before
    public static byte RoundTime  = 5;
    public static byte TimePlusA  = 10; // Minutes
    public static byte TimePlusB  = 20; // Minutes
    public static byte TimePlusC  = 30; // Minutes
    public static byte TimePlusD  = 60; // Minutes

    public static bool ShiftedAlarms = false;

    public static DateTime Now
    {
        get
        {
            return ShiftedAlarms ? Common.Now : System.DateTime.Now;
        }
    }
    public static DateTime Today
    {
        get
        {
            return ShiftedAlarms ? Common.Today : System.DateTime.Today;
        }
    }

    // Constructors ..

    public AlarmInfo(System.DateTime dtime) : this(dtime, 
                            AlarmInfo.PriorTime, string.Empty) {}

    public AlarmInfo(System.DateTime dtime, byte prior, string descr)
    {
        this.DTime = dtime;
        this.Prior = prior;
        this.UseIt = false;
        this.Anyway = false;
        this.Replay = false;
        this.ForOne = false;

        this.State = 0;
        // descr must not be null, because Trim is called on it.
        this.Descr = descr.Trim();
        this.Sound = this.OpenF = string.Empty;
    }
    public AlarmInfo(BinaryReader br, byte version)
    {
        this.Prior = br.ReadByte();
        this.UseIt = br.ReadBoolean();
        this.State = br.ReadByte();
        this.Anyway = br.ReadBoolean();

        // Replay and ForOne are read only for version 252 or lower; for other versions they keep
        // their default false.
        if ( version <= 252 )
        {
            this.Replay = br.ReadBoolean();
            this.ForOne = br.ReadBoolean();
        }
        this.Sound = br.ReadString();
        this.Descr = br.ReadString();
        this.OpenF = br.ReadString();

        // Loaded ticks go through the DTime setter, so the seconds are rounded here as well.
        this.DTime = new System.DateTime(br.ReadInt64());
    }
    // Methods //

    public void Save(BinaryWriter bw)
    {
        // This write order must match the read order in the BinaryReader constructor field for
        // field.
        bw.Write(this.Prior);
        bw.Write(this.UseIt);
        bw.Write(this.State);
        bw.Write(this.Anyway);
        bw.Write(this.Replay);
        bw.Write(this.ForOne);

        bw.Write(this.Sound);
        bw.Write(this.Descr);
        bw.Write(this.OpenF);

        bw.Write(this.DTime.Ticks);
    }
    // Date & Time & State ...

    public static DateTime Weekday(int index)
    {
        // Only one wrap is done, so indexes 0 to 13 map to June through December 2000; for
        // example, 8 becomes 1, which is 1 July 2000.
        if ( index >= 7 )
             index -= 7;

        return new DateTime(2000,6 + index,1);
    }

    public int DayOfWeek
    {
        // Meaningful only for weekday entries, where June 2000 gives 0.
        get { return this.DTime.Month - 6; }
    }
    public bool IsSpecial
    {
        get { return this.DTime.Year == 2000 ; }
    }
    public bool IsDayOfWeek
    {
        get { return this.IsSpecial ? this.DTime.Month >= 6 : false; }
    }
    public static DateTime EveryDay
    {
        get { return new DateTime (2000,1,1); }
    }
    public static DateTime WorkDays
    {
        get { return new DateTime (2000,2,1); }
    }
    public static DateTime HoliDays
    {
        get { return new DateTime (2000,3,1); }
    }
    public bool IsEmpty
    {
        // A description of just "-" also counts as empty.
        get { return Common.IsEmpty(this.Descr) || this.Descr == "-" ; }
    }
    public bool IsInPast
    {
        // Repeating entries in year 2000 are never treated as past.
        get { return this.IsSpecial ? false : this.DTime < Now ; }
    }
    public bool HasSound
    {
        get { return !Common.IsEmpty(this.Sound) && Common.FileExists(this.Sound); }
    }
    public bool HasToOpen
    {
        get { return !Common.IsEmpty(this.OpenF) && Common.FileExists(this.OpenF); }
    }
    public bool KeepInfo
    {
        // An alarm is worth keeping if it has text, or a sound or open file that exists on disk.
        get { return !this.IsEmpty || this.HasSound || this.HasToOpen; }
    }
    public bool IsThisDays
    {
        get { return this.IsSpecial ? false : this.Days == 0 ; }
    }
    public bool IsTomorrow
    {
        get { return this.IsSpecial ? false : this.Days == 1 ; }
    }
    public bool IsPastDays
    {
        get { return this.IsSpecial ? false : this.Days <  0 ; }
    }
    public bool IsSomeDays
    {
        get { return this.IsSpecial ? false : this.Days > 1 ; }
    }
    public bool IsInFuture
    {
        get { return this.IsSpecial ? false : this.Days > 0 ; }
    }
    public bool IsEveryDay
    {
        get { return this.IsSpecial ? this.DTime.Month == 1 : false ; }
    }
    public bool IsWorkDays
    {
        get { return this.IsSpecial ? this.DTime.Month == 2 : false ; }
    }
    public bool IsHoliDays
    {
        get { return this.IsSpecial ? this.DTime.Month == 3 : false ; }
    }
    public bool HasBefore
    {
        get { return ( ( this.State & before ) != 0 ) ; }
    }
    public bool HasInTime
    {
        get { return ( ( this.State & inTime ) != 0 ) ; }
    }
    public bool HasIsUsed
    {
        get { return ( ( this.State & isUsed ) != 0 ) ; }
    }
    public bool HasNotUse
    {
        get { return ( ( this.State & notUse ) != 0 ) ; }
    }
    public void SetBefore()
    {
        this.State |= before;
    }
    public void SetInTime()
    {
        this.State |= inTime;
    }
    public void SetIsUsed()
    {
        this.State |= isUsed;
    }
    public void DontUseIt()
    {
        this.State |= notUse;
    }
    public bool IsShown
    {
        get { return (this.State & masked) != 0 ; }
    }
    public bool IsBefore
    {
        // True only when, among the three display flags, before alone is set; for example, State 1
        // or 9 gives true and State 3 gives false.
        get { return (this.State & masked) == before ; }
    }
    public void ClearShown()
    {
        this.State &= clearF; 
    }
    public void ClearNotUse()
    {
        this.State &= clearU; 
    }
    public System.DateTime DTime
    {
        get { return this.dTime; }
        // Seconds are always set to 10; for example, 12:30:47 plus (10-47) seconds gives 12:30:10.
        // Milliseconds are not touched.
        set { this.dTime = value.AddSeconds(10 - value.Second); }
    }
    public double Days
    {
        // Compares dates only, so an alarm tomorrow at any hour gives 1.0. The IsThisDays,
        // IsTomorrow, IsPastDays, IsSomeDays and IsInFuture properties all test this value.
        get { return (this.DTime.Date - AlarmInfo.Today).TotalDays; }
    }
}
class AlarmsComparer : System.Collections.IComparer
{
    public int Compare(object obj1, object obj2)
    {
        // Both objects must be AlarmInfo instances, because the as casts are dereferenced
        // directly.
        return System.DateTime.Compare((obj1 as AlarmInfo).DTime,(obj2 as AlarmInfo).DTime);
    }
}
