/*
 * LocalBase recognizes labels of the preferences table by exact match against fixed name lists.
 * Local adds Russian captions, default enum values and menu builders that turn caption lists into
 * menu items, with "-" as a separator. One onClick handler is attached to every item a builder
 * adds.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// Общие для версий надписи и форматы; распознавание строк таблицы предпочтений
/// </summary>
internal class LocalBase
{
	public const string TimeFormat = "H:mm";
	public const string DateFormat = "dd.MM.yyyy";

	protected static bool IsOneOf(string label, params string[] names)
	{
		// Array.IndexOf compares strings by exact, case-sensitive equality.
		return Array.IndexOf(names, label) >= 0;
	}

	public static bool IsUserSoundsItem(string label)
	{
		return IsOneOf(label, "МелодияСообщения", "МелодияДляЧаса", "МелодияПолучаса", "МелодияЧетверти");
	}
	public static bool IsSystemMediaItem(string label)
	{
		return IsOneOf(label, "ЗвукСообщения", "ЗвукДляЧаса", "ЗвукПолучаса", "ЗвукЧетверти");
	}
	/// <summary>
	/// Часы показывают цвета напоминалки
	/// </summary>
	public static bool IsForAlarm(string label)
	{
		return IsOneOf(label, ClockPreferences.strClockAlarm, ClockPreferences.strBorderAlarm, ClockPreferences.strBorderAlpha);
	}
	/// <summary>
	/// Часы показывают цвета при CapsLock
	/// </summary>
	public static bool ForCapsLock(string label)
	{
		return IsOneOf(label, ClockPreferences.strCapsLock, ClockPreferences.strCapsAlpha);
	}
	public static bool IsInfoPart(string label, string category)
	{
		// Here strMessages is the value searched for, so the result is true when either the label
		// or the category equals it.
		return IsOneOf(ClockPreferences.strMessages, label, category);
	}
	public static bool IsAlarmPart(string label, string category)
	{
		return IsOneOf(ClockPreferences.strAlarmDesign, label, category) || IsOneOf(ClockPreferences.strAlarmLegend, label, category);
	}
	/// <summary>
	/// Цвет напоминалок одного дня: КаждыйДень … ПрошедшиеДни
	/// </summary>
	public static bool IsDayName(string label)
	{
		// True only when the label exactly spells a member name of AlarmDays.
		return Enum.IsDefined(typeof(AlarmDays), label);
	}
}

/// <summary>
/// Русские надписи, меню и изначальные значения
/// </summary>
internal class Local : LocalBase
{
	/// <summary>
	/// Default values of the Russian version, used where a preference has no stored value.
	/// </summary>
	public const Alignment ShowFrom = Alignment.Центр;
	public const Alignment AnimateFrom = Alignment.Центр;
	public const Alignment NameAlignment = Alignment.Центр;
	public const Alignment PlayerAlignment = Alignment.Центр;
	public const AlarmDays AltAlarms = AlarmDays.Сегодня;
	public const AlarmDays ShiftAlarms = AlarmDays.НекоторыеДни;
	public const AlarmDays CtrlAltAlarms = AlarmDays.Завтра;
	public const ClearPast ClearAlarms = ClearPast.ЧерезНесколькоДней;
	public const ClearPast PastDontClear = ClearPast.Никогда;
	public const ClearPast PastPassedHour = ClearPast.ЧерезЧас;
	public const ClearPast PastNextMinute = ClearPast.ЧерезМинуту;
	public const ClearPast PastOnNextDay = ClearPast.НаСледующийДень;
	public const ClearPast PastAfterDays = ClearPast.ЧерезНесколькоДней;
	public const FillDigits FillDigits = FontsClock.FillDigits.Градиент;
	public const DigitalMode DigitalMode = FontsClock.DigitalMode.Текущее;
	public const WhatTheName WhatTheName = FontsClock.WhatTheName.Определённое;
	public const Culture WhatCulture = Culture.Общий;

	/// <summary>
	/// 0-6 - по AlarmDays, 7-13 - дни недели с воскресенья
	/// </summary>
	public static readonly string[] strDays = { "Каждый день", "Сегодня", "Завтра", "Рабочие дни", "Выходные дни",
		"Некоторые дни", "Прошедшие дни", "Воскресенье", "Понедельник", "Вторник", "Среда", "Четверг", "Пятница", "Суббота" };
	public static readonly string[] strChecks = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12" };
	/// <summary>
	/// Takes three arguments in order: for Alt, Shift and Ctrl-Alt clicks.
	/// </summary>
	public const string ClickTips = "Alt-щелчок: {0}\nShift-щелчок: {1}\nCtrl-Alt-щелчок: {2}";

	public static string GetButtonLabel(string label)
	{
		// Translates the DialogResult names that ButtonService uses. "OK" and any other label come
		// back unchanged.
		switch (label)
		{
			case "Cancel": return "Отмена";
			case "Yes": return "Да";
			case "No": return "Нет";
			case "Abort": return "Прервать";
			case "Retry": return "Повторить";
			case "Ignore": return "Пропустить";
		}
		return label;
	}

	static void AddItems(Menu menu, EventHandler onClick, params string[] texts)
	{
		foreach (string text in texts)
		{
			// A "-" entry becomes a splitter, and every other text becomes an item with the shared
			// handler.
			if (text == "-") Common.AddSplitter(menu);
			else Common.AddMenuItem(menu, text, onClick);
		}
	}

	public static void AddPreferencesMenu(Menu menu, EventHandler onClick)
	{
		AddItems(menu, onClick, "Предпочтения", "По умолчанию", "-", "Загрузить схему", "Сохранить схему");
	}
	public static void AddCultureMenu(Menu menu, EventHandler onClick)
	{
		AddItems(menu, onClick, "-", "Язык надписи", "Общий язык", "-", "Изменить язык", "Изменить время");
	}
	public static void AddPropertiesMenu(Menu menu, EventHandler onClick)
	{
		AddItems(menu, onClick, "-", "Добавить к свойствам", "Очистить свойства", "Загрузить свойства", "Сохранить свойства", "Изменить свойства");
	}
	public static void SetPreferencesMenu(MenuItem menu, EventHandler onClick)
	{
		AddPreferencesMenu(menu, onClick);
		// Starts with the preferences and scheme items, then adds display and window options in
		// two groups.
		AddItems(menu, onClick, "-", "Текушее время", "Текушая дата", "На языке юзера", "Тонкая рамка", "Маленькие точки",
			"-", "Панельная иконка", "Равнять формы", "Вести захваченные", "Выравнивать часы", "В группе Startup");
	}
	public static void SetSchemesMenu(Menu menu, EventHandler onClick)
	{
		AddItems(menu, onClick, "Частный каталог", "Общий каталог", "-", "Не показывать более");
	}
	/// <summary>
	/// more - для освоившихся: больше пунктов
	/// </summary>
	public static void SetCommonMenu(Menu menu, MenuItem prefMenu, EventHandler onClick, bool more)
	{
		// more adds two extra items. Then come a splitter, the preferences submenu and the close
		// item.
		AddItems(menu, onClick, "Календарь", "Проигрывать", "-", "Дигитальные", "Полноэкранные");
		if (more) AddItems(menu, onClick, "Поверх окон", "Показывать часы");
		Common.AddSplitter(menu);
		Common.AddMenuItem(menu, prefMenu);
		AddItems(menu, onClick, "-", "Закрыть часы");
	}
	public static void SetPlayingMenu(MenuItem menu, EventHandler onClick)
	{
		AddItems(menu, onClick, "Проиграть", "Предыдущее", "Следующее", "-", "Сортировать", "Перемешать", "Очистить");
	}

	public static bool IsUserSounds(string label) { return label == "КаталогМелодий"; }
	public static bool IsSystemMedia(string label) { return label == "СистемныеМелодии"; }
	public static bool IsIconFile(string label) { return label == "РисунокИконки"; }
	public static bool IsImageFile(string label) { return label == "ФайлИзображения"; }
	/// <summary>
	/// Three labels name scheme files: load, save and rotate name.
	/// </summary>
	public static bool IsSchemesFile(string label) { return IsOneOf(label, "ЗагрузитьСхему", "СохранитьСхему", "ЧередоватьИмя"); }
	public static bool IsEditorFile(string label) { return label == "РедакторТекста"; }
	public static bool IsPlayListFile(string label) { return label == "СписокПесен"; }
	public static bool IsCurrentCulture(string label) { return label == "ОбщийЯзыкЧасов"; }
	public static bool IsSpecificCulture(string label) { return label == "НекоторыйЯзык"; }
	public static bool IsOpacityActive(string label) { return label == "ВидимостьАктив"; }
	public static bool IsOpacityNoneActive(string label) { return label == "ВидимостьПассив"; }
	public static bool IsPlayAlarm(string label) { return label == "ПроигратьСообщение"; }
	public static bool IsPlayNewHour(string label) { return label == "ПробитьЧас"; }
	public static bool IsPlayNewHalf(string label) { return label == "ПробитьПолчаса"; }
	public static bool IsPlayQuarter(string label) { return label == "ПробитьЧетверть"; }
	public static bool IsSysAlarm(string label) { return label == "ЗвукСообщения"; }
	public static bool IsSysNewHour(string label) { return label == "ЗвукДляЧаса"; }
	public static bool IsSysNewHalf(string label) { return label == "ЗвукПолучаса"; }
	public static bool IsSysQuarter(string label) { return label == "ЗвукЧетверти"; }
	public static bool IsUserAlarm(string label) { return label == "МелодияСообщения"; }
	public static bool IsUserNewHour(string label) { return label == "МелодияДляЧаса"; }
	public static bool IsUserNewHalf(string label) { return label == "МелодияПолучаса"; }
	public static bool IsUserQuarter(string label) { return label == "МелодияЧетверти"; }
	/// <summary>
	/// Цвета, видные на форме напоминалок
	/// </summary>
	public static bool IsToShowAlarms(string label)
	{
		// Eight labels whose colours appear on the alarm forms.
		return IsOneOf(label, "ЦветныеФормы", "ФонГрадиентом", "ФонаСообщения", "ТекстаСообщения", "ТекстаДляМинут", "ВЛюбомСлучае", "ВыборМелодия", "ВыборОткрыть");
	}
	/// <summary>
	/// Цвета для всех форм напоминалок (при ФонОдин)
	/// </summary>
	public static bool IsAllAlarms(string label)
	{
		// Both labels apply only when one background is shared.
		return IsOneOf(label, "ЦветОбщегоФона", "ТекстаДляВсех");
	}
}
