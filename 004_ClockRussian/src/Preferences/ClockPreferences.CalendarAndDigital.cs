/*
 * Exposes one clock's calendar, face-colour, digital-display and caption settings as
 * attribute-decorated properties that a property grid can show, group by category and compare with
 * their declared defaults. Almost every getter reads a field of the shared clockConfig object.
 * Almost every setter passes that field by reference to a helper on PreferencesBase or
 * Preferences, so the helper assigns the stored value in place. Most setters also pass a
 * ClockReason naming the change; several digital-format properties share ClockReason.DigitalPath,
 * and the two default-size properties pass ClockReason.Nothing. The size property is the exception
 * to the field pattern: it reads the main form and writes through a clockConfig method.
 */
using System.Drawing;
using System.Windows.Forms;

partial class ClockPreferences: Preferences
{
    /// <summary>
    /// MonthBounds is read straight from clockConfig. The setter passes it by ref, so
    /// PreferencesBase.SetColor can assign the field itself, with ClockReason.MonthBounds naming
    /// the change. The DefaultValue string is turned into a Color by the type's converter, so it
    /// must be a colour name that converter knows, such as RoyalBlue.
    /// </summary>
    [System.ComponentModel.Description("Цвет границы, если eё нет.\nИзначально: RoyalBlue")]
    [System.ComponentModel.Category(strCalendar)]
    [System.ComponentModel.DefaultValue(typeof(Color), "RoyalBlue")]
    public Color ЛинияГраницы
    {
      get { return clockConfig.MonthBounds; }
      set { PreferencesBase.SetColor(ref clockConfig.MonthBounds, value, ClockReason.MonthBounds); }
    }

    /// <summary>
    /// Every property from here to the yes/no options uses the strCalendar category, which places
    /// them under one heading in the grid. Attribute order, such as Category coming first here, has
    /// no effect.
    /// </summary>
    [System.ComponentModel.Category(strCalendar)]
    [System.ComponentModel.Description("Дни до и после текущего месяца.\nИзначально: LightSteelBlue")]
    [System.ComponentModel.DefaultValue(typeof(Color), "LightSteelBlue")]
    public Color Окружающие
    {
      // CalTrailFore follows the same read-and-pass-by-ref pattern as the border colour above.
      // Only the field and the ClockReason member differ between these colour properties.
      get { return clockConfig.CalTrailFore; }
      set { PreferencesBase.SetColor(ref clockConfig.CalTrailFore, value, ClockReason.CalTrailFore); }
    }

    [System.ComponentModel.Description("Изначально: MintCream")]
    [System.ComponentModel.Category(strCalendar)]
    [System.ComponentModel.DefaultValue(typeof(Color), "MintCream")]
    public Color ОбщийТекст
    {
      get { return clockConfig.CalForeColor; }
      set { PreferencesBase.SetColor(ref clockConfig.CalForeColor, value, ClockReason.CalForeColor); }
    }

    [System.ComponentModel.Description("Изначально: SteelBlue")]
    [System.ComponentModel.Category(strCalendar)]
    [System.ComponentModel.DefaultValue(typeof(Color), "SteelBlue")]
    public Color ОбщийФон
    {
      get { return clockConfig.CalBackColor; }
      set { PreferencesBase.SetColor(ref clockConfig.CalBackColor, value, ClockReason.CalBackColor); }
    }

    [System.ComponentModel.Description("Также и для выбранного дня.\nИзначально: DarkBlue")]
    [System.ComponentModel.Category(strCalendar)]
    [System.ComponentModel.DefaultValue(typeof(Color), "DarkBlue")]
    public Color ТекстЗаголовка
    {
      get { return clockConfig.CalTitleFore; }
      set { PreferencesBase.SetColor(ref clockConfig.CalTitleFore, value, ClockReason.CalTitleFore); }
    }

    /// <summary>
    /// CalTitleBack's description ties it to more than the title. The code itself writes only
    /// CalTitleBack and reports only ClockReason.CalTitleBack.
    /// </summary>
    [System.ComponentModel.Description("Также и для фона выбранного дня и окружающего текста. Изначально: AliceBlue")]
    [System.ComponentModel.Category(strCalendar)]
    [System.ComponentModel.DefaultValue(typeof(Color), "AliceBlue")]
    public Color ФонЗаголовка
    {
      get { return clockConfig.CalTitleBack; }
      set { PreferencesBase.SetColor(ref clockConfig.CalTitleBack, value, ClockReason.CalTitleBack); }
    }

