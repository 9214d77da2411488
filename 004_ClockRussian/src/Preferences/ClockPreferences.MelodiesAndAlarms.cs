/*
 * Exposes clock and reminder settings as properties for a property grid: form capture and
 * alignment, reminder retention and key-modifier choices, time offsets, colours, and chime and
 * melody sounds. Each getter reads a field of the shared clockConfig object. Each setter passes
 * that same field by ref to a static helper on Preferences or PreferencesBase, so the helper
 * writes clockConfig directly. Most setters also pass bounds, a fallback name or folder, and a
 * ClockReason tag. The sound-name setters read a folder field of clockConfig at the moment they
 * run, so the folder setting that is current then is what they receive.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;

    partial class ClockPreferences : Preferences
    {
        #region Представления

        /// <summary>
        /// Category groups the property in the grid, and Description is the help text shown under
        /// it. DefaultValue does not set the field; the grid compares the current value with it to
        /// decide bold display and whether Reset is offered.
        /// </summary>
        [Category(strPlusCapture)]
        [Description("Выравнивать формы вообще")]
        [DefaultValue(YesNo.Да)]
        public YesNo ЗахватФорм
        {
            // The stored field is not of type YesNo itself; Preferences.GetYesNo translates it for
            // display, and the setter below translates back.
            get { return Preferences.GetYesNo(clockConfig.CaptureForms); }
            // Passing the field by ref lets SetYesNo write clockConfig in place instead of
            // returning a value. The ClockReason tag identifies which setting changed to that
            // helper.
            set { Preferences.SetYesNo(ref clockConfig.CaptureForms, value, ClockReason.CaptureForms); }
        }

        /// <summary>
        /// Stored in its own field, LeadAllForms, separate from LeadCaptured below. Neither setter
        /// writes the other's field.
        /// </summary>
        [Category(strPlusCapture)]
        [Description("Вести формы независимо от состояния захвата")]
        [DefaultValue(YesNo.Нет)]
        public YesNo ВестиВсеФормы
        {
            get { return Preferences.GetYesNo(clockConfig.LeadAllForms); }
            set { Preferences.SetYesNo(ref clockConfig.LeadAllForms, value, ClockReason.LeadAllForms); }
        }

        /// <summary>
        /// Defaults to Нет while ЗахватФорм defaults to Да, so out of the box forms are aligned but
        /// the clock itself is not captured.
        /// </summary>
        [Category(strPlusCapture)]
        [Description("Захват часов вообще")]
        [DefaultValue(YesNo.Нет)]
        public YesNo ЗахватЧасов
        {
            get { return Preferences.GetYesNo(clockConfig.CaptureClock); }
            set { Preferences.SetYesNo(ref clockConfig.CaptureClock, value, ClockReason.CaptureClock); }
        }

        /// <summary>
        /// Differs from ВестиВсеФормы only in its field and reason; combining the two flags happens
        /// outside these accessors.
        /// </summary>
        [Category(strPlusCapture)]
        [Description("Вести захваченные формы")]
        [DefaultValue(YesNo.Нет)]
        public YesNo ВестиФормы
        {
            get { return Preferences.GetYesNo(clockConfig.LeadCaptured); }
            set { Preferences.SetYesNo(ref clockConfig.LeadCaptured, value, ClockReason.LeadCaptured); }
        }


        /// <summary>
        /// Screen alignment and grid alignment below are independent fields. Nothing here makes
        /// them exclusive, so both can be Да at once.
        /// </summary>
        [Category(strPlusCapture)]
        [Description("Выравнивать формы по экрану")]
        [DefaultValue(YesNo.Да)]
        public YesNo ЗахватЭкраном
        {
            get { return Preferences.GetYesNo(clockConfig.AlignByScreen); }
            set { Preferences.SetYesNo(ref clockConfig.AlignByScreen, value, ClockReason.AlignByScreen); }
        }

        [Category(strPlusCapture)]
        [Description("Выравнивать формы по внутренней решётке")]
        [DefaultValue(YesNo.Нет)]
        public YesNo ПоЛиниямРешётки
        {
            get { return Preferences.GetYesNo(clockConfig.AlignByGrid); }
            set { Preferences.SetYesNo(ref clockConfig.AlignByGrid, value, ClockReason.AlignByGrid); }
        }


        #endregion
        #region Напоминалки

        #region Представления

        /// <summary>
        /// The DefaultValue is an int literal and the property is int, so the grid's equality check
        /// matches the stored 7.
        /// </summary>
        [Category(strAlarmsShow)]
        [Description("Сколько дней сохранять старые сообщения (7).\n" +
                     "Смотрите также: СтиратьСтарые")]
        [DefaultValue(7)]
        public int СохранятьСтарые
        {
            // The setter hands 1 and 90 to SetInt32 as the allowed range for the day count. The
            // getter returns the field unchecked, so the range applies only to writes made through
            // this property.
            set { PreferencesBase.SetInt32(ref clockConfig.KeepAlarms, value, 1, 90, ClockReason.KeepAlarms); }
            get { return clockConfig.KeepAlarms; }
        }

        /// <summary>
        /// Works together with СохранятьСтарые: the ClearPast choice selects when old messages go,
        /// and KeepAlarms supplies the day count for the ЧерезНесколькоДней case.
        /// </summary>
        [Category(strAlarmsShow)]
        [Description("Когда стирать старые сообщения.\n" +
                    "Смотрите также: СохранятьСтарые")]
        [DefaultValue(ClearPast.ЧерезНесколькоДней)]
        public ClearPast СтиратьСтарые
        {
            // Uses a dedicated SetClearPast helper rather than a generic one, with its own
            // ClockReason.ClearPast tag.
            set { PreferencesBase.SetClearPast(ref clockConfig.ClearPast, value, ClockReason.ClearPast); }
            get { return clockConfig.ClearPast; }
        }

        /// <summary>
        /// Each modifier-click combination has its own AlarmDays field, and the Alt, Shift and
        /// Ctrl-Alt setters all pass the same ClockReason.CommonTips tag.
        /// </summary>
        [Category(strAlarmsShow)]
        [Description("Напоминалки для Alt + Клик\n" +
                    "Изначально: Сегодня")]
        [DefaultValue(AlarmDays.Сегодня)]
        public AlarmDays НапоминалкиAlt
        {
            // The shared CommonTips reason means a change to any of the three modifier settings is
            // reported under one tag, not three.
            set { PreferencesBase.SetAlarmDays(ref clockConfig.AltAlarms, value, ClockReason.CommonTips); }
            get { return clockConfig.AltAlarms; }
        }

        [Category(strAlarmsShow)]
        [Description("Напоминалки для Shift + Клик\n" +
                    "Изначально: НекоторыеДни")]
        [DefaultValue(AlarmDays.НекоторыеДни)]
        public AlarmDays НапоминалкиShift
        {
            set { PreferencesBase.SetAlarmDays(ref clockConfig.ShiftAlarms, value, ClockReason.CommonTips); }
            get { return clockConfig.ShiftAlarms; }
        }

        [Category(strAlarmsShow)]
        [Description("Напоминалки для Ctrl-Alt + Клик\n" +
                    "Изначально: Завтра")]
        [DefaultValue(AlarmDays.Завтра)]
        public AlarmDays НапоминалкиPlus
        {
            set { PreferencesBase.SetAlarmDays(ref clockConfig.CtrlAltAlarms, value, ClockReason.CommonTips); }
            get { return clockConfig.CtrlAltAlarms; }
        }

        /// <summary>
        /// The (byte) cast matters. DefaultValue compares with Equals, and a boxed int 5 never
        /// equals a byte 5, so without the cast the grid would always treat the value as changed.
        /// </summary>
        [Category(strAlarmsTimes)]
        [Description("Промежуток для предварительного сообщения (мин).\n" +
                     "Между 0 и 30. Изначально: 5")]
        [DefaultValue((byte)5)]
        public byte Предварительное
        {
            // This is the one minute setting whose lower bound is 0, presumably letting the prior
            // message interval be zero; the add-minute settings below start at 1.
            set { PreferencesBase.SetByte(ref clockConfig.PriorTime, value, 0, 30, ClockReason.PriorTime); }
            get { return clockConfig.PriorTime; }
        }

        /// <summary>
        /// The Ctrl, Shift and Ctrl-Shift offsets below grow 20, 30, 60 by default, with upper
        /// bounds of 120, 180 and 240.
        /// </summary>
        [Category(strAlarmsTimes)]
        [Description("Сколько минут добавить к текущему времени для нового сообщения. " +
                     "Между 1 и 60. Изначально: 10")]
        [DefaultValue((byte)10)]
        public byte ДобавитьМинут
        {
            // Range 1 to 60 minutes, stored in TimePlusA. The B, C and D fields below follow the
            // same pattern with wider bounds.
            set { PreferencesBase.SetByte(ref clockConfig.TimePlusA, value, 1, 60, ClockReason.TimePlusA); }
            get { return clockConfig.TimePlusA; }
        }

        [Category(strAlarmsTimes)]
        [Description("Ctrl + Клик промежуток. " +
                     "Между 1 и 120. Изначально: 20")]
        [DefaultValue((byte)20)]
        public byte ПлюсCtrl
        {
            set { PreferencesBase.SetByte(ref clockConfig.TimePlusB, value, 1, 120, ClockReason.TimePlusB); }
            get { return clockConfig.TimePlusB; }
        }

        [Category(strAlarmsTimes)]
        [Description("Shift + Клик промежуток. " +
                     "Между 1 и 180. Изначально: 30")]
        [DefaultValue((byte)30)]
        public byte ПлюсShift
        {
            set { PreferencesBase.SetByte(ref clockConfig.TimePlusC, value, 1, 180, ClockReason.TimePlusC); }
            get { return clockConfig.TimePlusC; }
        }

        [Category(strAlarmsTimes)]
        [Description("Ctrl-Shift + Клик промежуток. " +
                     "Между 1 и 240.\nИзначально: 60")]
        [DefaultValue((byte)60)]
        public byte ПлюсShiftCtrl
        {
            // The upper bound of 240 still fits the byte type, whose maximum is 255, so the range
            // check sits before any overflow.
            set { PreferencesBase.SetByte(ref clockConfig.TimePlusD, value, 1, 240, ClockReason.TimePlusD); }
            get { return clockConfig.TimePlusD; }
        }

        [Category(strAlarmsTimes)]
        [Description("Округлять минуты до… " +
                     "Между 5 и 30. Изначально: 5")]
        [DefaultValue((byte)5)]
        public byte ПлюсОкруглить
        {
            // The bounds of 5 and 30 match the documented "between 5 and 30"; 5 is both the
            // minimum and the default.
            set { PreferencesBase.SetByte(ref clockConfig.RoundTime, value, 5, 30, ClockReason.RoundTime); }
            get { return clockConfig.RoundTime; }
        }

        [Category(strAlarmsTimes)]
        [Description("Сколько секунд показывать сообщение. " +
                     "Изначально: 0")]
        [DefaultValue(0)]
        public int ДлительностьПоказа
        {
            // Seconds from 0 to 1800, which is 30 minutes. The default is 0, the bottom of the
            // range.
            set { PreferencesBase.SetInt32(ref clockConfig.AlarmTimeOver, value, 0, 1800, ClockReason.AlarmTimeOver); }
            get { return clockConfig.AlarmTimeOver; }
        }

        [Category(strAlarmsTimes)]
        [Description("Повторять мелодии сообщений вообще.")]
        [DefaultValue(YesNo.Нет)]
        public YesNo ПовторМелодии
        {
            // This flag turns melody repetition on or off. The count and pause below give the
            // details of the repetition.
            get { return Preferences.GetYesNo(clockConfig.ReplaySound); }
            // Unlike most YesNo setters in this class, this call passes no ClockReason argument.
            set { Preferences.SetYesNo(ref clockConfig.ReplaySound, value); }
        }

        [Category(strAlarmsTimes)]
        [Description("Сколько раз (+) повторять мелодию. " +
                     "'-1' - пока показано сообщение.")]
        [DefaultValue(5)]
        public int ПовторМелодий
        {
            // The lower bound is -1 because, per the description, -1 is a sentinel meaning "repeat
            // while the message is shown". 0 to 44 are literal repeat counts. The setter passes
            // ClockReason.Nothing as its tag.
            set { PreferencesBase.SetInt32(ref clockConfig.ReplayCount, value, -1, 44, ClockReason.Nothing); }
            get { return clockConfig.ReplayCount; }
        }

        [Category(strAlarmsTimes)]
        [Description("На сколько секунд задержать повторение мелодии.")]
        [DefaultValue(5)]
        public int ПовторОжидает
        {
            // The pause is bounded 0 to 600 seconds, which is 10 minutes. The default of 5 sits
            // inside that range.
            set { PreferencesBase.SetInt32(ref clockConfig.ReplayPause, value, 0, 600, ClockReason.Nothing); }
            get { return clockConfig.ReplayPause; }
        }

        [Category(strAlarmsTimes)]
        [Description("Повторять мелодию также для предварительного сообщения.")]
        [DefaultValue(YesNo.Нет)]
        public YesNo ПовторПервого
        {
            // Separate from ПредПроигрывание below: one field covers repeating in the prior
            // message, the other covers playing at all in it.
            get { return Preferences.GetYesNo(clockConfig.ReplayPrior); }
            set { Preferences.SetYesNo(ref clockConfig.ReplayPrior, value); }
        }

        [Category(strAlarmsTimes)]
        [Description("Повторять мелодию если только показано сообщение.")]
        [DefaultValue(YesNo.Да)]
        public YesNo ПовторПоказан
        {
            // Defaults to Да, unlike the neighbouring repeat flags. The setter again passes no
            // reason tag.
            get { return Preferences.GetYesNo(clockConfig.ReplayShown); }
            set { Preferences.SetYesNo(ref clockConfig.ReplayShown, value); }
        }

        [Category(strAlarmsTimes)]
        [Description("Проигрывать мелодию также для предварительного сообщения.")]
        [DefaultValue(YesNo.Нет)]
        public YesNo ПредПроигрывание
        {
            get { return Preferences.GetYesNo(clockConfig.PlayInPrior); }
            set { Preferences.SetYesNo(ref clockConfig.PlayInPrior, value); }
        }


        /// <summary>
        /// The colour flags below are stored independently: DrawAlarms, AlarmOneColor, CommonDays,
        /// SystemDays and Gradiented each have their own field and reason.
        /// </summary>
        [Category(strAlarmsColors)]
        [Description("Использовать свою расцветку фона (или предоставить системе)")]
        [DefaultValue(YesNo.Да)]
        public YesNo ЦветныеФормы
        {
            get { return Preferences.GetYesNo(clockConfig.DrawAlarms); }
            set { Preferences.SetYesNo(ref clockConfig.DrawAlarms, value, ClockReason.AlarmColors); }
        }

        [Category(strAlarmsColors)]
        [Description("Использовать выбранный цвет для фона всех форм (если не общий)")]
        [DefaultValue(YesNo.Да)]
        public YesNo ФонОдин
        {
            // The description ties this flag to the case where the common colour is not used. That
            // dependency is not enforced in these accessors.
            get { return Preferences.GetYesNo(clockConfig.AlarmOneColor); }
            set { Preferences.SetYesNo(ref clockConfig.AlarmOneColor, value, ClockReason.AlarmOneColor); }
        }

        [Category(strAlarmsColors)]
        [Description("Использовать общий цвет для фона форм")]
        [DefaultValue(YesNo.Да)]
        public YesNo ФонОбщий
        {
            // The property is named for a common background, but it stores into the CommonDays
            // field.
            get { return Preferences.GetYesNo(clockConfig.CommonDays); }
            set { Preferences.SetYesNo(ref clockConfig.CommonDays, value, ClockReason.CommonDays); }
        }

        [Category(strAlarmsColors)]
        [Description("Использовать общий системный цвет для фона форм")]
        [DefaultValue(YesNo.Да)]
        public YesNo ФонСистемы
        {
            // Stores into SystemDays, next to CommonDays, for the system-colour variant of the
            // common background.
            get { return Preferences.GetYesNo(clockConfig.SystemDays); }
            set { Preferences.SetYesNo(ref clockConfig.SystemDays, value, ClockReason.SystemDays); }
        }

        [Category(strAlarmsColors)]
        [Description("Градиентные напоминалки")]
        [DefaultValue(YesNo.Да)]
        public YesNo ФонГрадиентом
        {
            get { return Preferences.GetYesNo(clockConfig.Gradiented); }
            set { Preferences.SetYesNo(ref clockConfig.Gradiented, value, ClockReason.Gradiented); }
        }

        /// <summary>
        /// For colours, DefaultValue is given as a type plus a string. The grid converts "Linen" to
        /// a Color through its TypeConverter when it compares.
        /// </summary>
        [Category(strAlarmsColors)]
        [Description("Изначально: Linen")]
        [DefaultValue(typeof(Color), "Linen")]
        public Color КаждыйДень
        {
            // SetColor receives the field by ref plus this property's own ClockReason, as each
            // colour setter below does.
            set { PreferencesBase.SetColor(ref clockConfig.EveryDayBack, value, ClockReason.EveryDayBack); }
            get { return clockConfig.EveryDayBack; }
        }

        [Category(strAlarmsColors)]
        [Description("Изначально: Bisque")]
        [DefaultValue(typeof(Color), "Bisque")]
        public Color ПрошедшиеДни
        {
            set { PreferencesBase.SetColor(ref clockConfig.PastDaysBack, value, ClockReason.PastDaysBack); }
            get { return clockConfig.PastDaysBack; }
        }

        [Category(strAlarmsColors)]
        [Description("Изначально: OldLace")]
        [DefaultValue(typeof(Color), "OldLace")]
        public Color НекоторыеДни
        {
            set { PreferencesBase.SetColor(ref clockConfig.SomeDaysBack, value, ClockReason.SomeDaysBack); }
            get { return clockConfig.SomeDaysBack; }
        }

        [Category(strAlarmsColors)]
        [Description("Изначально: PapayaWhip")]
        [DefaultValue(typeof(Color), "PapayaWhip")]
        public Color Сегодня
        {
            set { PreferencesBase.SetColor(ref clockConfig.ThisDaysBack, value, ClockReason.ThisDaysBack); }
            get { return clockConfig.ThisDaysBack; }
        }

        [Category(strAlarmsColors)]
        [Description("Изначально: NavajoWhite")]
        [DefaultValue(typeof(Color), "NavajoWhite")]
        public Color Завтра
        {
            set { PreferencesBase.SetColor(ref clockConfig.TomorrowBack, value, ClockReason.TomorrowBack); }
            get { return clockConfig.TomorrowBack; }
        }

        [Category(strAlarmsColors)]
        [Description("Изначально: AntiqueWhite")]
        [DefaultValue(typeof(Color), "AntiqueWhite")]
        public Color ВыходныеДни
        {
            set { PreferencesBase.SetColor(ref clockConfig.HoliDaysBack, value, ClockReason.HoliDaysBack); }
            get { return clockConfig.HoliDaysBack; }
        }

        [Category(strAlarmsColors)]
        [Description("Изначально: BlanchedAlmond")]
        [DefaultValue(typeof(Color), "BlanchedAlmond")]
        public Color РабочиеДни
        {
            set { PreferencesBase.SetColor(ref clockConfig.WorkDaysBack, value, ClockReason.WorkDaysBack); }
            get { return clockConfig.WorkDaysBack; }
        }

        [Category(strAlarmsColors)]
        [Description("Цвет фона сообщения в поле ввода\n" +
                     "Изначально: White")]
        [DefaultValue(typeof(Color), "White")]
        public Color ФонаСообщения
        {
            set { PreferencesBase.SetColor(ref clockConfig.MessagesBack, value, ClockReason.MessagesBack); }
            get { return clockConfig.MessagesBack; }
        }

        [Category(strAlarmsColors)]
        [Description("Цвет текста сообщения в поле ввода\n" +
                     "Изначально: Black")]
        [DefaultValue(typeof(Color), "Black")]
        public Color ТекстаСообщения
        {
            set { PreferencesBase.SetColor(ref clockConfig.MessagesText, value, ClockReason.MessagesText); }
            get { return clockConfig.MessagesText; }
        }

        [Category(strAlarmsColors)]
        [Description("Изначально: Black")]
        [DefaultValue(typeof(Color), "Black")]
        public Color ТекстаДляВсех
        {
            set { PreferencesBase.SetColor(ref clockConfig.AlarmAllText, value, ClockReason.AlarmAllText); }
            get { return clockConfig.AlarmAllText; }
        }

        [Category(strAlarmsColors)]
        [Description("Цвет текста в поле ввода времени предварительного сообщения\n" +
                     "Изначально: Black")]
        [DefaultValue(typeof(Color), "Black")]
        public Color ТекстаДляМинут
        {
            set { PreferencesBase.SetColor(ref clockConfig.PriorMinText, value, ClockReason.PriorMinText); }
            get { return clockConfig.PriorMinText; }
        }

        [Category(strAlarmsColors)]
        [Description("Цвет для фона форм (если не общий). " +
                     "Изначально: Bisque")]
        [DefaultValue(typeof(Color), "Bisque")]
        public Color ЦветОбщегоФона
        {
            // Backs the background colour used when the common background is off. Its default,
            // Bisque, is the same as ПрошедшиеДни.
            set { PreferencesBase.SetColor(ref clockConfig.AlarmAllBack, value, ClockReason.AlarmAllBack); }
            get { return clockConfig.AlarmAllBack; }
        }

        [Category(strAlarmsColors)]
        [Description("Квадратик показа. Изначально: Aqua")]
        [DefaultValue(typeof(Color), "Aqua")]
        public Color ВЛюбомСлучае
        {
            // The three sign-square colours pass an extra true argument to SetColor that the other
            // colour setters do not.
            set { PreferencesBase.SetColor(ref clockConfig.AnywaySign, value, true, ClockReason.AnywaySign); }
            get { return clockConfig.AnywaySign; }
        }

        [Category(strAlarmsColors)]
        [Description("Квадратик мелодии. Изначально: Lime")]
        [DefaultValue(typeof(Color), "Lime")]
        public Color ВыборМелодия
        {
            set { PreferencesBase.SetColor(ref clockConfig.SoundSign, value, true, ClockReason.SoundSign); }
            get { return clockConfig.SoundSign; }
        }

        [Category(strAlarmsColors)]
        [Description("Квадратик 'открыть'. Изначально: Gold")]
        [DefaultValue(typeof(Color), "Gold")]
        public Color ВыборОткрыть
        {
            set { PreferencesBase.SetColor(ref clockConfig.OpenSign, value, true, ClockReason.OpenSign); }
            get { return clockConfig.OpenSign; }
        }


        /// <summary>
        /// The Editor attribute tells the grid to open OpenFileEditor, a UITypeEditor, for this
        /// string instead of plain text editing.
        /// </summary>
        [Category(strPlusSound)]
        [Description("Cистемный звук для часа")]
        [DefaultValue("Chimes")]
        [EditorAttribute(typeof(OpenFileEditor), typeof(UITypeEditor))]
        public string ЗвукДляЧаса
        {
            // The call passes the fallback name "Chimes", which matches the DefaultValue, and
            // clockConfig.SysSoundsDir. That folder is read when the setter runs, so a later
            // change to СистемныеМелодии does not affect a value already set.
            set { PreferencesBase.SetSoundName(ref clockConfig.SysNewHour, value, "Chimes", clockConfig.SysSoundsDir, ClockReason.SysNewHour); }
            get { return clockConfig.SysNewHour; }
        }

        [Category(strPlusSound)]
        [Description("Мелодия для часа")]
        [DefaultValue("NewHour")]
        [EditorAttribute(typeof(OpenFileEditor), typeof(UITypeEditor))]
        public string МелодияДляЧаса
        {
            // The user melody setters pass clockConfig.SoundsFolder as the folder, not
            // SysSoundsDir, each with its own fallback name matching its DefaultValue.
            set { PreferencesBase.SetSoundName(ref clockConfig.UsrNewHour, value, "NewHour", clockConfig.SoundsFolder, ClockReason.UsrNewHour); }
            get { return clockConfig.UsrNewHour; }
        }

        [Category(strPlusSound)]
        [Description("Cистемный звук для получаса")]
        [DefaultValue("Recycle")]
        [EditorAttribute(typeof(OpenFileEditor), typeof(UITypeEditor))]
        public string ЗвукПолучаса
        {
            set { PreferencesBase.SetSoundName(ref clockConfig.SysNewHalf, value, "Recycle", clockConfig.SysSoundsDir, ClockReason.SysNewHalf); }
            get { return clockConfig.SysNewHalf; }
        }

        [Category(strPlusSound)]
        [Description("Мелодия для получаса")]
        [DefaultValue("NewHalf")]
        [EditorAttribute(typeof(OpenFileEditor), typeof(UITypeEditor))]
        public string МелодияПолучаса
        {
            set { PreferencesBase.SetSoundName(ref clockConfig.UsrNewHalf, value, "NewHalf", clockConfig.SoundsFolder, ClockReason.UsrNewHalf); }
            get { return clockConfig.UsrNewHalf; }
        }

        [Category(strPlusSound)]
        [Description("Cистемный звук для сообщения")]
        [DefaultValue("Notify")]
        [EditorAttribute(typeof(OpenFileEditor), typeof(UITypeEditor))]
        public string ЗвукСообщения
        {
            // The system alarm sound falls back to "Notify", which is also the grid default.
            set { PreferencesBase.SetSoundName(ref clockConfig.SysAlarm, value, "Notify", clockConfig.SysSoundsDir, ClockReason.SysAlarm); }
            get { return clockConfig.SysAlarm; }
        }

        [Category(strPlusSound)]
        [Description("Мелодия для сообщения")]
        [DefaultValue("Alarm")]
        [EditorAttribute(typeof(OpenFileEditor), typeof(UITypeEditor))]
        public string МелодияСообщения
        {
            set { PreferencesBase.SetSoundName(ref clockConfig.UsrAlarm, value, "Alarm", clockConfig.SoundsFolder, ClockReason.UsrAlarm); }
            get { return clockConfig.UsrAlarm; }
        }

        [Category(strPlusSound)]
        [Description("Cистемный звук для четверти часа")]
        [DefaultValue("Start")]
        [EditorAttribute(typeof(OpenFileEditor), typeof(UITypeEditor))]
        public string ЗвукЧетверти
        {
            // The quarter-hour pair follows the hour and half-hour pattern: the system name falls
            // back to "Start" and the user melody to "Quarter".
            set { PreferencesBase.SetSoundName(ref clockConfig.SysQuarter, value, "Start", clockConfig.SysSoundsDir, ClockReason.SysQuarter); }
            get { return clockConfig.SysQuarter; }
        }

        [Category(strPlusSound)]
        [Description("Мелодия для четверти часа")]
        [DefaultValue("Quarter")]
        [EditorAttribute(typeof(OpenFileEditor), typeof(UITypeEditor))]
        public string МелодияЧетверти
        {
            set { PreferencesBase.SetSoundName(ref clockConfig.UsrQuarter, value, "Quarter", clockConfig.SoundsFolder, ClockReason.UsrQuarter); }
            get { return clockConfig.UsrQuarter; }
        }

        [Category(strPlusSound)]
        [Description("Не проигрывать мелодии сообщений пока кто-то спит")]
        [DefaultValue(YesNo.Да)]
        public YesNo ВремяСообщений
        {
            // The sleep flags for alarms and chimes are stored separately, so quiet hours can
            // silence one and not the other. Neither setter passes a reason.
            set { Preferences.SetYesNo(ref clockConfig.SleepAlarm, value); }
            get { return Preferences.GetYesNo(clockConfig.SleepAlarm); }
        }

        [Category(strPlusSound)]
        [Description("Не проигрывать каждые … пока кто-то спит")]
        [DefaultValue(YesNo.Да)]
        public YesNo ВремяЗатишьяЧасов
        {
            set { Preferences.SetYesNo(ref clockConfig.SleepClock, value); }
            get { return Preferences.GetYesNo(clockConfig.SleepClock); }
        }

        /// <summary>
        /// The start and end of quiet time are TimeSpan values whose defaults are converted from
        /// "00:00" and "06:00". Both ends are described as inclusive.
        /// </summary>
        [Category(strPlusSound)]
        [Description("Не проигрывать разные звуки с … (включительно)")]
        [DefaultValue(typeof(TimeSpan), "00:00")]
        public TimeSpan ВремяСпатьС
        {
            // Neither this setter nor the one for SleepWake compares the two times, so each end
            // can be changed on its own. Both pass ClockReason.Nothing.
            set { PreferencesBase.SetTimeSpan(ref clockConfig.SleepFrom, value, ClockReason.Nothing); }
            get { return clockConfig.SleepFrom; }
        }

        [Category(strPlusSound)]
        [Description("Не проигрывать разные звуки до … (включительно)")]
        [DefaultValue(typeof(TimeSpan), "06:00")]
        public TimeSpan ВремяСпатьДо
        {
            set { PreferencesBase.SetTimeSpan(ref clockConfig.SleepWake, value, ClockReason.Nothing); }
            get { return clockConfig.SleepWake; }
        }

        [Category(strPlusSound)]
        [Description("Проигрывать ли вообще")]
        [DefaultValue(YesNo.Да)]
        public YesNo ИгратьВообще
        {
            set { Preferences.SetYesNo(ref clockConfig.PlaySounds, value); }
            get { return Preferences.GetYesNo(clockConfig.PlaySounds); }
        }

        [Category(strPlusSound)]
        [Description("Смотреть ситемные мелодии вначале\nБудет играть другие если мелодии нет или пуста")]
        [DefaultValue(YesNo.Нет)]
        public YesNo ИгратьСистемные
        {
            // Per the description, system melodies are looked up first, and others are played if
            // the melody is absent or empty.
            set { Preferences.SetYesNo(ref clockConfig.SystemSounds, value); }
            get { return Preferences.GetYesNo(clockConfig.SystemSounds); }
        }

        [Category(strPlusSound)]
        [Description("Каталог для пользовательских мелодий. " +
                     "Изначально: Sounds")]
        [DefaultValue("Sounds")]
        [EditorAttribute(typeof(FolderPathEditor), typeof(UITypeEditor))]
        public string КаталогМелодий
        {
            // SetFolderName receives Config.ApplicationPath and the name "Sounds", which is also
            // the grid default. No ClockReason is passed to this helper.
            set { PreferencesBase.SetFolderName(ref clockConfig.UsrSoundsDir, value, Config.ApplicationPath, "Sounds"); }
            get { return clockConfig.UsrSoundsDir; }
        }

        [Category(strPlusSound)]
        [Description("Каталог для системных мелодий")]
        [DefaultValue(@"C:\Windows\Media")]
        [EditorAttribute(typeof(FolderPathEditor), typeof(UITypeEditor))]
        public string СистемныеМелодии
        {
            // The system folder passes the same literal path for both the third and fourth
            // arguments, unlike the user folder, which passes the application path and "Sounds".
            set { PreferencesBase.SetFolderName(ref clockConfig.SysSoundsDir, value, @"C:\Windows\Media", @"C:\Windows\Media"); }
            get { return clockConfig.SysSoundsDir; }
        }

        [Category(strPlusSound)]
        [Description("Использовать для мелодий установленный каталог (или по-умолчанию 'Sounds')")]
        [DefaultValue(YesNo.Да)]
        public YesNo ПрименятьКаталог
        {
            // The description says that when this flag is off the default 'Sounds' folder is used
            // instead of the configured one.
            set { Preferences.SetYesNo(ref clockConfig.UseSoundsDir, value); }
            get { return Preferences.GetYesNo(clockConfig.UseSoundsDir); }
        }

        [Category(strPlusSound)]
        [Description("Проигрывать каждые полчаса")]
        [DefaultValue(YesNo.Да)]
        public YesNo ПробитьПолчаса
        {
            // The three chime toggles each have their own field and reason, so half-hour, hour and
            // quarter chimes switch on and off independently.
            set { Preferences.SetYesNo(ref clockConfig.PlayNewHalf, value, ClockReason.PlayNewHalf); }
            get { return Preferences.GetYesNo(clockConfig.PlayNewHalf); }
        }

        [Category(strPlusSound)]
        [Description("Проигрывать каждый час")]
        [DefaultValue(YesNo.Да)]
        public YesNo ПробитьЧас
        {
            set { Preferences.SetYesNo(ref clockConfig.PlayNewHour, value, ClockReason.PlayNewHour); }
            get { return Preferences.GetYesNo(clockConfig.PlayNewHour); }
        }

        [Category(strPlusSound)]
        [Description("Проигрывать каждые 15 минут")]
        [DefaultValue(YesNo.Да)]
        public YesNo ПробитьЧетверть
        {
            set { Preferences.SetYesNo(ref clockConfig.PlayQuarter, value, ClockReason.PlayQuarter); }
            get { return Preferences.GetYesNo(clockConfig.PlayQuarter); }
        }

        [Category(strPlusSound)]
        [Description("Озвучить показ сообщения")]
        [DefaultValue(YesNo.Да)]
        public YesNo ПроигратьСообщение
        {
            // Controls the sound for an alarm message. ИгратьВообще above is a separate field
            // covering all playback.
            set { Preferences.SetYesNo(ref clockConfig.PlayAlarm, value, ClockReason.PlayAlarm); }
            get { return Preferences.GetYesNo(clockConfig.PlayAlarm); }
        }

        #endregion

        #endregion
    }

