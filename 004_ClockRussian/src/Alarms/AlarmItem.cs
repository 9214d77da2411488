/// <summary>
/// Номера списков напоминалок (как AlarmDays), дни недели - с 7 в порядке DayOfWeek
/// </summary>
enum AlarmItem : byte
{
	Everyday, Today, Tomorrow, WorkDays, Weekends, AllDates, Past,
	Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday
}