    /// <summary>
    /// The enum converter parses the DefaultValue text "Нет", so that text has to match a YesNo
    /// member name exactly. The same applies to "Да" on other yes/no properties.
    /// </summary>
    [System.ComponentModel.Description("Показывать номера недель")]
    [System.ComponentModel.Category(strCalendar)]
    [System.ComponentModel.DefaultValue(typeof(YesNo), "Нет")]
    public YesNo НомераНедель
    {
      // GetYesNo produces the YesNo shown in the grid from the stored CalLeftWeeks value. SetYesNo
      // writes the field back by ref with its own ClockReason.
      get { return Preferences.GetYesNo(clockConfig.CalLeftWeeks); }
      set { Preferences.SetYesNo(ref clockConfig.CalLeftWeeks, value, ClockReason.CalLeftWeeks); }
    }

    [System.ComponentModel.Description("Вести захваченный календарь")]
    [System.ComponentModel.Category(strCalendar)]
    [System.ComponentModel.DefaultValue(typeof(YesNo), "Нет")]
    public YesNo ВестиКалендарь
    {
      get { return Preferences.GetYesNo(clockConfig.LeadCalendar); }
      set { Preferences.SetYesNo(ref clockConfig.LeadCalendar, value, ClockReason.LeadCalendar); }
    }

    [System.ComponentModel.Description("Показать календарь на старте программы")]
    [System.ComponentModel.Category(strCalendar)]
    [System.ComponentModel.DefaultValue(typeof(YesNo), "Нет")]
    public YesNo ПоказатьСразу
    {
      get { return Preferences.GetYesNo(clockConfig.ShowCalendar); }
      // Unlike the neighbouring yes/no setters, this one passes no ClockReason, so SetYesNo
      // receives only the field and the new value. The alarms switch further down is the only
      // other setter in this group written this way.
      set { Preferences.SetYesNo(ref clockConfig.ShowCalendar, value); }
    }

    [System.ComponentModel.Description("Показывать кнопку закрывания если без границы")]
    [System.ComponentModel.Category(strCalendar)]
    [System.ComponentModel.DefaultValue(typeof(YesNo), "Да")]
    public YesNo КнопкаЗакрытия
    {
      get { return Preferences.GetYesNo(clockConfig.PCloseButton); }
      set { Preferences.SetYesNo(ref clockConfig.PCloseButton, value, ClockReason.PCloseButton); }
    }

    [System.ComponentModel.Description("Выравнивать календарь по краям и формам")]
    [System.ComponentModel.Category(strCalendar)]
    [System.ComponentModel.DefaultValue(typeof(YesNo), "Да")]
    public YesNo Выравнивать
    {
      get { return Preferences.GetYesNo(clockConfig.AlignCalendar); }
      set { Preferences.SetYesNo(ref clockConfig.AlignCalendar, value, ClockReason.AlignCalendar); }
    }

    /// <summary>
    /// Properties from here to the hour hand use strClockColors, so the face colours form a
    /// separate grid group from the calendar ones.
    /// </summary>
    [System.ComponentModel.Description("Цвет для 3, 6, 9, 12 часов.\nИзначально: WhiteSmoke")]
    [System.ComponentModel.Category(strClockColors)]
    [System.ComponentModel.DefaultValue(typeof(Color), "WhiteSmoke")]
    public Color БольшихТочек
    {
      get { return clockConfig.BigsColor; }
      // BigsColor uses the two-argument SetColor form with its own ClockReason, like every other
      // colour setter here except the two that pass an extra true.
      set { PreferencesBase.SetColor(ref clockConfig.BigsColor, value, ClockReason.BigsColor); }
    }

    [System.ComponentModel.Description("Цвет для 5-ти минуток.\nИзначально: Aqua")]
    [System.ComponentModel.Category(strClockColors)]
    [System.ComponentModel.DefaultValue(typeof(Color), "Aqua")]
    public Color МаленькихТочек
    {
      get { return clockConfig.DotsColor; }
      set { PreferencesBase.SetColor(ref clockConfig.DotsColor, value, ClockReason.DotsColor); }
    }

    [System.ComponentModel.Description("Изначально: Aquamarine")]
    [System.ComponentModel.Category(strClockColors)]
    [System.ComponentModel.DefaultValue(typeof(Color), "Aquamarine")]
    public Color МинутнойСтрелки
    {
      get { return clockConfig.MinuteColor; }
      set { PreferencesBase.SetColor(ref clockConfig.MinuteColor, value, ClockReason.MinuteColor); }
    }

