/*
 * Presents the clock's settings as typed properties for a property grid. Each getter reads a field
 * of the static clockConfig or schemesConfig object, and each setter writes it back through a
 * helper: SetColor, SetInt32, SetYesNo, SetFileName, SetFont, SetString, SetGradientMode or
 * SetUsedKeyCode. Setters pass range limits, a fallback name or a ClockReason tag where relevant.
 * The Category, Description and DefaultValue attributes control how the grid groups, explains and
 * marks each value. Because both config fields are static, every instance edits the same settings.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using Microsoft.Win32;

  [DefaultProperty(nameof(ИспользоватьГрадиент))]
  partial class ClockPreferences : Preferences
  {
    #region Category

    /// <summary>
    /// Category names shown by the grid. Categories are sorted alphabetically, so the leading
    /// prefix ("1a.", "4c.", "6g.") sets the order of the groups: 1a comes before 1b, 1b before 2a,
    /// and so on. A new category needs a prefix that sorts into the intended place, or it will land
    /// elsewhere in the grid.
    /// </summary>
    public const string
      strCommon = "1a. Общие",
      strSchemes = "1b. Схемы",

      strPlusSound = "2a. Мелодии",
      strCalendar = "3a. Календарь",

      strClockColors = "4a. Часы. Цвета",
      strClockHands = "4b. Часы. Стрелки",
      strClockNaming = "4c. Часы. Написать",
      strClockPicture = "4d. Часы. Картинка",
      strClockIsTo = "4e. Часы. Поведение",
      strClockShow = "4f.  Часы. Показывать",
      strClockDigital = "4g. Часы. Дигитальные",

      strAlarmDesign = "5a. Напоминалка. Дизайн",
      strAlarmLegend = "5b. Напоминалка. Надписи",
      strAlarmAnimate = "5c. Напоминалка. Анимация",
      strAlarmsShow = "5d. Напоминалки. Поведение",
      strAlarmsTimes = "5e. Напоминалки. Промежутки",
      strAlarmsColors = "5f.  Напоминалки. Цвета",

      strMenuSystem = "6a. Общие. Своё меню",
      strMessages = "6b. Общие. Сообщения",
      strPlusCapture = "6c. Общие. Прилипание",
      strPlayer = "6d. Общие. Проигрыватель",
      strVolumes = "6e. Громкость проигрывания",
      strHotKeys = "6f.  Общие. Горячие клавиши",
      strOnTrayIcon = "6g. Общие. Иконка на панели";

    #endregion

    /// <summary>
    /// Name constants without the numeric prefix used by the categories above. Being const, their
    /// values are compiled into any code that refers to them, so changing one needs that code
    /// rebuilt.
    /// </summary>
    public const string
      strCapsLock = "CapsLock",
      strCapsAlpha = "Прозрачно",
      strClockAlarm = "ЦветЧасов",
      strBorderAlarm = "ЦветГраниц",
      strBorderAlpha = "ГраньПрозрачна";

    /// <summary>
    /// Shared state behind almost every property here. Because it is static, two ClockPreferences
    /// objects shown in two grids read and write the same fields.
    /// </summary>
    public static ClockConfig clockConfig;

    /// <summary>
    /// Backing store for the Schemes category only; all other categories go through clockConfig.
    /// </summary>
    public static SchemesConfig schemesConfig;

    /// <summary>
    /// DefaultValue gives the type plus the name "Bisque", which the grid turns into a Color
    /// through the Color type converter. The grid shows the value in bold whenever it differs from
    /// that default, and Reset restores it.
    /// </summary>
    [Category(strCommon)]
    [Description("Oбщий цвет для расцветки (если не системный).\nИзначально: Bisque")]
    [DefaultValue(typeof(Color), nameof(Color.Bisque))]
    public Color АльтернативныйЦвет
    {
      get { return clockConfig.CommonColor; }
      // ClockReason.BackColors is the tag shared by most setters in the common category. Any new
      // colour or gradient switch here that should behave like its neighbours would pass the same
      // tag.
      set { SetColor(ref clockConfig.CommonColor, value, ClockReason.BackColors); }
    }

    /// <summary>
    /// Stored as an int percentage rather than a colour; the default of 60 lies inside the 10…100
    /// range handed to the setter.
    /// </summary>
    [Category(strCommon)]
    [Description("Второй цвет для градиента (ярче: 10…100%).\nИзначально: 60")]
    [DefaultValue(60)]
    public int ВторойЦветГрадиента
    {
      get { return clockConfig.CornerColor; }
      // SetInt32 receives 10 and 100 as its bounds, so the helper alone decides what happens to,
      // for example, 5 or 150.
      set { SetInt32(ref clockConfig.CornerColor, value, 10, 100, ClockReason.BackColors); }
    }

    /// <summary>
    /// Unlike its neighbours, this setter passes no ClockReason, because the value matters only at
    /// shutdown as the description states.
    /// </summary>
    [Category(strCommon)]
    [Description("Закрыть (или открыть) лотки CD-DVD при выключении компьютера. Caps Lock отменяет это поведение.")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Да))]
    public YesNo ЗакрыватьЛоткиДисков
    {
      get { return GetYesNo(clockConfig.CloseCDRoms); }
      // Two-argument SetYesNo overload: the flag is stored without a reason tag.
      set { SetYesNo(ref clockConfig.CloseCDRoms, value); }
    }

    [Category(strCommon)]
    [Description("Использовать градиент")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Да))]
    public YesNo ИспользоватьГрадиент
    {
      get { return GetYesNo(clockConfig.UseGradient); }
      set { SetYesNo(ref clockConfig.UseGradient, value, ClockReason.BackColors); }
    }
    /// <summary>
    /// ОбратныйГрадиент, ИспользоватьГрадиент and ПереходЯркости all feed the same gradient, and
    /// all three pass BackColors.
    /// </summary>
    [Category(strCommon)]
    [Description("Поменять цвета местами")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Да))]
    public YesNo ОбратныйГрадиент
    {
      get { return GetYesNo(clockConfig.BackGradient); }
      set { SetYesNo(ref clockConfig.BackGradient, value, ClockReason.BackColors); }
    }
    /// <summary>
    /// This switch selects the shared colouring as a whole. СистемныйЦвет, СистемныйОкна,
    /// СистемныйСвет and СистемнаяТьма below refine which system colours are used.
    /// </summary>
    [Category(strCommon)]
    [Description("Использовать общую раскраску (заданную или системную)")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Да))]
    public YesNo ОдинаковыйЦвет
    {
      get { return GetYesNo(clockConfig.ColorScheme); }
      set { SetYesNo(ref clockConfig.ColorScheme, value, ClockReason.BackColors); }
    }
    [Category(strCommon)]
    [Description("Внутренняя граница форм (для 8-и)")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Нет))]
    public YesNo ВнутренняяГраница
    {
      get { return GetYesNo(clockConfig.AnyFormLines); }
      set { SetYesNo(ref clockConfig.AnyFormLines, value, ClockReason.BackColors); }
    }
    [Category(strCommon)]
    [Description("Внутренняя верхняя диния форм (для 10-и)")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Нет))]
    public YesNo ВнутренняяВерхняя
    {
      get { return GetYesNo(clockConfig.DrawTopLine); }
      set { SetYesNo(ref clockConfig.DrawTopLine, value, ClockReason.BackColors); }
    }

    /// <summary>
    /// The Editor attribute replaces the plain text box with Watch.OpenFileEditor's dialog, while
    /// typing a name directly still goes through the same setter.
    /// </summary>
    [Category(strCommon)]
    [Description("Редактор для редактирования текста (utf-8; свойства,…).\nИзмените имя или откройте диалог для выбора.")]
    [DefaultValue("Notepad")]
    [Editor(typeof(Watch.OpenFileEditor), typeof(UITypeEditor))]
    public string РедакторТекста
    {
      get { return clockConfig.TextEditorName; }
      // TextEditorFolder is passed twice: once by value as the current folder and once by ref, so
      // the helper can also write a new folder back. "Notepad" is the fallback name and "exe" the
      // extension handed to the helper.
      set { SetFileName(ref clockConfig.TextEditorName, value, "Notepad", clockConfig.TextEditorFolder, "exe", ref clockConfig.TextEditorFolder); }
    }

    [Category(strCommon)]
    [Description("Использовать общую системную раскраску")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Да))]
    public YesNo СистемныйЦвет
    {
      get { return GetYesNo(clockConfig.SystemColor); }
      set { SetYesNo(ref clockConfig.SystemColor, value, ClockReason.BackColors); }
    }
    [Category(strCommon)]
    [Description("Использовать активный системный цвет")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Да))]
    public YesNo СистемныйОкна
    {
      get { return GetYesNo(clockConfig.ActiveColor); }
      set { SetYesNo(ref clockConfig.ActiveColor, value, ClockReason.BackColors); }
    }
    [Category(strCommon)]
    [Description("Выбрать светлую системную раскраску")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Да))]
    public YesNo СистемныйСвет
    {
      get { return GetYesNo(clockConfig.LightColors); }
      set { SetYesNo(ref clockConfig.LightColors, value, ClockReason.BackColors); }
    }
    /// <summary>
    /// Works as the second choice after СистемныйСвет: the description applies it only when the
    /// light scheme is not chosen.
    /// </summary>
    [Category(strCommon)]
    [Description("Выбрать тёмную системную раскраску (если не светлая)")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Да))]
    public YesNo СистемнаяТьма
    {
      get { return GetYesNo(clockConfig.BlackColors); }
      set { SetYesNo(ref clockConfig.BlackColors, value, ClockReason.BackColors); }
    }
    /// <summary>
    /// The default names the enum member Диагональ of GradientMode, the project's own enum, not the
    /// System.Drawing one.
    /// </summary>
    [Category(strCommon)]
    [Description("Рисовать градиент как…\nИзначально: Диагональ")]
    [DefaultValue(typeof(GradientMode), nameof(GradientMode.Диагональ))]
    public GradientMode ПереходЯркости
    {
      get { return clockConfig.GradientMode; }
      // Enum values go through SetGradientMode rather than a generic setter, but still carry the
      // BackColors tag.
      set { SetGradientMode(ref clockConfig.GradientMode, value, ClockReason.BackColors); }
    }
    /// <summary>
    /// УстановитьЧёрным and УстановитьБелым are independent flags. Per their descriptions, each
    /// applies only when the opposite (dark or light) mode is not selected.
    /// </summary>
    [Category(strCommon)]
    [Description("Установить цвет текста чёрным, если не выбран тёмный режим")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Да))]
    public YesNo УстановитьЧёрным
    {
      get { return GetYesNo(clockConfig.TextInBlack); }
      set { SetYesNo(ref clockConfig.TextInBlack, value, ClockReason.BackColors); }
    }
    [Category(strCommon)]
    [Description("Установить цвет текста белым, если не выбран светлый режим")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Да))]
    public YesNo УстановитьБелым
    {
      get { return GetYesNo(clockConfig.TextInWhite); }
      set { SetYesNo(ref clockConfig.TextInWhite, value, ClockReason.BackColors); }
    }
    /// <summary>
    /// The default of 120 is the midpoint of the 0…240 scale. A base colour at or above the chosen
    /// value is treated as light, according to the description.
    /// </summary>
    [Category(strCommon)]
    [Description("Рассматривать базовый цвет меню как светлый с яркости … ('0 … 240'). Изначально: 120")]
    [DefaultValue(120)]
    public int ЯркостьСветлого
    {
      get { return clockConfig.LightTextFrom; }
      // The bounds 0 and 240 go to SetInt32, along with the BackColors tag, since the threshold
      // changes the text colour chosen for the background.
      set { SetInt32(ref clockConfig.LightTextFrom, value, 0, 240, ClockReason.BackColors); }
    }

    #region Горячие клавиши

    /// <summary>
    /// Modifier set combined with each key below (Ctrl_Alt by default). Each key's description
    /// writes "Ctrl-Alt- …" because that default applies.
    /// </summary>
    [Category(strHotKeys)]
    [Description("Горячий набор: Ctrl_Alt, Ctrl_Win,… Изначально: Ctrl_Alt.\nПереназначьте клавиши или перезапустите часы.")]
    [DefaultValue(typeof(HotKeyMode), nameof(HotKeyMode.Ctrl_Alt))]
    public HotKeyMode ГорячийНабор
    {
      get { return clockConfig.HotKeyPrefx; }
      // Assigned directly, with no helper, no validation and no ClockReason. As the description
      // says, the new set takes effect only when the keys are reassigned or the clock restarts.
      set { clockConfig.HotKeyPrefx = value; }
    }
    /// <summary>
    /// Each hot key has a key property here and a Да/Нет switch further down. Both members of a
    /// pair pass the same ClockReason, so changing either one has the same effect.
    /// </summary>
    [Category(strHotKeys)]
    [Description("Клавиша Ctrl-Alt- … - Открыть / Закрыть лоток CD-DVD\nИзначально: Y")]
    [DefaultValue(typeof(Keys),nameof(Keys.Y))]
    public Keys КлавишаЛотка
    {
      get { return clockConfig.CDRomHotKey; }
      // SetUsedKeyCode is a key-specific helper, separate from the Keys value itself, and receives
      // the CDRomHotKey tag also used by КлавишуЛотка.
      set { SetUsedKeyCode(ref clockConfig.CDRomHotKey, value, ClockReason.CDRomHotKey); }
    }
    [Category(strHotKeys)]
    [Description("Клавиша Ctrl-Alt- … - Проигрывание / Пауза\nCaps Lock - Остановка после. Изначально: B")]
    [DefaultValue(typeof(Keys), nameof(Keys.B))]
    public Keys КлавишаПаузы
    {
      get { return clockConfig.PauseHotKey; }
      set { SetUsedKeyCode(ref clockConfig.PauseHotKey, value, ClockReason.PauseHotKey); }
    }
    /// <summary>
    /// Keys.Oem5 is the key reported on the default layout as the backslash/pipe key, hence "(|)"
    /// in the description.
    /// </summary>
    [Category(strHotKeys)]
    [Description("Клавиша Ctrl-Alt- … - Активировать часы\nCaps Lock - Дигитальные. Изначально: Oem5 (|)")]
    [DefaultValue(typeof(Keys), nameof(Keys.Oem5))]
    public Keys КлавишаЧасов
    {
      get { return clockConfig.WatchHotKey; }
      // WatchHotKey tag, shared with КлавишуЧасов.
      set { SetUsedKeyCode(ref clockConfig.WatchHotKey, value, ClockReason.WatchHotKey); }
    }

    [Category(strHotKeys)]
    [Description("Использовать горячую клавишу дисков - Лоток CD-DVD")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Нет))]
    public YesNo КлавишуЛотка
    {
      get { return GetYesNo(clockConfig.CDRomUseKey); }
      set { SetYesNo(ref clockConfig.CDRomUseKey, value, ClockReason.CDRomHotKey); }
    }
    [Category(strHotKeys)]
    [Description("Использовать горячую клавишу плеера - Проигрывание / Пауза")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Нет))]
    public YesNo КлавишуПаузы
    {
      get { return GetYesNo(clockConfig.PauseUseKey); }
      set { SetYesNo(ref clockConfig.PauseUseKey, value, ClockReason.PauseHotKey); }
    }
    /// <summary>
    /// Only this hot key is on by default; the CD tray and pause keys default to Нет.
    /// </summary>
    [Category(strHotKeys)]
    [Description("Использовать горячую клавишу часов - Активировать часы")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Да))]
    public YesNo КлавишуЧасов
    {
      get { return GetYesNo(clockConfig.WatchUseKey); }
      set { SetYesNo(ref clockConfig.WatchUseKey, value, ClockReason.WatchHotKey); }
    }

    #endregion

    /// <summary>
    /// nameof(SystemColors.HotTrack) yields the string "HotTrack", which the Color converter maps
    /// to the HotTrack system colour.
    /// </summary>
    [Category(strMenuSystem)]
    [Description("Базовый цвет меню (если не общий).\nИзначально: HotTrack")]
    [DefaultValue(typeof(Color), nameof(SystemColors.HotTrack))]
    public Color БазовыйЦвет
    {
      get { return clockConfig.MenuBaseColor; }
      // Menu colour settings pass ClockReason.SelfDrawnMenu. This includes the gradients and
      // corrections below, but not РисоватьМеню itself.
      set { SetColor(ref clockConfig.MenuBaseColor, value, ClockReason.SelfDrawnMenu ); }
    }
    [Category(strMenuSystem)]
    [Description("Рисовать меню (или как в системе, требуется рестарт)")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Да))]
    public YesNo РисоватьМеню
    {
      get { return GetYesNo(clockConfig.SelfDrawnMenu); }
      // No reason tag: switching between drawn and system menus needs a restart, as the
      // description says.
      set { SetYesNo(ref clockConfig.SelfDrawnMenu, value); }
    }
    [Category(strMenuSystem)]
    [Description("Использовать общий цвет для меню")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Да))]
    public YesNo ОбщийЦветМеню
    {
      get { return GetYesNo(clockConfig.CommonMenu); }
      set { SetYesNo(ref clockConfig.CommonMenu, value, ClockReason.SelfDrawnMenu ); }
    }
    [Category(strMenuSystem)]
    [Description("Использовать общий системный цвет для меню")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Да))]
    public YesNo СистемногоЦвета
    {
      get { return GetYesNo(clockConfig.SystemMenu); }
      set { SetYesNo(ref clockConfig.SystemMenu, value, ClockReason.SelfDrawnMenu); }
    }
    [Category(strMenuSystem)]
    [Description("Рисовать меню с системный шрифтом (требуется рестарт)")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Нет))]
    public YesNo СистемнымШрифтом
    {
      get { return GetYesNo(clockConfig.SystemMenuFont); }
      // Also stored without a reason tag, matching the restart note in the description.
      set { SetYesNo(ref clockConfig.SystemMenuFont, value); }
    }
    [Category(strMenuSystem)]
    [Description("Высота элементов меню (0 - рассчитать, требуется рестарт). Изначально: 0")]
    [DefaultValue(0)]
    public int ВысотаЭлемента
    {
      get { return clockConfig.MenuItemHeight; }
      // Range 0…64 with no reason tag. 0 is a valid value, meaning the height is calculated, and
      // any new height needs a restart.
      set { SetInt32(ref clockConfig.MenuItemHeight, value, 0, 64); }
    }
    [Category(strMenuSystem)]
    [Description("Градиент cветлого цвета ('-95 … +95'). Изначально: +60")]
    [DefaultValue(60)]
    public int ГрадиентСветлого
    {
      get { return clockConfig.MenuLightGrad; }
      // Light and dark gradients and corrections all share the symmetric range −95…+95. The
      // defaults are +60, −60, 0 and +40 for ГрадиентСветлого, ДаГрадиентТёмного,
      // КоррекцияСветлого and КоррекцияТёмного.
      set { SetInt32(ref clockConfig.MenuLightGrad, value, -95, 95, ClockReason.SelfDrawnMenu); }
    }
    [Category(strMenuSystem)]
    [Description("Рисовать градиентным текущий элемент")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Да))]
    public YesNo ГрадиентЭлемента
    {
      get { return GetYesNo(clockConfig.MenuIsGrad); }
      set { SetYesNo(ref clockConfig.MenuIsGrad, value, ClockReason.SelfDrawnMenu); }
    }
    [Category(strMenuSystem)]
    [Description("Градиент тёмного цвета ('-95 … +95'). Изначально: -60")]
    [DefaultValue(-60)]
    public int ДаГрадиентТёмного
    {
      get { return clockConfig.MenuBlackGrad; }
      set { SetInt32(ref clockConfig.MenuBlackGrad, value, -95, 95, ClockReason.SelfDrawnMenu); }
    }
    [Category(strMenuSystem)]
    [Description("Коррекция cветлого цвета ('-95 … +95'). Изначально: +0")]
    [DefaultValue(0)]
    public int КоррекцияСветлого
    {
      get { return clockConfig.MenuLightPlus; }
      set { SetInt32(ref clockConfig.MenuLightPlus, value, -95, 95, ClockReason.SelfDrawnMenu); }
    }
    [Category(strMenuSystem)]
    [Description("Коррекция тёмного цвета ('-95 … +95'). Изначально: +40")]
    [DefaultValue(40)]
    public int КоррекцияТёмного
    {
      get { return clockConfig.MenuBlackPlus; }
      set { SetInt32(ref clockConfig.MenuBlackPlus, value, -95, 95, ClockReason.SelfDrawnMenu); }
    }
    /// <summary>
    /// "Arial, 9" is parsed by the Font type converter into 9-point Arial, which is both the grid
    /// default and the value Reset restores.
    /// </summary>
    [Category(strMenuSystem)]
    [Description("Рисовать текст меню данным шрифтом (требуется рестарт)")]
    [DefaultValue(typeof(Font), "Arial, 9")]
    public Font ШрифтТекстаМеню
    {
      get { return clockConfig.SelfDrawnFont; }
      // SetFont without a reason tag; compare ШрифтТекстаЦифр, which passes IconTextFont.
      set { SetFont(ref clockConfig.SelfDrawnFont, value); }
    }

    [Category(strSchemes)]
    [Description("Показывать меню для выбора каталога схем\n- общий или пользовательский")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Да))]
    public YesNo ВыборКаталога
    {
      get { return GetYesNo(schemesConfig.SecondMenu); }
      // Stored in schemesConfig, not clockConfig, like every property in this category.
      set { SetYesNo(ref schemesConfig.SecondMenu, value); }
    }
    /// <summary>
    /// Loading uses the open-file dialog and saving below uses the save-file dialog. Both resolve
    /// names against schemesConfig.SchemesFolder with the "cfg" extension.
    /// </summary>
    [Category(strSchemes)]
    [DefaultValue("Default")]
    [Description("Файл для загрузки и установки предпочтений (Default).\nИзмените имя или откройте диалог для загрузки схемы.")]
    [Editor(typeof(Watch.OpenFileEditor), typeof(UITypeEditor))]
    public string ЗагрузитьСхему
    {
      get { return schemesConfig.LoadScheme; }
      // The true flag appears together with OpenFileEditor, and false with SaveFileEditor on
      // СохранитьСхему. "Default" is the fallback name, and ClockReason.LoadScheme marks the
      // change.
      set { SetFileName(ref schemesConfig.LoadScheme, value, "Default", schemesConfig.SchemesFolder, "cfg", true, ClockReason.LoadScheme ); }
    }
    [Category(strSchemes)]
    [DefaultValue("Clock")]
    [Description("Файл для сохранения текущих предпочтений (Clock).\nИзмените имя или откройте диалог для сохранения схемы.")]
    [Editor(typeof(Watch.SaveFileEditor), typeof(UITypeEditor))]
    public string СохранитьСхему
    {
      get { return schemesConfig.SaveScheme; }
      // The same helper as loading, but with false, the fallback name "Clock" and the SaveScheme
      // tag.
      set { SetFileName(ref schemesConfig.SaveScheme, value, "Clock", schemesConfig.SchemesFolder, "cfg", false, ClockReason.SaveScheme ); }
    }
    [Category(strSchemes)]
    [DefaultValue("Week")]
    [Description("Файл для схемы на день. Имя1 -> Имя7.\nИзначально: Week")]
    [Editor(typeof(Watch.OpenFileEditor), typeof(UITypeEditor))]
    public string ЧередоватьИмя
    {
      get { return schemesConfig.RotateName; }
      // Base name for the weekly rotation: with "Week", Monday through Sunday map to Week1 … Week7
      // per the description.
      set { SetFileName(ref schemesConfig.RotateName, value, "Week", schemesConfig.SchemesFolder, "cfg", true, ClockReason.RotateName ); }
    }
    [Category(strSchemes)]
    [Description("Для каталога схем - общий или пользовательский.")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Нет))]
    public YesNo ЧастныеСхемы
    {
      get { return GetYesNo(schemesConfig.UserSchemes); }
      // No reason tag. Only ЧередоватьСхемы in this category passes one besides the file-name
      // properties.
      set { SetYesNo(ref schemesConfig.UserSchemes, value); }
    }
    [Category(strSchemes)]
    [Description("Своя схема на каждый день недели.\nПонедельник - Воскресенье -> Имя1 - Имя7.")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Нет))]
    public YesNo ЧередоватьСхемы
    {
      get { return GetYesNo(schemesConfig.RotateSchemes); }
      set { SetYesNo(ref schemesConfig.RotateSchemes, value, ClockReason.RotateSchemes); }
    }

    /// <summary>
    /// Most digit settings (on/off, hour mode, format, mark lines) share ClockReason.DigitsInIcon.
    /// Font and colours each carry their own tag.
    /// </summary>
    [Category(strOnTrayIcon)]
    [Description("Текущие минуты. Рисовать цифры - текущую миинуту или час")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Да))]
    public YesNo ТекущиеМинуты
    {
      get { return GetYesNo(clockConfig.IconDigits); }
      set { SetYesNo(ref clockConfig.IconDigits, value, ClockReason.DigitsInIcon); }
    }
    [Category(strOnTrayIcon)]
    [Description("Текущие минуты. Показывать текущий час (вместо минут: Ctrl-Shift + I)")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Да))]
    public YesNo ТекущееДляЧаса
    {
      get { return GetYesNo(clockConfig.HourDigits); }
      set { SetYesNo(ref clockConfig.HourDigits, value, ClockReason.DigitsInIcon); }
    }
    /// <summary>
    /// HH, hh and H are .NET custom date-time format specifiers. At 21:05, "HH" gives "21" and "hh"
    /// gives "09"; at 09:05, "H" gives "9".
    /// </summary>
    [Category(strOnTrayIcon)]
    [Description("Текущие минуты. Для текущего часа.\nИзначально: 'HH' (24 - 12 : HH - hh; 01 - 1 : HH - H)")]
    [DefaultValue("HH")]
    public string ФорматЧасa
    {
      get { return clockConfig.IconFormat; }
      // SetString receives "HH" as the fallback value, alongside the DigitsInIcon tag.
      set { SetString(ref clockConfig.IconFormat, value, "HH", ClockReason.DigitsInIcon); }
    }
    [Category(strOnTrayIcon)]
    [Description("Текущие минуты. Шрифт цифр. Изначально: 'Arial; 10'")]
    [DefaultValue(typeof(Font), "Arial, 10" )]
    public Font ШрифтТекстаЦифр
    {
      get { return clockConfig.IconTFont; }
      // Own tag IconTextFont, unlike the menu font, which is stored without one.
      set { SetFont(ref clockConfig.IconTFont, value, ClockReason.IconTextFont); }
    }
    [Category(strOnTrayIcon)]
    [Description("Текущие минуты. Цвет цифр.\nИзначально: WhiteSmoke")]
    [DefaultValue(typeof(Color), nameof(Color.WhiteSmoke) )]
    public Color ЦветТекстаЦифр
    {
      get { return clockConfig.IconTColor; }
      // Minute digits, hour digits and the mark line each have their own colour tag:
      // IconTextColor, IconHourColor and IconLineColor.
      set { SetColor(ref clockConfig.IconTColor, value, ClockReason.IconTextColor); }
    }
    [Category(strOnTrayIcon)]
    [Description("Текущие минуты. Цвет цифр для часа (BlanchedAlmond, PaleTurquoise…).\nИзначально: PaleTurquoise")]
    [DefaultValue(typeof(Color), nameof(Color.PaleTurquoise))]
    public Color ЦветТекстаЧасов
    {
      get { return clockConfig.IconHColor; }
      set { SetColor(ref clockConfig.IconHColor, value, ClockReason.IconHourColor); }
    }
    [Category(strOnTrayIcon)]
    [Description("[Текущие минуты]. Цвет линии [не-]чётного часа (внизу).\nИзначально: DarkGray")]
    [DefaultValue(typeof(Color), nameof(Color.DarkGray))]
    public Color ЦветЛинииЧаса
    {
      get { return clockConfig.IconLineColor; }
      set { SetColor(ref clockConfig.IconLineColor, value, ClockReason.IconLineColor); }
    }
    /// <summary>
    /// ЛинияПодЧасами turns the mark line on. ЛинияДляЧётного chooses whether it marks even or odd
    /// hours, and ЦветЛинииЧаса colours it.
    /// </summary>
    [Category(strOnTrayIcon)]
    [Description("[Текущие минуты]. Рисовать линию для [не-]чётного часа (внизу, Ctrl-Shift + U)")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Нет))]
    public YesNo ЛинияПодЧасами
    {
      get { return GetYesNo(clockConfig.IconMarkLine); }
      set { SetYesNo(ref clockConfig.IconMarkLine, value, ClockReason.DigitsInIcon); }
    }
    [Category(strOnTrayIcon)]
    [Description("[Текущие минуты]. Рисовать линию для чётного часа (Ctrl-Shift + E)")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Нет))]
    public YesNo ЛинияДляЧётного
    {
      get { return GetYesNo(clockConfig.IconMarkEven); }
      set { SetYesNo(ref clockConfig.IconMarkEven, value, ClockReason.DigitsInIcon); }
    }
    [Category(strOnTrayIcon)]
    [Description("Сглаживать линии стрелок")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Да))]
    public YesNo СглаживатьЛинии
    {
      get { return GetYesNo(clockConfig.IconSmoothing); }
      set { SetYesNo(ref clockConfig.IconSmoothing, value, ClockReason.IconSmoothing); }
    }
    /// <summary>
    /// Всегда and ИконкуНаПанель share ClockReason.SysTrayIcon, since both decide whether the tray
    /// icon is shown.
    /// </summary>
    [Category(strOnTrayIcon)]
    [Description("Показывать иконку всегда, или если часы не поверх окон")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Да))]
    public YesNo Всегда
    {
      get { return GetYesNo(clockConfig.IconAlways); }
      set { SetYesNo(ref clockConfig.IconAlways, value, ClockReason.SysTrayIcon); }
    }
    [Category(strOnTrayIcon)]
    [Description("Показывать иконку на системной панели")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Да))]
    public YesNo ИконкуНаПанель
    {
      get { return GetYesNo(clockConfig.SysTrayIcon); }
      set { SetYesNo(ref clockConfig.SysTrayIcon, value, ClockReason.SysTrayIcon); }
    }
    [Category(strOnTrayIcon)]
    [Description("Показывать дату в подсказке на языке пользователя (общем языке, или на английском)")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Да))]
    public YesNo ДатаЮзера
    {
      get { return GetYesNo(clockConfig.IconLocalized); }
      set { SetYesNo(ref clockConfig.IconLocalized, value, ClockReason.IconLocalized); }
    }
    /// <summary>
    /// The four icon drawing switches that follow (fill, border, picture, hands) each pass a tag
    /// named after their own field.
    /// </summary>
    [Category(strOnTrayIcon)]
    [Description("Закрашивать фон (квадрат, окружность)")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Нет))]
    public YesNo ЗакраситьФон
    {
      get { return GetYesNo(clockConfig.IconFillShape); }
      set { SetYesNo(ref clockConfig.IconFillShape, value, ClockReason.IconFillShape); }
    }
    [Category(strOnTrayIcon)]
    [Description("Рисовать границу (квадрат, окружность)")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Нет))]
    public YesNo РисоватьГраницу
    {
      get { return GetYesNo(clockConfig.IconDrawBorder); }
      set { SetYesNo(ref clockConfig.IconDrawBorder, value, ClockReason.IconDrawBorder); }
    }
    [Category(strOnTrayIcon)]
    [Description("Рисовать картинку в иконке")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Нет))]
    public YesNo РисоватьКартинку
    {
      get { return GetYesNo(clockConfig.IconDrawImage); }
      set { SetYesNo(ref clockConfig.IconDrawImage, value, ClockReason.IconDrawImage); }
    }
    [Category(strOnTrayIcon)]
    [Description("Рисовать стрелки")]
    [DefaultValue(typeof(YesNo), nameof(YesNo.Нет))]
    public YesNo РисоватьСтрелки
    {
      // Like every other YesNo property, the getter converts the stored flag with GetYesNo, and
      // the setter hands the new value to SetYesNo.
      get { return GetYesNo(clockConfig.IconDrawHands); }
      set { SetYesNo(ref clockConfig.IconDrawHands, value, ClockReason.IconDrawHands); }
    }
  }

