/*
 * Exposes tray icon, volume, built-in player and month calendar settings as typed properties of
 * the ClockPreferences partial class, each backed by a field of clockConfig. The
 * System.ComponentModel attributes give each property a default value, a description and a
 * category, and a PropertyGrid reads these to group entries, show help text and offer Reset.
 * Getters read the clockConfig field directly, or through GetYesNo for YesNo properties. Setters
 * pass that field by reference to a typed helper such as SetYesNo, SetColor, SetInt32 or
 * SetString, so the helper does the write. Most setters also pass a ClockReason, and several
 * properties share one reason.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

partial class ClockPreferences: Preferences {

	/// <summary>
	/// The default string is turned into a YesNo by that type's converter, so it must be text the
	/// converter accepts, or the attribute holds no default and Reset has nothing to return to;
	/// every YesNo property below follows this pattern.
	/// </summary>
	[DefaultValue(typeof(YesNo), "Нет"), Description("Рисовать секундную стрелку"), Category(strOnTrayIcon)]
	public YesNo СекунднаяСтрелка {
		// The getter maps the stored field through GetYesNo, and the setter hands the same field
		// by ref together with its own ClockReason, so both directions always touch one config
		// field.
		get { return GetYesNo(clockConfig.IconDrawSecond); }
		set { SetYesNo(ref clockConfig.IconDrawSecond, value, ClockReason.IconDrawSecond); }
	}
	[DefaultValue(typeof(YesNo), "Нет"), Description("Рисовать центральный кружок секундной стрелки"), Category(strOnTrayIcon)]
	public YesNo СекундныйКружок {
		get { return GetYesNo(clockConfig.IconDrawCentre); }
		set { SetYesNo(ref clockConfig.IconDrawCentre, value, ClockReason.IconDrawCentre); }
	}
	/// <summary>
	/// The colour default is parsed by name through the Color converter; when changing it, also
	/// change the "Изначально" text in the description, because nothing ties the two together.
	/// </summary>
	[DefaultValue(typeof(Color), "Aqua"), Description("Цвет минутной стрелки.\nИзначально: Aqua"), Category(strOnTrayIcon)]
	public Color СтрелкаМинутная {
		get { return clockConfig.IconMinute; }
		set { SetColor(ref clockConfig.IconMinute, value, ClockReason.IconMinute); }
	}
	[DefaultValue(typeof(Color), "Red"), Description("Цвет секундной стрелки.\nИзначально: Red"), Category(strOnTrayIcon)]
	public Color СтрелкаСекундная {
		get { return clockConfig.IconSecond; }
		set { SetColor(ref clockConfig.IconSecond, value, ClockReason.IconSecond); }
	}
	[DefaultValue(typeof(Color), "Yellow"), Description("Цвет часовой стрелки.\nИзначально: Yellow"), Category(strOnTrayIcon)]
	public Color СтрелкаЧасовая {
		get { return clockConfig.IconHour; }
		set { SetColor(ref clockConfig.IconHour, value, ClockReason.IconHour); }
	}
	/// <summary>
	/// This flag and the date flag below control what the tray icon tooltip shows: the time and the
	/// date.
	/// </summary>
	[DefaultValue(typeof(YesNo), "Да")]
	[Description("Показывать время в подсказке иконки"), Category(strOnTrayIcon)]
	public YesNo ПоказыватьВремя {
		get { return GetYesNo(clockConfig.IconTime); }
		set { SetYesNo(ref clockConfig.IconTime, value, ClockReason.IconTime); }
	}
	[DefaultValue(typeof(YesNo), "Да")]
	[Description("Показывать дату в подсказке иконки"), Category(strOnTrayIcon)]
	public YesNo ПоказыватьДату {
		get { return GetYesNo(clockConfig.IconDate); }
		set { SetYesNo(ref clockConfig.IconDate, value, ClockReason.IconDate); }
	}
	/// <summary>
	/// IconDraw is returned as stored, with no GetYesNo mapping, and SetIconDraw writes it; the
	/// default name "Квадрат" must be a member the enum's converter recognises.
	/// </summary>
	[DefaultValue(typeof(IconDraw), "Квадрат")]
	[Description("Форма фона - заливки и границы"), Category(strOnTrayIcon)]
	public IconDraw ФормаИконки {
		get { return clockConfig.IconDraw; }
		set { SetIconDraw(ref clockConfig.IconDraw, value, ClockReason.IconDraw); }
	}
	[DefaultValue(typeof(Color), "Teal")]
	[Description("Изначально: Teal"), Category(strOnTrayIcon)]
	public Color ЦветГраницы {
		get { return clockConfig.IconBorder; }
		set { SetColor(ref clockConfig.IconBorder, value, ClockReason.IconBorder); }
	}
	[DefaultValue(typeof(Color), "Silver")]
	[Description("Изначально: Silver"), Category(strOnTrayIcon)]
	public Color ЦветЗакраски {
		get { return clockConfig.IconBack; }
		set { SetColor(ref clockConfig.IconBack, value, ClockReason.IconBack); }
	}
	/// <summary>
	/// The Editor attribute attaches OpenFileEditor, so the grid offers a file picker for this
	/// value.
	/// </summary>
	[DefaultValue("Icon"), Editor(typeof(OpenFileEditor), typeof(UITypeEditor))]
	[Description("Файл рисунка, .png - предпочтительный тип"), Category(strOnTrayIcon)]
	public string РисунокИконки {
		get { return clockConfig.IconImage; }
		// Unlike the other setters, this one passes no field by ref, so only SetIconImageFile
		// decides how clockConfig.IconImage gets updated.
		set { SetIconImageFile(value, ClockReason.IconImage); }
	}
	/// <summary>
	/// The description names the placement modes: Proportional scales the image, Clock places it as
	/// for the clock face, Centre centres it and Stretched stretches it.
	/// </summary>
	[DefaultValue(typeof(IconDrawType), "ProportionalPlus")]
	[Description("Как размещать рисунок. Proportional - массштабировать, Clock - как для часов,"+
			" Centre - по центру, Stretched - растянуть."), Category(strOnTrayIcon)]
	public IconDrawType ТипЗаполнения {
		get { return clockConfig.IconDrawType; }
		set { SetIconDrawType(ref clockConfig.IconDrawType, value, ClockReason.IconDrawType); }
	}
	[DefaultValue(typeof(YesNo), "Нет")]
	[Description("Рисовать ту же картинку что и в часах"), Category(strOnTrayIcon)]
	public YesNo КартинкаОтЧасов {
		get { return GetYesNo(clockConfig.IconSameImage); }
		set { SetYesNo(ref clockConfig.IconSameImage, value, ClockReason.IconSameImage); }
	}
	/// <summary>
	/// Per the description, each weekday gets its own image, with Monday to Sunday mapped to names
	/// ending in 1 to 7.
	/// </summary>
	[DefaultValue(typeof(YesNo), "Нет")]
	[Description("Свой рисунок на каждый день недели.\nПонедельник - Воскресенье -> Имя1 - Имя7."), Category(strOnTrayIcon)]
	public YesNo ЧередоватьИконку {
		get { return GetYesNo(clockConfig.IconRotateImage); }
		set { SetYesNo(ref clockConfig.IconRotateImage, value, ClockReason.IconRotateImage); }
	}

	// Громкость проигрывания музыки
	[DefaultValue(typeof(YesNo), "Да")]
	[Description("Использовать колёсико мышки для громкости только если часы активированы явно"), Category(strVolumes)]
	public YesNo АктивацияЧасов {
		// This flag and the next one belong to the volume group, and their setters pass no
		// ClockReason to SetYesNo.
		get { return GetYesNo(clockConfig.RealActivation); }
		set { SetYesNo(ref clockConfig.RealActivation, value); }
	}
	[DefaultValue(typeof(YesNo), "Нет")]
	[Description("Использовать колёсико мышки для громкости также если указатель вне часов"), Category(strVolumes)]
	public YesNo ИзменятьТакжеВнеЧасов {
		get { return GetYesNo(clockConfig.OutVolume); }
		set { SetYesNo(ref clockConfig.OutVolume, value); }
	}
	[DefaultValue(10)]
	[Description("Громкость звучания для проигрывания музыкальных файлов.\nИзначально: 10"), Category(strVolumes)]
	public int ГромкостьМузыки {
		get { return clockConfig.MusicVolume; }
		// SetInt32 receives the bounds 1 and 100 along with ClockReason.MusicVolume; the message
		// and chime volumes below use the same bounds but pass no reason.
		set { SetInt32(ref clockConfig.MusicVolume, value, 1, 100, ClockReason.MusicVolume); }
	}
	[DefaultValue(5)]
	[Description("Громкость звучания для проигрывания мелодий сообщений.\nИзначально: 5"), Category(strVolumes)]
	public int ГромкостьСообщений {
		get { return clockConfig.AlarmVolume; }
		set { SetInt32(ref clockConfig.AlarmVolume, value, 1, 100); }
	}
	[DefaultValue(2)]
	[Description("Громкость звучания для проигрывания ударов часов.\nИзначально: 2"), Category(strVolumes)]
	public int ГромкостьУдаровЧасов {
		get { return clockConfig.ClockVolume; }
		set { SetInt32(ref clockConfig.ClockVolume, value, 1, 100); }
	}
	[DefaultValue(1)]
	[Description("Громкость приглушённого звучания при проигрывании музыки,\nесли нажать 'Mute' или Ctrl-Shift + M. Изначально: 1"), Category(strVolumes)]
	public int ЗвучаниеПриглушённое {
		get { return clockConfig.MutedVolume; }
		// Here the bounds passed are 0 and 20, so the muted level may be zero, unlike the other
		// volumes, whose lower bound is 1.
		set { SetInt32(ref clockConfig.MutedVolume, value, 0, 20); }
	}

	[DefaultValue(typeof(YesNo), "Да")]
	[Description("Использовать дополнительные клавиши громкости"), Category(strVolumes)]
	public YesNo КлавиатураДляГромкости {
		// This flag and the next select whether the extra volume keys and the media playback keys
		// are used.
		get { return GetYesNo(clockConfig.ByVolumeKeys); }
		set { SetYesNo(ref clockConfig.ByVolumeKeys, value); }
	}
	[DefaultValue(typeof(YesNo), "Да")]
	[Description("Использовать дополнительные клавиши проигрывания"), Category(strVolumes)]
	public YesNo КлавиатураПроигрывания {
		get { return GetYesNo(clockConfig.UseMediaKeys); }
		set { SetYesNo(ref clockConfig.UseMediaKeys, value); }
	}
	[DefaultValue(typeof(YesNo), "Да")]
	[Description("Сохранять (и восстанавливать) последнее значение громкости при проигрывании музыкальных файлов"), Category(strVolumes)]
	public YesNo ПоследнееДляГромкости {
		// Per the description, this saves the last music volume and restores it for later
		// playback.
		get { return GetYesNo(clockConfig.GetMusicVolume); }
		set { SetYesNo(ref clockConfig.GetMusicVolume, value); }
	}
	[DefaultValue(typeof(YesNo), "Да")]
	[Description("Устанавливать громкость звучания при проигрывании музыкальных файлов"), Category(strVolumes)]
	public YesNo УстанавливатьДляМузыки {
		get { return GetYesNo(clockConfig.SetMusicVolume); }
		// This shares ClockReason.MusicVolume with ГромкостьМузыки, so switching it on or off
		// reports the same reason as changing the music level.
		set { SetYesNo(ref clockConfig.SetMusicVolume, value, ClockReason.MusicVolume); }
	}
	[DefaultValue(typeof(YesNo), "Да")]
	[Description("Устанавливать громкость звучания при проигрывании мелодий сообщений"), Category(strVolumes)]
	public YesNo УстанавливатьДляСигнала {
		get { return GetYesNo(clockConfig.SetAlarmVolume); }
		set { SetYesNo(ref clockConfig.SetAlarmVolume, value); }
	}
	[DefaultValue(typeof(YesNo), "Да")]
	[Description("Устанавливать громкость звучания при проигрывании ударов часов"), Category(strVolumes)]
	public YesNo УстанавливатьДляЧасовых {
		get { return GetYesNo(clockConfig.SetClockVolume); }
		set { SetYesNo(ref clockConfig.SetClockVolume, value); }
	}

	/// <summary>
	/// When set, a click during playback counts for the player over the whole clock surface, not
	/// just the player area.
	/// </summary>
	[DefaultValue(typeof(YesNo), "Нет")]
	[Description("Во время проигрывания клик для проигрывателя действителен на всей поверхности часов"), Category(strPlayer)]
	public YesNo ВсяПоверхность { get {return GetYesNo(clockConfig.OnPlayerClick);}
		set { SetYesNo(ref clockConfig.OnPlayerClick, value); }
	}
	[DefaultValue("Clock Playlist")]
	[Description("Имя списка проигрывания\nИзначально: Clock Playlist"), Category(strPlayer)]
	[Editor(typeof(OpenFileEditor), typeof(UITypeEditor))]
	public string СписокПесен {
		get { return clockConfig.PlayListName; }
		// SetFileName gets the new name, the fallback "Clock Playlist" (the same text as the
		// DefaultValue), the default playlists folder, the extension "m3u", and PlayListFolder by
		// ref, so one call can update both the name and the folder.
		set { SetFileName(ref clockConfig.PlayListName, value, "Clock Playlist",
			clockConfig.DefaultPlaylistsFolder, "m3u", ref clockConfig.PlayListFolder); }
	}
	[DefaultValue(typeof(YesNo), "Нет")]
	[Description("Загружать (Ctrl-L) и сохранять (Ctrl-S) список проигрывания, на старте и на выходе"), Category(strPlayer)]
	public YesNo СохранятьСписок {
		// Per the description, the list is loaded with Ctrl-L and saved with Ctrl-S, as well as at
		// start and exit.
		get { return GetYesNo(clockConfig.LoadSaveList); }
		set { SetYesNo(ref clockConfig.LoadSaveList, value); }
	}
	[DefaultValue(typeof(YesNo), "Нет")]
	[Description("Перемешать список проигрывания часов при его загрузке (если не '01. _')"), Category(strPlayer)]
	public YesNo ПеремешатьСписок {
		get { return GetYesNo(clockConfig.ShuffleDefault); }
		set { SetYesNo(ref clockConfig.ShuffleDefault, value); }
	}
	[DefaultValue(typeof(YesNo), "Нет")]
	[Description("Перемешивать списки проигрывания при их загрузке (если не сортировать)"), Category(strPlayer)]
	public YesNo ПеремешиватьСписки {
		// The descriptions say shuffling of lists and names applies only when sorting is off, so
		// these two flags interact with the two sorting flags below.
		get { return GetYesNo(clockConfig.ShuffledList); }
		set { SetYesNo(ref clockConfig.ShuffledList, value, ClockReason.ShuffledList); }
	}
	[DefaultValue(typeof(YesNo), "Нет")]
	[Description("Перемешивать список имён песен при добавлении файлов (если не сортировать)"), Category(strPlayer)]
	public YesNo ПеремешиватьИмена {
		get { return GetYesNo(clockConfig.ShuffledNames); }
		set { SetYesNo(ref clockConfig.ShuffledNames, value, ClockReason.ShuffledNames); }
	}
	[DefaultValue(typeof(YesNo), "Да")]
	[Description("Начать проигрывание при загрузке списка (если не играло до)"), Category(strPlayer)]
	public YesNo НачатьСЗагрузкой {
		// Playback starts on list load only if nothing was playing before, per the description.
		get { return GetYesNo(clockConfig.PlayOnLoadList); }
		set { SetYesNo(ref clockConfig.PlayOnLoadList, value); }
	}
	[DefaultValue(typeof(YesNo), "Нет")]
	[Description("Сортировать список имён песен при добавлении файлов"), Category(strPlayer)]
	public YesNo СортироватьИменаПесен {
		get { return GetYesNo(clockConfig.SortSongNames); }
		set { SetYesNo(ref clockConfig.SortSongNames, value, ClockReason.SortSongNames); }
	}
	[DefaultValue(typeof(YesNo), "Нет")]
	[Description("Сортировать список проигрывания при загрузки файла"), Category(strPlayer)]
	public YesNo СортироватьСписок {
		get { return GetYesNo(clockConfig.SortPlayList); }
		set { SetYesNo(ref clockConfig.SortPlayList, value, ClockReason.SortPlayList); }
	}
	[DefaultValue(typeof(YesNo), "Нет")]
	[Description("Повторять список проигрывания при достижении конца списка"), Category(strPlayer)]
	public YesNo ПовторятьПроигрывание {
		get { return GetYesNo(clockConfig.RepeatedList); }
		set { SetYesNo(ref clockConfig.RepeatedList, value, ClockReason.RepeatedList); }
	}
	[DefaultValue(typeof(YesNo), "Да")]
	[Description("Показывать список проигрывания в подсказке (или текущую мелодию)"), Category(strPlayer)]
	public YesNo ПодсказкаПроигрывания {
		get { return GetYesNo(clockConfig.ShowPlayList); }
		// The tooltip shows either the playlist or the current tune, depending on this flag.
		set { SetYesNo(ref clockConfig.ShowPlayList, value, ClockReason.ShowPlayList); }
	}
	[DefaultValue(typeof(Alignment), "Центр")]
	[Description("Где расположить плеер"), Category(strPlayer)]
	public Alignment Расположение {
		get { return clockConfig.PlayerPlace; }
		// The place, size and both shifts all report ClockReason.PlayerPlace, so any of them
		// raises the same reason.
		set { SetAlignment(ref clockConfig.PlayerPlace, value, ClockReason.PlayerPlace); }
	}
	/// <summary>
	/// The size default "70,18" is parsed by the Size converter; the description writes it as "70;
	/// 18".
	/// </summary>
	[DefaultValue(typeof(Size), "70,18")]
	[Description("Размер плеера.\nИзначально: 70; 18"), Category(strPlayer)]
	public Size РазмерПлеера {
		get { return clockConfig.PlayerSize; }
		set { SetSize(ref clockConfig.PlayerSize, value, ClockReason.PlayerPlace); }
	}
	[DefaultValue(12)]
	[Description("Расположение плеера, сдвиг вверх - вниз"), Category(strPlayer)]
	public int СдвигВверхВнизПоY {
		get { return clockConfig.PlayerShiftY; }
		// This SetInt32 call, like the X shift's, passes no bounds, so the vertical and horizontal
		// offsets take any int the helper accepts.
		set { SetInt32(ref clockConfig.PlayerShiftY, value, ClockReason.PlayerPlace); }
	}
	[DefaultValue(0)]
	[Description("Расположение плеера, сдвиг влево - вправо"), Category(strPlayer)]
	public int СдвигВлевоВправоПоХ {
		get { return clockConfig.PlayerShiftX; }
		set { SetInt32(ref clockConfig.PlayerShiftX, value, ClockReason.PlayerPlace); }
	}
	[DefaultValue(12)]
	[Description("Максимальное количество элементов из списка в подсказке"), Category(strPlayer)]
	public int КоличествоПесен {
		get { return clockConfig.TipMaxCount; }
		// The bounds passed are 3 and 33, and the default of 12 lies between them.
		set { SetInt32(ref clockConfig.TipMaxCount, value, 3, 33, ClockReason.TipMaxCount); }
	}
	/// <summary>
	/// Per the description, the placeholders in these format strings mean 0 count, 1 index, 2
	/// length, 3 played and 4 remaining; for example, "{1} : {0}" puts the index before the count.
	/// </summary>
	[DefaultValue("Т: {1}"), Description("Формат для индекса. Изначально: Т: {1}\n0 - Кол-во, 1 - Индекс, 2 - Длина, 3 - Проиграно, 4 - Осталось"), Category(strPlayer)]
	public string ФорматИндекса {
		get { return clockConfig.FormatIndex; }
		// Every format string, the pause and loading texts, and the display flags, colours and
		// font below all report ClockReason.PlayerFormat.
		set { SetString(ref clockConfig.FormatIndex, value, "Т: {1}", ClockReason.PlayerFormat); }
	}
	[DefaultValue("К: {0}"), Description("Формат для количества. Изначально: К: {0}\n0 - Кол-во, 1 - Индекс, 2 - Длина, 3 - Проиграно, 4 - Осталось"), Category(strPlayer)]
	public string ФорматКоличества {
		get { return clockConfig.FormatCount; }
		set { SetString(ref clockConfig.FormatCount, value, "К: {0}", ClockReason.PlayerFormat); }
	}
	[DefaultValue("{4}"), Description("Формат для проигрывания вне списка. Изначально: {4}\n0 - Кол-во, 1 - Индекс, 2 - Длина, 3 - Проиграно, 4 - Осталось"), Category(strPlayer)]
	public string ФорматОдинокойПесни {
		get { return clockConfig.FormatSingle; }
		// The fallback string passed to SetString is the same as the DefaultValue in each format
		// property; change both together.
		set { SetString(ref clockConfig.FormatSingle, value, "{4}", ClockReason.PlayerFormat); }
	}
	[DefaultValue("{4}"), Description("Формат для оставшегося времени. Изначально: {4}\n0 - Кол-во, 1 - Индекс, 2 - Длина, 3 - Проиграно, 4 - Осталось"), Category(strPlayer)]
	public string ФорматОстаткаВремени {
		get { return clockConfig.FormatPosRem; }
		set { SetString(ref clockConfig.FormatPosRem, value, "{4}", ClockReason.PlayerFormat); }
	}
	[DefaultValue("{3}"), Description("Формат для проигрываемой позиции. Изначально: {3}\n0 - Кол-во, 1 - Индекс, 2 - Длина, 3 - Проиграно, 4 - Осталось"), Category(strPlayer)]
	public string ФорматТекущейПозиции {
		get { return clockConfig.FormatPosPld; }
		set { SetString(ref clockConfig.FormatPosPld, value, "{3}", ClockReason.PlayerFormat); }
	}
	[DefaultValue("П: {2}"), Description("Формат для продолжительности. Изначально: П: {2}\n0 - Кол-во, 1 - Индекс, 2 - Длина, 3 - Проиграно, 4 - Осталось"), Category(strPlayer)]
	public string ФорматПродолжительности {
		get { return clockConfig.FormatLength; }
		set { SetString(ref clockConfig.FormatLength, value, "П: {2}", ClockReason.PlayerFormat); }
	}
	[DefaultValue("{3} : {2}"), Description("Формат для позиции и продолжительности. Изначально: {3} : {2}\n0 - Кол-во, 1 - Индекс, 2 - Длина, 3 - Проиграно, 4 - Осталось"), Category(strPlayer)]
	public string ФорматТекущееИзПолного {
		get { return clockConfig.FormatPosLength; }
		set { SetString(ref clockConfig.FormatPosLength, value, "{3} : {2}", ClockReason.PlayerFormat); }
	}
	[DefaultValue("{1} : {0}"), Description("Формат для индекса и количества. Изначально: {1} : {0}\n0 - Кол-во, 1 - Индекс, 2 - Длина, 3 - Проиграно, 4 - Осталось"), Category(strPlayer)]
	public string ФорматКотораяИзВсех {
		get { return clockConfig.FormatIndexCount; }
		set { SetString(ref clockConfig.FormatIndexCount, value, "{1} : {0}", ClockReason.PlayerFormat); }
	}
	[DefaultValue("пауза"), Description("Строка для 'пауза'. Изначально: пауза"), Category(strPlayer)]
	public string ТекстПаузы {
		// This text is shown while playback is paused, when ПоказыватьПаузу is on.
		get { return clockConfig.Paused; }
		set { SetString(ref clockConfig.Paused, value, "пауза", ClockReason.PlayerFormat); }
	}
	[DefaultValue("..."), Description("Строка для 'загрузка'. Изначально: '...'"), Category(strPlayer)]
	public string ТекстЧтения {
		// Despite the field name TimeOut, the description calls this the loading text, "..." by
		// default.
		get { return clockConfig.TimeOut; }
		set { SetString(ref clockConfig.TimeOut, value, "...", ClockReason.PlayerFormat); }
	}
	[DefaultValue(typeof(YesNo), "Да")]
	[Description("Показывать осталось времени (или проиграно)"), Category(strPlayer)]
	public YesNo ПоказыватьОстаток {
		// Yes shows the remaining time, and No shows the time already played.
		get { return GetYesNo(clockConfig.Remained); }
		set { SetYesNo(ref clockConfig.Remained, value, ClockReason.PlayerFormat); }
	}
	[DefaultValue(typeof(YesNo), "Да")]
	[Description("Показывать количество если не играет"), Category(strPlayer)]
	public YesNo ПоказыватьКоличество {
		// The count is shown only when nothing is playing.
		get { return GetYesNo(clockConfig.ShowCount); }
		set { SetYesNo(ref clockConfig.ShowCount, value, ClockReason.PlayerFormat); }
	}
	[DefaultValue(typeof(YesNo), "Да")]
	[Description("Показывать 'пауза' в паузе"), Category(strPlayer)]
	public YesNo ПоказыватьПаузу {
		get { return GetYesNo(clockConfig.ShowPaused); }
		set { SetYesNo(ref clockConfig.ShowPaused, value, ClockReason.PlayerFormat); }
	}
	[DefaultValue(typeof(YesNo), "Да")]
	[Description("Рисовать со сглаживанием"), Category(strPlayer)]
	public YesNo СглаживатьШрифт {
		get { return GetYesNo(clockConfig.SmoothFont); }
		set { SetYesNo(ref clockConfig.SmoothFont, value, ClockReason.PlayerFormat); }
	}
	[DefaultValue(typeof(YesNo), "Да")]
	[Description("Скрывать границу, если нечего показывать"), Category(strPlayer)]
	public YesNo ПрятатьГраницу {
		// This hides the border when there is nothing to show, and ГраницаПлеера below turns
		// border drawing on at all.
		get { return GetYesNo(clockConfig.HideBounds); }
		set { SetYesNo(ref clockConfig.HideBounds, value, ClockReason.PlayerFormat); }
	}
	[DefaultValue(typeof(YesNo), "Нет")]
	[Description("Рисовать границу"), Category(strPlayer)]
	public YesNo ГраницаПлеера {
		get { return GetYesNo(clockConfig.DrawBounds); }
		set { SetYesNo(ref clockConfig.DrawBounds, value, ClockReason.PlayerFormat); }
	}
	[DefaultValue(typeof(Color), "SteelBlue")]
	[Description("Цвет границы\nИзначально: SteelBlue"), Category(strPlayer)]
	public Color ЦветГраницыПлеера {
		// This colour is used for the player border drawn when ГраницаПлеера is on.
		get { return clockConfig.ColorBounds; }
		set { SetColor(ref clockConfig.ColorBounds, value, ClockReason.PlayerFormat); }
	}
	[DefaultValue(typeof(Color), "LightBlue")]
	[Description("Цвет текста\nИзначально: LightBlue"), Category(strPlayer)]
	public Color ЦветИнформации { get { return clockConfig.ColorCommon; }
		set { SetColor(ref clockConfig.ColorCommon, value, ClockReason.PlayerFormat); } }
	/// <summary>
	/// The font default "Tahoma, 8" is parsed by the Font converter; the description quotes it with
	/// a semicolon.
	/// </summary>
	[DefaultValue(typeof(Font), "Tahoma, 8")]
	[Description("Шрифт текста\nИзначально: 'Tahoma; 8'"), Category(strPlayer)]
	public Font ШрифтТекста { get { return clockConfig.PlayerFont; }
		set { SetFont(ref clockConfig.PlayerFont, value, ClockReason.PlayerFormat); } }

	/// <summary>
	/// OpacityConverter shows the stored double as a percentage, so the default 1.0 appears as 100%
	/// and 0.5 as 50%; SetOpacity writes the value with ClockReason.MonthOpacity.
	/// </summary>
	[DefaultValue(1.0), Category(strCalendar), TypeConverter(typeof(System.Windows.Forms.OpacityConverter))]
	[Description("100% - не прозрачно. Изначально: 100%")]
	public double Проявленность {
		get { return clockConfig.MonthOpacity; }
		set { SetOpacity(ref clockConfig.MonthOpacity, value, ClockReason.MonthOpacity); }
	}
	[DefaultValue(typeof(YesNo), "Нет")]
	[Description("Выделять дни установленные в напоминалках"), Category(strCalendar)]
	public YesNo ВыделятьДни {
		// This highlights calendar days that are set in reminders.
		get { return GetYesNo(clockConfig.BoldNextDays); }
		set { SetYesNo(ref clockConfig.BoldNextDays, value, ClockReason.BoldNextDays); }
	}
	/// <summary>
	/// FormBorder's default is given by its name "Нет", which must be one that the enum's converter
	/// accepts.
	/// </summary>
	[DefaultValue(typeof(FormBorder), "Нет"), Description("Тип границы окна"), Category(strCalendar)]
	public FormBorder ГраницаФормы {
		get { return clockConfig.MonthBorder; }
		set { SetFormBorder(ref clockConfig.MonthBorder, value, ClockReason.MonthBorder); }
	}
}