    [System.ComponentModel.Description("Изначально: Red")]
    [System.ComponentModel.Category(strClockColors)]
    [System.ComponentModel.DefaultValue(typeof(Color), "Red")]
    public Color СекунднойСтрелки
    {
      get { return clockConfig.SecondColor; }
      set { PreferencesBase.SetColor(ref clockConfig.SecondColor, value, ClockReason.SecondColor); }
    }

    [System.ComponentModel.Description("Цвет тонкой рамки.\nИзначально: SkyBlue")]
    [System.ComponentModel.Category(strClockColors)]
    [System.ComponentModel.DefaultValue(typeof(Color), "SkyBlue")]
    public Color ТонкойРамкиЧасов
    {
      get { return clockConfig.BorderColor; }
      set { PreferencesBase.SetColor(ref clockConfig.BorderColor, value, ClockReason.BorderColor); }
    }

    [System.ComponentModel.Description("Цвет видимого фона. Для полной прозрачности см.\nЦвет Прозрачности. Изначально: DarkGray")]
    [System.ComponentModel.Category(strClockColors)]
    [System.ComponentModel.DefaultValue(typeof(Color), "DarkGray")]
    public Color БезКартинки
    {
      get { return clockConfig.BackColor; }
      set { PreferencesBase.SetColor(ref clockConfig.BackColor, value, ClockReason.BackColor); }
    }

    [System.ComponentModel.Description("Цвет фона полной прозрачности.\nTransparent - не устанавливать. Изначально: Transparent")]
    [System.ComponentModel.Category(strClockColors)]
    [System.ComponentModel.DefaultValue(typeof(Color), "Transparent")]
    public Color ЦветПрозрачности
    {
      get { return clockConfig.Transparent; }
      // An extra true argument comes before the reason. Only this setter and the CapsLock one
      // below pass it. Both descriptions single out the Transparent value, and Transparent is also
      // this property's declared default.
      set { PreferencesBase.SetColor(ref clockConfig.Transparent, value, true, ClockReason.Transparent); }
    }

    [System.ComponentModel.Description("Caps Lock. Цвет тонкой рамки. См: Показывать - Прозрачно\nTransparent - не устанавливать. Изначально: Aqua")]
    [System.ComponentModel.Category(strClockColors)]
    [System.ComponentModel.DefaultValue(typeof(Color), "Aqua")]
    public Color CapsLock
    {
      get { return clockConfig.CapsLock; }
      // Shares the four-argument SetColor call with the transparency colour, passing true and
      // ClockReason.CapsLock.
      set { PreferencesBase.SetColor(ref clockConfig.CapsLock, value, true, ClockReason.CapsLock); }
    }

    [System.ComponentModel.Description("Изначально: Yellow")]
    [System.ComponentModel.Category(strClockColors)]
    [System.ComponentModel.DefaultValue(typeof(Color), "Yellow")]
    public Color ЧасовойСтрелки
    {
      get { return clockConfig.HourColor; }
      set { PreferencesBase.SetColor(ref clockConfig.HourColor, value, ClockReason.HourColor); }
    }

    /// <summary>
    /// Properties from here to the gradient switch use strClockDigital. This includes the size and
    /// centre-offset properties, not only the ones about digit appearance.
    /// </summary>
    [System.ComponentModel.Description("Показывать цифровые часы")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(typeof(YesNo), "Нет")]
    public YesNo Дигитальные
    {
      get { return Preferences.GetYesNo(clockConfig.DigitalClock); }
      set { Preferences.SetYesNo(ref clockConfig.DigitalClock, value, ClockReason.DigitalClock); }
    }

    [System.ComponentModel.Description("Автоматически увеличивать размер")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(typeof(YesNo), "Да")]
    public YesNo АвтоРазмер
    {
      get { return Preferences.GetYesNo(clockConfig.AdjustSize); }
      set { Preferences.SetYesNo(ref clockConfig.AdjustSize, value, ClockReason.AdjustSize); }
    }

    [System.ComponentModel.Description("Рисовать границу цифр")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(typeof(YesNo), "Нет")]
    public YesNo ОкантовкаЦифр
    {
      get { return Preferences.GetYesNo(clockConfig.DigitsBorder); }
      set { Preferences.SetYesNo(ref clockConfig.DigitsBorder, value, ClockReason.DigitsBorder); }
    }

