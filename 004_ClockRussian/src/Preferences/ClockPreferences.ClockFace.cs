/*
 * Exposes the clock's settings as named properties for a property grid. Each property reads a
 * field of the shared clockConfig object and writes it back through a typed setter helper. The
 * helper receives that field by reference, the new value, optional bounds and, for most settings,
 * a ClockReason tag naming what changed. The attributes give the grid each entry's category,
 * description and default value, and for some entries a file editor or an opacity converter.
 * Several settings appear twice under different categories. The two size entries read the main
 * form's live client size instead of a config field.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

/// <summary>
/// свойства часов и их формы
/// </summary>
internal partial class ClockPreferences: Preferences {

	//--- Caption

	/// <summary>
	/// сдвиг часов для часового пояса
	/// </summary>
	[DefaultValue(0),
	Category(strClockNaming),
	Description("+-: для ассоциации часов с некоторым часовым поясом (городом)")]
	public int СдвигЧасовой {
		// Reads clockConfig directly, so the grid shows whatever the shared config currently holds
		// for the hour shift.
		get { return clockConfig.ShiftHour; }
		// The bounds -24 and 24 are passed explicitly, allowing up to one full day of shift in
		// either direction. The ShiftHour tag tells the setter which change happened.
		set { SetInt32(ref clockConfig.ShiftHour, value, -24, 24, ClockReason.ShiftHour); }
	}

	/// <summary>
	/// цвет надписи
	/// </summary>
	[DefaultValue(typeof(Color), "Azure"),
	Category(strClockNaming),
	Description("Изначально: Azure")]
	public Color ЦветНадписи {
		get { return clockConfig.NameColorFore; }
		// SetColor takes the field by reference so it can store into clockConfig itself. The
		// NameColorFore tag separates this change from the shadow color below.
		set { SetColor(ref clockConfig.NameColorFore, value, ClockReason.NameColorFore); }
	}

	/// <summary>
	/// цвет тени надписи
	/// </summary>
	[DefaultValue(typeof(Color), "Black"),
	Category(strClockNaming),
	Description("Изначально: Black")]
	public Color ЦветТени {
		get { return clockConfig.NameColorBack; }
		// The caption's shadow color is a separate field with its own reason tag, so it can change
		// without touching the foreground color.
		set { SetColor(ref clockConfig.NameColorBack, value, ClockReason.NameColorBack); }
	}

	/// <summary>
	/// шрифт надписи
	/// </summary>
	[DefaultValue(typeof(Font), "Arial, 10"),
	Category(strClockNaming),
	Description("Шрифт для надписи.\nИзначально: 'Arial; 10'")]
	public Font ШрифтНадписи {
		// DefaultValueAttribute never assigns the field. The grid turns the string "Arial, 10"
		// into a Font through the Font type converter, only to compare against it or reset to it.
		get { return clockConfig.NameFont; }
		set { SetFont(ref clockConfig.NameFont, value, ClockReason.NameFont); }
	}

	//--- Image

	/// <summary>
	/// изображение показывать
	/// </summary>
	[DefaultValue(typeof(YesNo), "Да"),
	Category(strClockPicture),
	Description("Рисовать рисунок ?")]
	public YesNo Изображение {
		// GetYesNo converts the stored clockConfig flag into the YesNo value shown in the grid.
		// SetYesNo maps the choice back into that same flag.
		get { return GetYesNo(clockConfig.DrawImage); }
		set { SetYesNo(ref clockConfig.DrawImage, value, ClockReason.DrawImage); }
	}

	/// <summary>
	/// Менять изображение при изменении обоев
	/// </summary>
	[DefaultValue( typeof(YesNo), "Нет"),
	Category(strClockPicture),
	Description("Изменять рисунок согласно обоям " +
		"(на старте программы или меняющиеся)")]
	public YesNo ОбоиСтола {
		get { return GetYesNo(clockConfig.FollowDesktop); }
		// Following the desktop wallpaper reports its change with ClockReason.ImageFile rather
		// than a reason of its own. The image-file setting and the next two flags share that tag.
		set { SetYesNo(ref clockConfig.FollowDesktop, value, ClockReason.ImageFile); }
	}

	/// <summary>
	/// Менять изображение при изменении обоев - когда Меняющиеся
	/// </summary>
	[DefaultValue( typeof(YesNo), "Нет"),
	Category(strClockPicture),
	Description("Изменять рисунок согласно обоям " +
		"(если обои - меняющиеся)\nCtrl[-Shift]-W - установить на текущие обои")]
	public YesNo Меняющиеся {
		get { return GetYesNo(clockConfig.WallSlideShow); }
		// Stored in WallSlideShow but tagged ImageFile, like the desktop-following flag above.
		set { SetYesNo(ref clockConfig.WallSlideShow, value, ClockReason.ImageFile); }
	}

	/// <summary>
	/// картинку чередовать по дням недели
	/// </summary>
	[DefaultValue(typeof(YesNo), "Нет"),
	Category(strClockPicture),
	Description("Свой рисунок на каждый день недели.\n" +
		"Понедельник - Воскресенье -> Имя1 - Имя7.")]
	public YesNo ЧередоватьРисунок {
		get { return GetYesNo(clockConfig.RotateImage); }
		// Rotating pictures by weekday is another flag that reports its change as
		// ClockReason.ImageFile.
		set { SetYesNo(ref clockConfig.RotateImage, value, ClockReason.ImageFile); }
	}

	/// <summary>
	/// тип рисования картинки
	/// </summary>
	[DefaultValue( typeof(DrawType), "Stretched"),
	Category(strClockPicture),
	Description("Как размещать рисунок внутри. " +
		"Proportional - массштабировать, " +
		"Tiled - черепицей, " +
		"Centre - по центру, " +
		"Stretched - растянуть рисунок.")]
	public DrawType ТипРисования {
		get { return clockConfig.DrawType; }
		// SetDrawType receives the field by reference together with its own DrawType reason. The
		// grid offers the enum's members as a dropdown.
		set { SetDrawType(ref clockConfig.DrawType, value, ClockReason.DrawType); }
	}

	/// <summary>Clock Top</summary>
	[DefaultValue( 0),
	Category(strClockPicture),
	Description("Сдвиг края рисунка от края часов " +
	"(может быть < 0)")]
	public int Сверху {
		get { return clockConfig.ClipTop; }
		// This SetInt32 call passes no bounds, unlike the hour-shift setter. Any integer,
		// including negatives, reaches the helper with only the ClipTop tag.
		set { SetInt32(ref clockConfig.ClipTop, value, ClockReason.ClipTop); }
	}

	/// <summary>Clock Left</summary>
	[DefaultValue(0),
	Category(strClockPicture),
	Description("Сдвиг края рисунка от края часов " +
	"(может быть < 0)")]
	public int Слева {
		get { return clockConfig.ClipLeft; }
		// Same unbounded call shape as the top offset, tagged ClipLeft.
		set { SetInt32(ref clockConfig.ClipLeft, value, ClockReason.ClipLeft); }
	}

	/// <summary>Clock Bottom</summary>
	[DefaultValue(0),
	Category(strClockPicture),
	Description("Сдвиг края рисунка от края часов " +
	"(может быть < 0)")]
	public int Снизу {
		get { return clockConfig.ClipBottom; }
		// Same unbounded call shape, tagged ClipBottom.
		set { SetInt32(ref clockConfig.ClipBottom, value, ClockReason.ClipBottom); }
	}

	/// <summary>Clock Right</summary>
	[DefaultValue(0),
	Category(strClockPicture),
	Description("Сдвиг края рисунка от края часов " +
	"(может быть < 0)")]
	public int Справа {
		get { return clockConfig.ClipRight; }
		// Same unbounded call shape, tagged ClipRight.
		set { SetInt32(ref clockConfig.ClipRight, value, ClockReason.ClipRight); }
	}

	/// <summary>Clock Sides</summary>
	[DefaultValue( -10),
	Category(strClockPicture),
	Description("Сдвиг края рисунка от края часов (может быть < 0, Изначально: -10)")]
	public int ОтСторон {
		get { return clockConfig.ClipSides; }
		// Also unbounded. Its declared default of -10 is the one negative default among the clip
		// offsets.
		set { SetInt32(ref clockConfig.ClipSides, value, ClockReason.ClipSides); }
	}

	/// <summary>
	/// файл со своим изображением
	/// </summary>
	[DefaultValue( "Clock"),
	Category(strClockPicture),
	Description("Рисунок, .png - предпочтительный тип файла"),
	Editor(typeof(OpenFileEditor), typeof(UITypeEditor))]
	public string ФайлИзображения {
		// Returns the stored path or name as is. The declared default is the bare text "Clock",
		// with no extension.
		get { return clockConfig.ImageFile; }
		// Unlike the other setters, this one receives no reference to clockConfig.ImageFile.
		// Storing the new path is left entirely to SetClockImageFile. The OpenFileEditor attribute
		// gives the grid a browse button for choosing the file.
		set { SetClockImageFile(value, ClockReason.ImageFile); }
	}

	// --- Size

	/// <summary>
	/// Размер: сторона часов
	/// </summary>
	[DefaultValue( typeof(Size), "124,106"),
	Category(strClockPicture),
	Description("Общий размер часов в пикселях.\nИзначально: 124; 106")]
	public Size Стороны {
		// Reads Program.MainForm.ClientSize instead of a config field. The grid therefore shows
		// the window's actual size, including resizing done outside the grid.
		get { return Program.MainForm.ClientSize; }
		// No ClockReason is passed here. Resizing is delegated entirely to
		// clockConfig.SetClientSize.
		set { clockConfig.SetClientSize(value); }
	}

	/// <summary>
	/// ширина равна высоте, или независимы
	/// </summary>
	[DefaultValue( typeof(YesNo), "Нет"),
	Category(strClockPicture),
	Description("Сохранять равными высоту и ширину")]
	public YesNo ШиринаРавнаВысоте {
		// Backed by the same KeepSquare flag as ФормаКвадрата in the Show category. Editing either
		// entry changes both.
		get { return GetYesNo(clockConfig.KeepSquare); }
		set { SetYesNo(ref clockConfig.KeepSquare, value, ClockReason.KeepSquare); }
	}

	/// <summary>
	/// ширина и высота вместе, или независимы
	/// </summary>
	[DefaultValue(typeof(YesNo), "Да"),
	Category(strClockPicture),
	Description("Сохранять высоту и ширину в постоянной пропорции")]
	public YesNo ТажеФорма {
		// Backed by the same KeepRatio flag as ТажеПропорция in the Show category. Both entries
		// always show one value.
		get { return GetYesNo(clockConfig.KeepRatio); }
		set { SetYesNo(ref clockConfig.KeepRatio, value, ClockReason.KeepRatio); }
	}

	// --- Behave

	/// <summary>
	/// стартовать часы с Запуском
	/// </summary>
	[DefaultValue( typeof(YesNo), "Да"),
	Category(strClockIsTo),
	Description("Запускать часы при старте компьютера")]
	public YesNo Автоматически {
		get { return GetYesNo(clockConfig.OnStartUp); }
		// The startup flag carries its own OnStartUp reason tag.
		set { SetYesNo(ref clockConfig.OnStartUp, value, ClockReason.OnStartUp); }
	}

	/// <summary>
	/// проверка границ монитора при активации
	/// </summary>
	[DefaultValue( typeof(YesNo), "Да"),
	Category(strClockIsTo),
	Description("Проверять на выход за границы монитора - при активации")]
	public YesNo ГраницыЧасовА {
		get { return GetYesNo(clockConfig.TestBoundsOnActivated); }
		// This SetYesNo call has no ClockReason argument, unlike the drawing flags. The same is
		// true of the four flags that follow it.
		set { SetYesNo(ref clockConfig.TestBoundsOnActivated, value); }
	}

	/// <summary>
	/// проверка границ монитора каждую минуту
	/// </summary>
	[DefaultValue(typeof(YesNo), "Нет"),
	Category(strClockIsTo),
	Description("Проверять на выход за границы монитора - каждую минуту")]
	public YesNo ГраницыЧасовМ {
		get { return GetYesNo(clockConfig.TestBoundsEveryMinute); }
		// The per-minute check is a separate flag from the on-activation check, so both can be on
		// at once.
		set { SetYesNo(ref clockConfig.TestBoundsEveryMinute, value); }
	}

	/// <summary>
	/// будилки будут появляться в этих часах
	/// </summary>
	[DefaultValue(typeof(YesNo), "Да"),
	Category(strClockIsTo),
	Description("Показывать напоминалки для данных часов")]
	public YesNo Напоминалками {
		get { return GetYesNo(clockConfig.ShowAlarms); }
		// Alarm display for this clock is stored without a reason tag.
		set { SetYesNo(ref clockConfig.ShowAlarms, value); }
	}

	/// <summary>
	/// показывать 'Да' и 'Нет' при измениниях
	/// </summary>
	[DefaultValue(typeof(YesNo), "Да"),
	Category(strClockIsTo),
	Description("Показывать 'Да' и 'Нет' при изменении через меню,…")]
	public YesNo ДаНетЗначения {
		get { return GetYesNo(clockConfig.ShowValues); }
		// Showing the Yes and No values is stored without a reason tag.
		set { SetYesNo(ref clockConfig.ShowValues, value); }
	}

	/// <summary>
	/// делать часы поверх окон при выводе на передний план
	/// </summary>
	[DefaultValue( typeof(YesNo), "Нет"),
	Category(strClockIsTo),
	Description("Сделать часы 'поверх окон' при выводе их на передний план")]
	public YesNo СтавитьНаверх {
		get { return GetYesNo(clockConfig.TopOnActivate); }
		// Raising the clock on top when activated is stored without a reason tag.
		set { SetYesNo(ref clockConfig.TopOnActivate, value); }
	}

	/// <summary>
	/// Показывать :: Hide часы 
	/// </summary>
	[DefaultValue( typeof(YesNo), "Да"),
	Category(strClockIsTo),
	Description("Показывать часы на экране вообще")]
	public YesNo ЧасыНаЭкране {
		get { return GetYesNo(clockConfig.ShowClock); }
		// Unlike the neighbouring behaviour flags, hiding the clock passes its own ShowClock
		// reason.
		set { SetYesNo(ref clockConfig.ShowClock, value, ClockReason.ShowClock); }
	}

	/// <summary>
	/// шаг для перемещения и для размера часов свой
	/// </summary>
	[DefaultValue( 2),
	Category(strClockIsTo),
	Description("Шаг перемещения и изменения размера часов. Alt, Shift: x 4. Изначально: 2")]
	public int ШагИзменения {
		get { return clockConfig.PlusStep; }
		// Bounds are 0 to 8, and the change is tagged ClockReason.Nothing rather than a reason of
		// its own. The default of 2 lies inside that range.
		set { SetInt32(ref clockConfig.PlusStep, value, 0, 8, ClockReason.Nothing); }
	}

	// --- Show

	/// <summary>
	/// видимость
	/// </summary>
	[DefaultValue(typeof(Double), "1"),
	Category(strClockShow),
	Description("Активные часы. 100% - не прозрачно. Изначально: 100%"),
	TypeConverter(typeof(OpacityConverter))]
	public Double ВидимостьАктив {
		// Opacity is stored as a fraction. OpacityConverter shows it as a percentage, so the
		// default "1" appears as 100% and 0.9 appears as 90%.
		get { return clockConfig.Opacity; }
		// SetOpacity gets the field by reference plus the Opacity reason. The inactive-state
		// opacity uses a separate field.
		set { SetOpacity(ref clockConfig.Opacity, value, ClockReason.Opacity); }
	}

	/// <summary>
	/// видимость пассивной формы
	/// </summary>
	[DefaultValue( typeof(Double), "0.9"),
	Category(strClockShow),
	Description("Неактивные часы. 100% - не прозрачно. Изначально: 90%"),
	TypeConverter(typeof(OpacityConverter))]
	public Double ВидимостьПассив {
		// Used for the inactive window. Its default of 0.9 makes the idle clock slightly
		// see-through compared with the active one at 1.
		get { return clockConfig.OpacityNA; }
		set { SetOpacity(ref clockConfig.OpacityNA, value, ClockReason.OpacityNA); }
	}

	/// <summary>
	/// сглаживание линий края
	/// </summary>
	[DefaultValue(typeof(YesNo), "Да"),
	Category(strClockShow),
	Description("Сглаживать линии края")]
	public YesNo СглаживатьКрай {
		get { return GetYesNo(clockConfig.SmoothEdge); }
		// Edge smoothing and dot smoothing are separate flags with separate reasons.
		set { SetYesNo(ref clockConfig.SmoothEdge, value, ClockReason.SmoothEdge); }
	}

	/// <summary>
	/// сглаживание точек минут и часов
	/// </summary>
	[DefaultValue(typeof(YesNo), "Нет"),
	Category(strClockShow),
	Description("Сглаживать точки минут и часов")]
	public YesNo СглаживатьТочки {
		get { return GetYesNo(clockConfig.SmoothDots); }
		// Dot smoothing defaults to No, while edge smoothing and hand smoothing default to Yes.
		set { SetYesNo(ref clockConfig.SmoothDots, value, ClockReason.SmoothDots); }
	}

	/// <summary>
	/// показать большие точки на кружочке
	/// </summary>
	[DefaultValue(typeof(YesNo), "Да"),
	Category(strClockShow),
	Description("Рисовать 15-ти минутные точки")]
	public YesNo БольшиеТочки {
		get { return GetYesNo(clockConfig.DrawBigs); }
		// The quarter-hour dots and the five-minute dots are independent flags, so either set can
		// be drawn alone.
		set { SetYesNo(ref clockConfig.DrawBigs, value, ClockReason.DrawBigs); }
	}

	/// <summary>
	/// показать Тонкие точки
	/// </summary>
	[DefaultValue( typeof(YesNo), "Да"),
	Category(strClockShow),
	Description("Рисовать 5-ти минутные точки")]
	public YesNo МаленькиеТочки {
		get { return GetYesNo(clockConfig.DrawSmalls); }
		// Tagged DrawSmalls so this change is distinguished from the quarter-hour dots.
		set { SetYesNo(ref clockConfig.DrawSmalls, value, ClockReason.DrawSmalls); }
	}

	/// <summary>
	/// формат даты
	/// </summary>
	[DefaultValue( typeof(YesNo), "Да"),
	Category(strClockShow),
	Description("Показывать дату в подсказке на языке пользователя (общем языке, или на английском)")]
	public YesNo НаЯзыкеЮзера {
		get { return GetYesNo(clockConfig.Localized); }
		// The Localized flag selects the date language for the tooltip and carries its own reason.
		set { SetYesNo(ref clockConfig.Localized, value, ClockReason.Localized); }
	}

	/// <summary>
	/// Размер: сторона часов
	/// </summary>
	[DefaultValue(typeof(Size), "124,106"),
	Category(strClockShow),
	Description("Общий размер часов в пикселях.\nИзначально: 124; 106")]
	public Size РазмерЧасов {
		// Same getter and setter as Стороны, exposed a second time under the Show category.
		get { return Program.MainForm.ClientSize; }
		// Like Стороны, this setter delegates to SetClientSize without a reason tag.
		set { clockConfig.SetClientSize(value); }
	}

	/// <summary>
	/// Ширина
	/// </summary>
	[DefaultValue(124),
	Category(strClockShow),
	Description("Ширина часов в пикселях по-умолчанию (Ctrl-H. Shift - Обратное). Изначально: 124")]
	public int РазмерПоX {
		get { return clockConfig.AnalogSizeX; }
		// The literal 024 is decimal 24 in C#, which has no octal literals. The bounds are
		// therefore 24 to 480, and the default of 124 lies inside them. The change is tagged
		// ClockReason.Nothing.
		set { SetInt32(ref clockConfig.AnalogSizeX, value, 024, 480, ClockReason.Nothing); }
	}

	/// <summary>
	/// Высота
	/// </summary>
	[DefaultValue(106),
	Category(strClockShow),
	Description("Высота часов в пикселях по-умолчанию (Ctrl-H. Shift - Обратное). Изначально: 106")]
	public int РазмерПоY {
		get { return clockConfig.AnalogSizeY; }
		// Same 24 to 480 range as the width. The default height of 106 lies inside it.
		set { SetInt32(ref clockConfig.AnalogSizeY, value, 024, 480, ClockReason.Nothing); }
	}

	/// <summary>
	/// показывать текущую дату в подсказке
	/// </summary>
	[DefaultValue( typeof(YesNo), "Да"),
	Category(strClockShow),
	Description("Показывать текущую дату в подсказке")]
	public YesNo ТекущаяДата {
		get { return GetYesNo(clockConfig.ShowDate); }
		// Date and time in the tooltip are separate flags, so either can be shown alone.
		set { SetYesNo(ref clockConfig.ShowDate, value, ClockReason.ShowDate); }
	}

	/// <summary>
	/// показывать текущее время в подсказке
	/// </summary>
	[DefaultValue( typeof(YesNo), "Нет"),
	Category(strClockShow),
	Description("Показывать текущее время в подсказке")]
	public YesNo ТекущееВремя {
		get { return GetYesNo(clockConfig.ShowTime); }
		// Tagged ShowTime. Its default is No, unlike the date's Yes.
		set { SetYesNo(ref clockConfig.ShowTime, value, ClockReason.ShowTime); }
	}

	/// <summary>
	/// показывать подсказки для щелчков мышью
	/// </summary>
	[DefaultValue(typeof(YesNo), "Нет"),
	Category(strClockShow),
	Description("Показывать подсказки для щелчков мыщью")]
	public YesNo Подсказки {
		get { return GetYesNo(clockConfig.ShowTips); }
		// The mouse-click hints have their own ShowTips reason.
		set { SetYesNo(ref clockConfig.ShowTips, value, ClockReason.ShowTips); }
	}

	/// <summary>
	/// ширина равна высоте, или независимы
	/// </summary>
	[DefaultValue( typeof(YesNo), "Нет"),
	Category(strClockShow),
	Description("Сохранять равными высоту и ширину")]
	public YesNo ФормаКвадрата {
		get { return GetYesNo(clockConfig.KeepSquare); }
		// A second entry for KeepSquare, identical to ШиринаРавнаВысоте.
		set { SetYesNo(ref clockConfig.KeepSquare, value, ClockReason.KeepSquare); }
	}

	/// <summary>
	/// ширина и высота вместе, или независимы
	/// </summary>
	[DefaultValue( typeof(YesNo), "Да"),
	Category(strClockShow),
	Description("Сохранять высоту и ширину в постоянной пропорции")]
	public YesNo ТажеПропорция {
		get { return GetYesNo(clockConfig.KeepRatio); }
		// A second entry for KeepRatio, identical to ТажеФорма.
		set { SetYesNo(ref clockConfig.KeepRatio, value, ClockReason.KeepRatio); }
	}

	/// <summary>
	/// сдвиг точек от краёв
	/// </summary>
	[DefaultValue(0),
	Category(strClockShow),
	Description("Сдвиг точек от краёв")]
	public int ТочкиОтКрая {
		get { return clockConfig.ShiftDots; }
		// The dot offset is passed without bounds, so any integer reaches SetInt32.
		set { SetInt32(ref clockConfig.ShiftDots, value, ClockReason.ShiftDots); }
	}

	/// <summary>
	/// тонкая рамка 
	/// </summary>
	[DefaultValue(typeof(YesNo), "Да"),
	Category(strClockShow),
	Description("Тонкая рамка для оформления")]
	public YesNo ТонкаяРамка {
		get { return GetYesNo(clockConfig.DrawBorder); }
		// The frame on/off flag is separate from its width and alpha below.
		set { SetYesNo(ref clockConfig.DrawBorder, value, ClockReason.DrawBorder); }
	}

	/// <summary>
	/// Толщина границы часов
	/// </summary>
	[DefaultValue( 1),
	Category(strClockShow),
	Description("Толщина тонкой рамки")]
	public int ТолщинаРамки {
		get { return clockConfig.BorderWidth; }
		// Bounds are 0 to 4, and 0 is allowed. The default width of 1 lies inside them.
		set { SetInt32(ref clockConfig.BorderWidth, value, 0, 4, ClockReason.BorderWidth); }
	}

	/// <summary>
	/// прозрачность тонкой рамки
	/// </summary>
	[DefaultValue( 100),
	Category(strClockShow),
	Description("Прозрачность тонкой рамки.\n255 - не прозрачно. 0 - прозрачно. Изначально: 100")]
	public int Прозрачна {
		get { return clockConfig.BorderAlpha; }
		// Bounds of 0 to 255 match a color's alpha byte. The default of 100 is about 39% opaque,
		// since 100/255 ≈ 0.39.
		set { SetInt32(ref clockConfig.BorderAlpha, value, 0, 255, ClockReason.BorderAlpha); }
	}

	/// <summary>
	/// прозрачность рамки в случае CapsLock
	/// </summary>
	[DefaultValue( 160),
	Category(strClockShow),
	Description("Caps Lock. Прозрачность рамки. См: Цвета - CapsLock\n" +
		"255 - не прозрачно. 0 - прозрачно. Изначально: 160")]
	public int Прозрачно {
		get { return clockConfig.CapsAlpha; }
		// Uses the CapsLock reason rather than BorderAlpha. The default of 160 is about 63%
		// opaque, since 160/255 ≈ 0.63.
		set { SetInt32(ref clockConfig.CapsAlpha, value, 0, 255, ClockReason.CapsLock); }
	}

	/// <summary>
	/// точки на одинаковом расстоянии от центра
	/// </summary>
	[DefaultValue( typeof(YesNo), "Да"),
	Category(strClockShow),
	Description("Рисовать точки на одинаковом расстоянии от центра")]
	public YesNo ТочкиПоКругу {
		get { return GetYesNo(clockConfig.DotsOnRound); }
		// The equal-distance dot layout carries its own DotsOnRound reason.
		set { SetYesNo(ref clockConfig.DotsOnRound, value, ClockReason.DotsOnRound); }
	}

	/// <summary>
	/// округлённость или обрубленность
	/// </summary>
	[DefaultValue( typeof(YesNo), "Да"),
	Category(strClockShow),
	Description("Рисовать округлённые или обрубленные углы")]
	public YesNo Округлённые {
		get { return GetYesNo(clockConfig.RoundEdge); }
		// The rounded-versus-cut flag is stored apart from the corner size in RoundSize.
		set { SetYesNo(ref clockConfig.RoundEdge, value, ClockReason.RoundEdge); }
	}

	/// <summary>
	/// radius of corners
	/// </summary>
	[DefaultValue( 2),
	Category(strClockShow),
	Description("Радиус округлённых углов. Менее 6 - часть целого.\n" +
		"Отрицательный - обрубленность углов (в процентах)")]
	public int Округлённость {
		get { return clockConfig.RoundSize; }
		// No bounds are passed, so both negative and positive sizes reach SetInt32 unchanged by
		// this call.
		set { SetInt32(ref clockConfig.RoundSize, value, ClockReason.RoundSize); }
	}

	// --- Hands

	/// <summary>
	/// сдвиг центра по Y
	/// </summary>
	[DefaultValue( 0),
	Category(strClockHands),
	Description("Сдвиг центра по Y (верх-низ)")]
	public int Вверх {
		get { return clockConfig.ShiftByY; }
		// The vertical centre shift is unbounded at this call.
		set { SetInt32(ref clockConfig.ShiftByY, value, ClockReason.ShiftByY); }
	}

	/// <summary>
	/// сдвиг центра по X
	/// </summary>
	[DefaultValue( 0),
	Category(strClockHands),
	Description("Сдвиг центра по X (право-лево)")]
	public int Вправо {
		get { return clockConfig.ShiftByX; }
		// The horizontal centre shift is also unbounded, with its own ShiftByX reason.
		set { SetInt32(ref clockConfig.ShiftByX, value, ClockReason.ShiftByX); }
	}


	/// <summary>
	/// Размер для всех стрелок
	/// </summary>
	[DefaultValue( 0),
	Category(strClockHands),
	Description("Размер стрелок: -20 … +20")]
	public int СтрелкиПлюс {
		get { return clockConfig.DeltaHands; }
		// Bounds are -20 to 20, and the default of 0 lies in the middle. The setting applies to
		// all hands through one field.
		set { SetInt32(ref clockConfig.DeltaHands, value, -20, 20, ClockReason.DeltaHands); }
	}

	/// <summary>
	/// рисовать секундную стрелку
	/// </summary>
	[DefaultValue( typeof(YesNo), "Да"),
	Category(strClockHands),
	Description("Рисовать секундную стрелку")]
	public YesNo Секундная {
		get { return GetYesNo(clockConfig.DrawSecHand); }
		// The second hand has its own flag, separate from the DrawHands flag for the hands as a
		// whole.
		set { SetYesNo(ref clockConfig.DrawSecHand, value, ClockReason.DrawSecHand); }
	}

	/// <summary>
	/// рисовать стрелки
	/// </summary>
	[DefaultValue( typeof(YesNo), "Да"),
	Category(strClockHands),
	Description("Рисовать стрелки")]
	public YesNo СтрелкиЧасов {
		get { return GetYesNo(clockConfig.DrawHands); }
		// The DrawHands flag carries its own reason. Its relation to the second-hand flag is not
		// set here.
		set { SetYesNo(ref clockConfig.DrawHands, value, ClockReason.DrawHands); }
	}

	/// <summary>
	/// Размер хвостика всех стрелок
	/// </summary>
	[DefaultValue( 10),
	Category(strClockHands),
	Description("Задняя часть стрелок (в процентах: -75 … +75). Изначально: 10")]
	public int ЗадВсех {
		get { return clockConfig.AllBack; }
		// Bounds are -75 to 75 percent. The tail lengths for all hands, the hour hand, the minute
		// hand and the second hand are four separate fields, each with its own reason.
		set { SetInt32(ref clockConfig.AllBack, value, -75, 75, ClockReason.AllBack); }
	}

	/// <summary>
	/// Размер хвостика часовой стрелки
	/// </summary>
	[DefaultValue( 10),
	Category(strClockHands),
	Description("Задняя часть стрелок (в процентах: -75 … +75). Изначально: 10")]
	public int ЗадЧасовой {
		get { return clockConfig.HourBack; }
		// Hour-hand tail, with the same -75 to 75 range. The default is 10.
		set { SetInt32(ref clockConfig.HourBack, value, -75, 75, ClockReason.HourBack); }
	}

	/// <summary>
	/// Размер хвостика минутной стрелки
	/// </summary>
	[DefaultValue( 15),
	Category(strClockHands),
	Description("Задняя часть стрелок (в процентах: -75 … +75). Изначально: 15")]
	public int ЗадМинут {
		get { return clockConfig.MinuteBack; }
		// Minute-hand tail, with the same range. The default is 15.
		set { SetInt32(ref clockConfig.MinuteBack, value, -75, 75, ClockReason.MinuteBack); }
	}

	/// <summary>
	/// Размер хвостика секундной стрелки
	/// </summary>
	[DefaultValue( 20),
	Category(strClockHands),
	Description("Задняя часть стрелок (в процентах: -75 … +75). Изначально: 20")]
	public int ЗадСекунд {
		get { return clockConfig.SecondBack; }
		// Second-hand tail, with the same range. The default is 20.
		set { SetInt32(ref clockConfig.SecondBack, value, -75, 75, ClockReason.SecondBack); }
	}

	/// <summary>
	/// показывать внутренний кружочек
	/// </summary>
	[DefaultValue( typeof(YesNo), "Да"),
	Category(strClockHands),
	Description("Внутренний кружок - маленький")]
	public YesNo МалыйКруг {
		get { return GetYesNo(clockConfig.SmallCircle); }
		// The small inner circle flag is tagged SmallCircle.
		set { SetYesNo(ref clockConfig.SmallCircle, value, ClockReason.SmallCircle); }
	}

	/// <summary>
	/// антиалиасинг стрелок часов
	/// </summary>
	[DefaultValue( typeof(YesNo), "Да"),
	Category(strClockHands),
	Description("Сглаживать линии стрелок")]
	public YesNo Сглаживать {
		get { return GetYesNo(clockConfig.SmoothHand); }
		// Hand smoothing is the third antialiasing flag, apart from edge smoothing and dot
		// smoothing.
		set { SetYesNo(ref clockConfig.SmoothHand, value, ClockReason.SmoothHand); }
	}

	/// <summary>
	/// одна часть или отдельные задние части стрелок
	/// </summary>
	[DefaultValue( typeof(YesNo), "Нет"),
	Category(strClockHands),
	Description("Задняя часть стрелок  - одна пропорция")]
	public YesNo ОднаЧасть {
		get { return GetYesNo(clockConfig.OneBack); }
		// OneBack is stored as its own flag. The four tail fields above keep their values whatever
		// it holds.
		set { SetYesNo(ref clockConfig.OneBack, value, ClockReason.OneBack); }
	}

	// --- CommonInfo

	/// <summary>
	/// Градиентная форма
	/// </summary>
	[DefaultValue( typeof(YesNo), "Да"),
	Category(strMessages),
	Description("Градиентная форма")]
	public YesNo Градиент {
		get { return GetYesNo(clockConfig.InfoGradient); }
		// The gradient flag for the message window carries its own InfoGradient reason.
		set { SetYesNo(ref clockConfig.InfoGradient, value, ClockReason.InfoGradient); }
	}

	/// <summary>
	/// Общие цвета формы
	/// </summary>
	[DefaultValue( typeof(YesNo), "Да"),
	Category(strMessages),
	Description("Форма использует общую раскраску")]
	public YesNo ОбщиеЦвета {
		get { return GetYesNo(clockConfig.CommonInfo); }
		// The common-colors flag is tagged CommonInfo.
		set { SetYesNo(ref clockConfig.CommonInfo, value, ClockReason.CommonInfo); }
	}

	/// <summary>
	/// Системные цвета формы
	/// </summary>
	[DefaultValue( typeof(YesNo), "Да"),
	Category(strMessages),
	Description("Форма использует общую системную раскраску")]
	public YesNo ОдетаВСтиле {
		get { return GetYesNo(clockConfig.SystemInfo); }
		// The system-colors flag is tagged SystemInfo, separate from CommonInfo.
		set { SetYesNo(ref clockConfig.SystemInfo, value, ClockReason.SystemInfo); }
	}

	/// <summary>
	/// Форма border
	/// </summary>
	[DefaultValue(typeof(FormBorder) , "Нет"),
	Category(strMessages),
	Description("Тип границы окна")]
	public FormBorder Обрамление {
		get { return clockConfig.InfoBorder; }
		// The window border, the message edge and the message opacity all report the shared
		// ClockReason.InfoCommon tag instead of individual reasons.
		set { SetFormBorder(ref clockConfig.InfoBorder, value, ClockReason.InfoCommon); }
	}

	/// <summary>
	/// граница текста сообщения
	/// </summary>
	[DefaultValue( typeof(BorderType), "Простая"),
	Category(strMessages),
	Description("Тип границы текста сообщения")]
	public BorderType Граница {
		get { return clockConfig.MessageEdge; }
		// Also tagged InfoCommon, like the border and the opacity.
		set { SetBorderType(ref clockConfig.MessageEdge, value, ClockReason.InfoCommon); }
	}

	/// <summary>
	/// прозрачность сообщения
	/// </summary>
	[DefaultValue(typeof(Double), "1"),
	Category(strMessages),
	Description("100% - не прозрачно. Изначально: 100%"),
	TypeConverter(typeof(OpacityConverter))]
	public Double Проявленная {
		get { return clockConfig.InfoOpacity; }
		// Uses the same SetOpacity helper as the clock's opacities but is tagged InfoCommon.
		set { SetOpacity(ref clockConfig.InfoOpacity, value, ClockReason.InfoCommon); }
	}

	/// <summary>
	/// цвет текста в окошке
	/// </summary>
	[DefaultValue(typeof(Color), "Black"),
	Category(strMessages),
	Description("Цвет сообщения. Изначально: Black")]
	public Color ТекстИнфы {
		get { return clockConfig.InfoMsgText; }
		// The message text color and the color for everything else are separate fields with
		// separate reasons.
		set { SetColor(ref clockConfig.InfoMsgText, value, ClockReason.InfoMsgText); }
	}

	/// <summary>
	/// цвет всего - времени, календаря
	/// </summary>
	[DefaultValue(typeof(Color), "Black"),
	Category(strMessages),
	Description("Цвет остального. Изначально: Black")]
	public Color ТекстВсего {
		get { return clockConfig.InfoDlgText; }
		// Tagged InfoDlgText, so a change here is distinguished from the message text color above.
		set { SetColor(ref clockConfig.InfoDlgText, value, ClockReason.InfoDlgText); }
	}

}