    [System.ComponentModel.Description("Tик-так двоеточие")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(typeof(YesNo), "Да")]
    public YesNo Тикающие
    {
      get { return Preferences.GetYesNo(clockConfig.TickingColon); }
      set { Preferences.SetYesNo(ref clockConfig.TickingColon, value, ClockReason.TickingColon); }
    }

    /// <summary>
    /// The font converter parses "Impact, 24" as the Impact family at size 24 in its default unit,
    /// points.
    /// </summary>
    [System.ComponentModel.Description("Шрифт для цифр.\nИзначально: 'Impact; 24'")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(typeof(Font), "Impact, 24")]
    public Font  ШрифтЦифр
    {
      get { return clockConfig.DigitsFont; }
      // The font change is reported as ClockReason.DigitalPath rather than a font-specific reason.
      // The mode, am/pm flag, the five format strings and both centre offsets below pass the same
      // reason, so all of them are reported identically.
      set { PreferencesBase.SetFont(ref clockConfig.DigitsFont, value, ClockReason.DigitalPath); }
    }

    [System.ComponentModel.Description("Внутреннее: 9:05, 21:45")]
    [System.ComponentModel.DefaultValue(typeof(DigitalMode), "Текущее")]
    [System.ComponentModel.Category(strClockDigital)]
    public DigitalMode Представление
    {
      // DigitalMode is an enum whose default member name is "Текущее". SetDigitalMode writes it by
      // ref under ClockReason.DigitalPath.
      get { return clockConfig.DigitalMode; }
      set { PreferencesBase.SetDigitalMode(ref clockConfig.DigitalMode, value, ClockReason.DigitalPath); }
    }

    [System.ComponentModel.Description("Для настраиваемого. Показывать am-pm")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(typeof(YesNo), "Нет")]
    public YesNo ПоказыватьAmPm
    {
      get { return Preferences.GetYesNo(clockConfig.ShowAmPm); }
      set { Preferences.SetYesNo(ref clockConfig.ShowAmPm, value, ClockReason.DigitalPath); }
    }

    [System.ComponentModel.Description("Для настраиваемого.\nИзначально: ' mm'")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(" mm")]
    public string ФорматМинут
    {
      get { return clockConfig.MinuteFormat; }
      // The third argument, " mm", is the same text as the DefaultValue attribute. The hour,
      // separator, AM and PM setters below follow the same pattern with "H ", " :", " AM" and "
      // PM", so the attribute and the setter call must be edited together.
      set { PreferencesBase.SetString(ref clockConfig.MinuteFormat, value, " mm", ClockReason.DigitalPath); }
    }

    [System.ComponentModel.Description("Для настраиваемого.\nИзначально: 'H '")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue("H ")]
    public string ФорматЧаса
    {
      get { return clockConfig.HourFormat; }
      set { PreferencesBase.SetString(ref clockConfig.HourFormat, value, "H ", ClockReason.DigitalPath); }
    }

    [System.ComponentModel.Description("Для настраиваемого.\nИзначально: ' :'")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(" :")]
    public string Разделитель
    {
      get { return clockConfig.ColonFormat; }
      set { PreferencesBase.SetString(ref clockConfig.ColonFormat, value, " :", ClockReason.DigitalPath); }
    }

    [System.ComponentModel.Description("Для настраиваемого.\nИзначально: ' AM'")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(" AM")]
    public string ФорматДляAM
    {
      get { return clockConfig.AMFormat; }
      set { PreferencesBase.SetString(ref clockConfig.AMFormat, value, " AM", ClockReason.DigitalPath); }
    }

    [System.ComponentModel.Description("Для настраиваемого.\nИзначально: ' PM'")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(" PM")]
    public string ФорматДляPM
    {
      get { return clockConfig.PMFormat; }
      set { PreferencesBase.SetString(ref clockConfig.PMFormat, value, " PM", ClockReason.DigitalPath); }
    }

    /// <summary>
    /// SizeConverter reads "124,106" as width 124 and height 106, the same numbers as the X and Y
    /// size defaults below.
    /// </summary>
    [System.ComponentModel.Description("Общий размер часов в пикселях.\nИзначально: 124; 106")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(typeof(Size), "124,106")]
    public Size Размеры
    {
      // The getter reports the live client size of Program.MainForm, not a clockConfig field.
      // Writing goes through clockConfig.SetClientSize instead of a by-ref helper, so a value just
      // set appears here only as the form's actual size.
      get { return Program.MainForm.ClientSize; }
      set { clockConfig.SetClientSize(value); }
    }

    [System.ComponentModel.Description("Ширина часов в пикселях по-умолчанию (Ctrl-H. Shift - Обратное). Изначально: 124")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(124)]
    public int РазмерX
    {
      get { return clockConfig.DigitalSizeX; }
      // SetInt32 gets the limits 24 and 480 alongside the value. The default of 124 lies inside
      // them, as does the Y default of 106. Both size setters pass ClockReason.Nothing instead of
      // a member named after the field.
      set { PreferencesBase.SetInt32(ref clockConfig.DigitalSizeX, value, 24, 480, ClockReason.Nothing); }
    }

    [System.ComponentModel.Description("Высота часов в пикселях по-умолчанию (Ctrl-H. Shift - Обратное). Изначально: 106")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(106)]
    public int РазмерY
    {
      get { return clockConfig.DigitalSizeY; }
      set { PreferencesBase.SetInt32(ref clockConfig.DigitalSizeY, value, 24, 480, ClockReason.Nothing); }
    }

    [System.ComponentModel.Description("Сдвиг центра по X (право-лево)")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(0)]
    public int СдвигПоX
    {
      get { return clockConfig.CenterX; }
      // No limits are passed for the centre offsets, unlike the size, edge and shadow setters, so
      // any int, including negatives, reaches SetInt32 with ClockReason.DigitalPath.
      set { PreferencesBase.SetInt32(ref clockConfig.CenterX, value, ClockReason.DigitalPath); }
    }

    [System.ComponentModel.Description("Сдвиг центра по Y (верх-низ)")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(0)]
    public int СдвигПоY
    {
      get { return clockConfig.CenterY; }
      set { PreferencesBase.SetInt32(ref clockConfig.CenterY, value, ClockReason.DigitalPath); }
    }

    [System.ComponentModel.Description("Как закрасить")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(typeof(FillDigits), "Градиент")]
    public FillDigits Заполнение
    {
      get { return clockConfig.FillDigits; }
      // FillDigits is an enum with "Градиент" as the declared default. It is written through
      // SetFillDigits with its own reason, not DigitalPath.
      set { PreferencesBase.SetFillDigits(ref clockConfig.FillDigits, value, ClockReason.FillDigits); }
    }

    [System.ComponentModel.Description("Прозрачность границы цифр.\n255 - не прозрачно. 0 - прозрачно. Изначально: 100")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(100)]
    public int Прозрачность
    {
      get { return clockConfig.EdgesAlpha; }
      // The limits 0 and 255 span the full range of a colour's alpha byte. The default of 100 sits
      // inside that range, and the description reads 255 as opaque and 0 as fully clear.
      set { PreferencesBase.SetInt32(ref clockConfig.EdgesAlpha, value, 0, 255, ClockReason.EdgesAlpha); }
    }

    [System.ComponentModel.Description("Толщина окантовки")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(1)]
    public int ТолщинаКрая
    {
      get { return clockConfig.EdgesWidth; }
      // EdgesWidth is limited to 0 through 4. Its default of 1 is inside that range, and 0 is an
      // allowed width.
      set { PreferencesBase.SetInt32(ref clockConfig.EdgesWidth, value, 0, 4, ClockReason.EdgesWidth); }
    }

    [System.ComponentModel.Description("Изначально: RoyalBlue")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(typeof(Color), "RoyalBlue")]
    public Color ЦветРазделителя
    {
      get { return clockConfig.ColonColor; }
      set { PreferencesBase.SetColor(ref clockConfig.ColonColor, value, ClockReason.ColonColor); }
    }

    [System.ComponentModel.Description("Изначально: DodgerBlue")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(typeof(Color), "DodgerBlue")]
    public Color ЦветДляЦифири
    {
      get { return clockConfig.DigitColor; }
      set { PreferencesBase.SetColor(ref clockConfig.DigitColor, value, ClockReason.DigitColor); }
    }

    [System.ComponentModel.Description("Изначально: DarkTurquoise")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(typeof(Color), "DarkTurquoise")]
    public Color ЦветОкантовки
    {
      get { return clockConfig.EdgesColor; }
      set { PreferencesBase.SetColor(ref clockConfig.EdgesColor, value, ClockReason.EdgesColor); }
    }

    [System.ComponentModel.Description("Или левый. Изначально: SlateBlue")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(typeof(Color), "SlateBlue")]
    public Color ЦветВерхний
    {
      // GradColor1 and GradColor2 are set independently, each under its own ClockReason. Nothing
      // here keeps them different from each other.
      get { return clockConfig.GradColor1; }
      set { PreferencesBase.SetColor(ref clockConfig.GradColor1, value, ClockReason.GradColor1); }
    }

    [System.ComponentModel.Description("Изначально: DeepSkyBlue")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(typeof(Color), "DeepSkyBlue")]
    public Color ЦветГрадиента
    {
      get { return clockConfig.GradColor2; }
      set { PreferencesBase.SetColor(ref clockConfig.GradColor2, value, ClockReason.GradColor2); }
    }

    [System.ComponentModel.Description("Или слево направо")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(typeof(YesNo), "Да")]
    public YesNo ЦветСверхуВниз
    {
      get { return Preferences.GetYesNo(clockConfig.VerticalGrad); }
      // VerticalGrad and FullSizeGrad are plain yes/no switches with their own reasons. Their
      // descriptions name the alternative behaviour when they are off.
      set { Preferences.SetYesNo(ref clockConfig.VerticalGrad, value, ClockReason.VerticalGrad); }
    }

    [System.ComponentModel.Description("Или со вторым цветом посередине")]
    [System.ComponentModel.Category(strClockDigital)]
    [System.ComponentModel.DefaultValue(typeof(YesNo), "Нет")]
    public YesNo ПолныйГрадиент
    {
      get { return Preferences.GetYesNo(clockConfig.FullSizeGrad); }
      set { Preferences.SetYesNo(ref clockConfig.FullSizeGrad, value, ClockReason.FullSizeGrad); }
    }

    /// <summary>
    /// Unlike every other property in this class, the name has no DefaultValue attribute, so the
    /// grid has no declared default to compare ClockName against or reset it to.
    /// </summary>
    [System.ComponentModel.Description("Любое имя для данных часов (имя города - для часового пояса)")]
    [System.ComponentModel.Category(strClockNaming)]
    public string  АЧтоНаписать
    {
      get { return clockConfig.ClockName; }
      // This SetString call passes no default text, unlike the format-string setters, so ClockName
      // gets only the value and ClockReason.ClockName.
      set { PreferencesBase.SetString(ref clockConfig.ClockName, value, ClockReason.ClockName); }
    }

    [System.ComponentModel.Description("Показывать время и дату на основе заданных шаблонов")]
    [System.ComponentModel.Category(strClockNaming)]
    [System.ComponentModel.DefaultValue(typeof(YesNo), "Нет")]
    public YesNo ВСвоёмФормате
    {
      get { return Preferences.GetYesNo(clockConfig.UseStamps); }
      set { Preferences.SetYesNo(ref clockConfig.UseStamps, value, ClockReason.UseStamps); }
    }

    [System.ComponentModel.Description("Напоминалки для данных часов - с часовым сдвигом")]
    [System.ComponentModel.Category(strClockNaming)]
    [System.ComponentModel.DefaultValue(typeof(YesNo), "Да")]
    public YesNo Напоминалкам
    {
      get { return Preferences.GetYesNo(clockConfig.ShiftedAlarms); }
      set { Preferences.SetYesNo(ref clockConfig.ShiftedAlarms, value, ClockReason.ShiftedAlarms); }
    }

    [System.ComponentModel.Description("Показывать: дата - время - день недели - заданное имя")]
    [System.ComponentModel.Category(strClockNaming)]
    [System.ComponentModel.DefaultValue(typeof(WhatTheName), "Определённое")]
    public WhatTheName КакоеСодержание
    {
      get { return clockConfig.WhatTheName; }
      // WhatTheName is an enum whose declared default member name is "Определённое".
      // SetWhatTheName writes it by ref.
      set { PreferencesBase.SetWhatTheName(ref clockConfig.WhatTheName, value, ClockReason.WhatTheName); }
    }

    [System.ComponentModel.Description("Где расположена надпись")]
    [System.ComponentModel.Category(strClockNaming)]
    [System.ComponentModel.DefaultValue(typeof(Alignment), "Центр")]
    public Alignment КрайРасположения
    {
      get { return clockConfig.NameAlignment; }
      set { PreferencesBase.SetAlignment(ref clockConfig.NameAlignment, value, ClockReason.NameAlignment); }
    }

    /// <summary>
    /// Under .NET custom format rules, the default "H:mm" shows 9:05 and 21:45 unchanged. With
    /// "h:mm tt", 21:45 becomes 9:45 followed by the culture's PM designator, and 9:05 stays 9:05
    /// with the AM designator.
    /// </summary>
    [System.ComponentModel.Description("H:mm <-> h:mm tt (H -> 1 - 24, h -> 1 - 12, tt - для am/pm)")]
    [System.ComponentModel.Category(strClockNaming)]
    [System.ComponentModel.DefaultValue("H:mm")]
    public string  ФорматВремени
    {
      get { return clockConfig.TimeStamp; }
      // The default text passed to SetString is LocalBase.TimeFormat, not the attribute's literal
      // "H:mm". The grid's default and the setter's default therefore come from different places.
      set { PreferencesBase.SetString(ref clockConfig.TimeStamp, value, LocalBase.TimeFormat, ClockReason.TimeStamp); }
    }

    [System.ComponentModel.Description("dd.MM.yy (MMMM - месяц, yyyy - год)")]
    [System.ComponentModel.Category(strClockNaming)]
    [System.ComponentModel.DefaultValue("dd.MM.yyyy")]
    public string ШаблонДаты
    {
      get { return clockConfig.DateStamp; }
      // In the default pattern, dd and MM pad the day and month to two digits and yyyy gives a
      // four-digit year. The setter's default text comes from LocalBase.DateFormat.
      set { PreferencesBase.SetString(ref clockConfig.DateStamp, value, LocalBase.DateFormat, ClockReason.DateStamp); }
    }

    [System.ComponentModel.Description("Показывать напоминалки для данных часов")]
    [System.ComponentModel.Category(strClockNaming)]
    [System.ComponentModel.DefaultValue(typeof(YesNo), "Да")]
    public YesNo Напоминалки
    {
      get { return Preferences.GetYesNo(clockConfig.ShowAlarms); }
      // Like the calendar start-up switch, this yes/no setter passes no ClockReason, only
      // ShowAlarms and the value.
      set { Preferences.SetYesNo(ref clockConfig.ShowAlarms, value); }
    }

    /// <summary>
    /// CultureInfoConverter turns "fr-FR" into a CultureInfo for the declared default. The
    /// general-language property below does the same with "ru-RU".
    /// </summary>
    [System.ComponentModel.Description("Некоторый язык для надписи (день недели).\nИспользуйте 'Некоторый Язык' для выбора из списка.")]
    [System.ComponentModel.Category(strClockNaming)]
    [System.ComponentModel.DefaultValue(typeof(System.Globalization.CultureInfo), "fr-FR")]
    public System.Globalization.CultureInfo НекоторыйЯзык
    {
      get { return clockConfig.SpecCulture; }
      // SpecCulture and CurrCulture are both written through SetCultureInfo with separate reasons.
      // The Culture enum property below is a third, separate setting stored in WhatCulture.
      set { PreferencesBase.SetCultureInfo(ref clockConfig.SpecCulture, value, ClockReason.SpecCulture); }
    }

    [System.ComponentModel.Description("Обший язык для надписей.\nИспользуйте 'Обший Язык' для выбора из списка.")]
    [System.ComponentModel.Category(strClockNaming)]
    [System.ComponentModel.DefaultValue(typeof(System.Globalization.CultureInfo), "ru-RU")]
    public System.Globalization.CultureInfo ОбщийЯзыкЧасов
    {
      get { return clockConfig.CurrCulture; }
      set { PreferencesBase.SetCultureInfo(ref clockConfig.CurrCulture, value, ClockReason.CurrCulture); }
    }

    [System.ComponentModel.Description("Язык для месяцев и дней недели")]
    [System.ComponentModel.Category(strClockNaming)]
    [System.ComponentModel.DefaultValue(typeof(Culture), "Общий")]
    public Culture ЯзыкНадписи
    {
      get { return clockConfig.WhatCulture; }
      set { PreferencesBase.SetCulture(ref clockConfig.WhatCulture, value, ClockReason.WhatCulture); }
    }

    [System.ComponentModel.Description("Часы с надписью")]
    [System.ComponentModel.Category(strClockNaming)]
    [System.ComponentModel.DefaultValue(typeof(YesNo), "Да")]
    public YesNo НадписьНаЧасах
    {
      get { return Preferences.GetYesNo(clockConfig.DrawName); }
      set { Preferences.SetYesNo(ref clockConfig.DrawName, value, ClockReason.DrawName); }
    }

    [System.ComponentModel.Description("Надпись с тенью")]
    [System.ComponentModel.Category(strClockNaming)]
    [System.ComponentModel.DefaultValue(typeof(YesNo), "Нет")]
    public YesNo НадписьСТенью
    {
      get { return Preferences.GetYesNo(clockConfig.DrawShadow); }
      set { Preferences.SetYesNo(ref clockConfig.DrawShadow, value, ClockReason.DrawShadow); }
    }

    [System.ComponentModel.Description("Надпись на стекле - поверх всего")]
    [System.ComponentModel.Category(strClockNaming)]
    [System.ComponentModel.DefaultValue(typeof(YesNo), "Нет")]
    public YesNo НадписьНаСтекле
    {
      get { return Preferences.GetYesNo(clockConfig.NameOnGlass); }
      set { Preferences.SetYesNo(ref clockConfig.NameOnGlass, value, ClockReason.NameOnGlass); }
    }

    [System.ComponentModel.Description("Отступ и сдвиг от левого и правого края")]
    [System.ComponentModel.Category(strClockNaming)]
    [System.ComponentModel.DefaultValue(0)]
    public int ОтступНадписиX
    {
      get { return clockConfig.GapForNameX; }
      // The horizontal caption gap takes any int, since no limits are passed.
      set { PreferencesBase.SetInt32(ref clockConfig.GapForNameX, value, ClockReason.GapForNameX); }
    }

    [System.ComponentModel.Description("Отступ и сдвиг от верхнего и нижнего края")]
    [System.ComponentModel.Category(strClockNaming)]
    [System.ComponentModel.DefaultValue(-16)]
    public int ОтступНадписиY
    {
      get { return clockConfig.GapForNameY; }
      // No limits are passed here either. This is consistent with the negative default of -16,
      // which a lower bound of zero would exclude.
      set { PreferencesBase.SetInt32(ref clockConfig.GapForNameY, value, ClockReason.GapForNameY); }
    }

    [System.ComponentModel.Description("Сглаживать надпись")]
    [System.ComponentModel.Category(strClockNaming)]
    [System.ComponentModel.DefaultValue(typeof(YesNo), "Да")]
    public YesNo СгладитьКрая
    {
      get { return Preferences.GetYesNo(clockConfig.SmoothName); }
      set { Preferences.SetYesNo(ref clockConfig.SmoothName, value, ClockReason.SmoothName); }
    }

    [System.ComponentModel.Description("Добавить надпись (имя) в подсказку иконки")]
    [System.ComponentModel.Category(strClockNaming)]
    [System.ComponentModel.DefaultValue(typeof(YesNo), "Нет")]
    public YesNo НадписьДляИконки
    {
      get { return Preferences.GetYesNo(clockConfig.NameInIcon); }
      set { Preferences.SetYesNo(ref clockConfig.NameInIcon, value, ClockReason.NameInIcon); }
    }

    [System.ComponentModel.Description("Добавить надпись (имя) в подсказку часов")]
    [System.ComponentModel.Category(strClockNaming)]
    [System.ComponentModel.DefaultValue(typeof(YesNo), "Нет")]
    public YesNo ТакжеПодсказке
    {
      get { return Preferences.GetYesNo(clockConfig.NameInTip); }
      set { Preferences.SetYesNo(ref clockConfig.NameInTip, value, ClockReason.NameInTip); }
    }

    [System.ComponentModel.Description("Добавить надпись (имя) в заголовок сообщения")]
    [System.ComponentModel.Category(strClockNaming)]
    [System.ComponentModel.DefaultValue(typeof(YesNo), "Да")]
    public YesNo ТакжеСообщению
    {
      get { return Preferences.GetYesNo(clockConfig.NameInAlarm); }
      set { Preferences.SetYesNo(ref clockConfig.NameInAlarm, value, ClockReason.NameInAlarm); }
    }

    [System.ComponentModel.Description("Сдвиг Тени по X (право-лево)")]
    [System.ComponentModel.Category(strClockNaming)]
    [System.ComponentModel.DefaultValue(1)]
    public int СдвигТениX
    {
      get { return clockConfig.ShadowX; }
      // Both shadow offsets are given the limits -12 and 12, so the default of 1 for each, and
      // negative offsets, are allowed.
      set { PreferencesBase.SetInt32(ref clockConfig.ShadowX, value, -12, 12, ClockReason.ShadowX); }
    }

    [System.ComponentModel.Description("Сдвиг Тени по Y (верх-низ)")]
    [System.ComponentModel.Category(strClockNaming)]
    [System.ComponentModel.DefaultValue(1)]
    public int СдвигТениY
    {
      get { return clockConfig.ShadowY; }
      set { PreferencesBase.SetInt32(ref clockConfig.ShadowY, value, -12, 12, ClockReason.ShadowY); }
    }
}
