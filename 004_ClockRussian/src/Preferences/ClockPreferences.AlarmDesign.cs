/*
 * Exposes the reminder and message settings of the clock as typed properties for a
 * PropertyGrid-style editor, grouped by Category into general message, reminder design, animation,
 * labels and behaviour sections. Each getter returns one field of the shared clockConfig object.
 * Most setters pass that field by ref to a typed helper (SetColor, SetFont, SetYesNo, SetInt32,
 * SetByte, SetString and the like), together with the new value, any bounds or fallback, and
 * usually a ClockReason value. The two Alignment properties assign their field directly. Flags are
 * shown as YesNo through GetYesNo and written back through SetYesNo.
 */
using System;
using System.Windows.Forms;

using System.ComponentModel;
using System.Drawing;

using System.Resources;
using System.Runtime.InteropServices;
using Microsoft.Win32;

partial class ClockPreferences : Preferences
{
  #region Общие настройки

  /// <summary>
  /// DefaultValue(typeof(Color), "Linen") turns the string into a Color with the type's
  /// TypeConverter using the invariant culture, so the name must be one that converter parses. It
  /// should match the initial value named in the Description. A PropertyGrid shows values that
  /// differ from it in bold and resets to it.
  /// </summary>
  [ Category(strMessages),
    DefaultValue( typeof( Color ), "Linen" ),
    Description(
      "Может быть Transparent. Изначально: Linen" ) ]
  public Color ФонИнформации
  {
    get
    { return clockConfig.InfoMsgBack; }
    // Only four color properties pass the extra true argument to SetColor: this one, ФонСообщения,
    // ЦветЧасов and ЦветГраниц. These are exactly the ones whose descriptions allow Transparent.
    // All other color setters use the three-argument form.
    set
    { SetColor( ref clockConfig.InfoMsgBack,
        value, true, ClockReason.InfoMsgBack ); }
  }

  /// <summary>
  /// Shares its description and the Chocolate default with ЦветБордюра, but stores
  /// clockConfig.InfoBounds rather than AlarmBounds, so the two settings change independently.
  /// </summary>
  [ Category (strMessages),
    DefaultValue( typeof( Color ), "Chocolate" ),
    Description(
      "Цвет границы, если eё нет.\nИзначально: Chocolate" ) ]
  public Color ЦветОбщейРамки
  {
    get
    { return clockConfig.InfoBounds; }
    set
    { SetColor(
        ref clockConfig.InfoBounds, value, ClockReason.InfoBounds );
    }
  }

  /// <summary>
  /// Has the same Bisque default as ЦветФона, but keeps its own field, InfoDlgBack.
  /// </summary>
  [ Category(strMessages),
    DefaultValue( typeof( Color ), "Bisque" ),
    Description( "Изначально: Bisque" ) ]
  public Color ФонДиалога
  {
    get
    { return clockConfig.InfoDlgBack; }
    set
    { SetColor( ref clockConfig.InfoDlgBack,
        value, ClockReason.InfoDlgBack ); }
  }

  /// <summary>
  /// FontConverter reads "Comic Sans MS, 10" as the family name, then the size in points, split by
  /// the invariant list separator (a comma). The semicolon in the Description is only display text.
  /// Editing the default means keeping this comma form.
  /// </summary>
  [ Category(strMessages),
    DefaultValue( typeof( Font ), "Comic Sans MS, 10" ),
    Description(
      "Изначально: 'Comic Sans MS; 10'" ) ]
  public Font ШрифтИнформации
  { get { return clockConfig.InfoFont; }
    set { SetFont
      ( ref clockConfig.InfoFont, value, ClockReason.InfoFont ); }
  }

  [ Category(strMessages),
    DefaultValue( typeof( ButtonStyle ),
      "Системная" ),
    Description( "Дизайн кнопок - тип" ) ]
  public ButtonStyle ТипКнопок
  {
    get
    { return clockConfig. InfoButton; }
    // This setter reports ClockReason.InfoCommon rather than a reason named after its field,
    // unlike the other setters in this region.
    set
    { SetButtonStyle( ref clockConfig. InfoButton,
        value, ClockReason.InfoCommon );
    }
  }

#endregion  Общие настройки

#region Напоминалки. Дизайн

  /// <summary>
  /// The YesNo defaults "Нет" and "Да" go through YesNo's TypeConverter like any other DefaultValue
  /// string, so they must stay spelled as that converter accepts them.
  /// </summary>
  [ Category(strAlarmDesign),
    DefaultValue( typeof( YesNo ), "Нет" ),
    Description( "Позиция кнопки [ Выйти ]" ) ]
  public YesNo ВыйтиСлева
  {
    // The grid edits a YesNo value while clockConfig keeps its own field. GetYesNo and SetYesNo
    // sit between them here and for every flag property below.
    get
    { return GetYesNo ( clockConfig.SwapButtons ); }
    set { SetYesNo( ref clockConfig.SwapButtons,
      value, ClockReason.SwapButtons ); }
  }

  [ Category(strAlarmDesign),
    DefaultValue( typeof( YesNo ), "Да" ),
    Description(
      "Форма использует общую раскраску" ) ]
  public YesNo РаскраскаОбщая
  {
    get
    { return GetYesNo( clockConfig.CommonAlarm ); }
    set
    { SetYesNo( ref clockConfig.CommonAlarm,
        value, ClockReason.CommonAlarm ); }
  }

  [ Category(strAlarmDesign),
    DefaultValue( typeof( YesNo ), "Да" ),
    Description(
      "Форма использует общую системную раскраску" ) ]
  public YesNo СистемныеЦвета
  {
    get
    { return GetYesNo( clockConfig.SystemAlarm ); }
    set { SetYesNo( ref clockConfig.SystemAlarm,
      value, ClockReason.SystemAlarm ); }
  }

  /// <summary>
  /// Градиентная stores clockConfig.GradientAlarm. The similarly named Градиентные further down
  /// stores Gradiented, a separate field with its own reason.
  /// </summary>
  [ Category(strAlarmDesign),
    DefaultValue( typeof( YesNo ), "Да" ),
    Description( "Градиентная форма" ) ]
  public YesNo Градиентная
  {
    get
    { return GetYesNo( clockConfig.GradientAlarm ); }
    set
    {
      SetYesNo( ref clockConfig.GradientAlarm,
        value, ClockReason.GradientAlarm );
    }
  }

  [ Category(strAlarmDesign),
    DefaultValue( typeof( FormBorder), "Нет" ),
    Description( "Тип границы окна" ) ]
  public FormBorder ГраницаОкна
  {
    get
    { return clockConfig.AlarmBorder; }
    set
    { SetFormBorder( ref clockConfig.AlarmBorder,
        value, ClockReason.AlarmBorder );
    }
  }

  /// <summary>
  /// ГраницаТекста and ТипГрани have the same description and type, but they write different fields
  /// (TextBorder and AlarmBoxType) and have different defaults.
  /// </summary>
  [ Category(strAlarmDesign),
    DefaultValue( typeof( BorderType),
      "Простая" ),
    Description(
      "Тип границы текста сообщения" ) ]
  public BorderType ГраницаТекста
  {
    get
    { return clockConfig.TextBorder; }
    set
    { SetBorderType( ref clockConfig.TextBorder,
        value, ClockReason.TextBorder );
    }
  }

  [ Category(strAlarmDesign),
    DefaultValue( 200 ),
    Description( "Прозрачность тонкой рамки часов.\n"
               + "255 - не прозрачно. 0 - прозрачно. "
               + "Изначально: 200" ) ]
  public int ГраньПрозрачна
  {
    get
    { return clockConfig.AlarmAlpha; }
    // The bounds 0 and 255 cover the full range of a Color alpha channel. For example, the default
    // 200 is 200/255, about 78% opaque. The reason passed is ClockReason.BorderAlarm, the same
    // value ЦветГраниц reports, so changes to either setting carry the same tag.
    set { SetInt32( ref clockConfig.AlarmAlpha,
      value, 0, 255, ClockReason.BorderAlarm ); }
  }

  /// <summary>
  /// OpacityConverter shows the stored double as a percent: 1.0 appears as 100%, and typing 75%
  /// stores 0.75. DefaultValue(1.0) is a double literal, matching the property type, so comparing
  /// against the default works.
  /// </summary>
  [ Category(strAlarmDesign),
    DefaultValue( 1.0 ),
    Description( "Проявленность формы. 100% - не прозрачно.\n"
               + "Изначально: 100%" ),
    TypeConverter( typeof( OpacityConverter ) ) ]
  public double ЕёПроявленность
  {
    get
    { return clockConfig.AlarmOpacity; }
    set
    {
      SetOpacity( ref clockConfig.AlarmOpacity,
        value, ClockReason.AlarmOpacity );
    }
  }

  [ Category(strAlarmDesign),
    DefaultValue( typeof( Color ), "Black" ),
    Description( "Изначально: Black" ) ]
  public Color ТекстСообщения
  {
    get
    { return clockConfig.AlarmInfoText; }
    set
    { SetColor( ref clockConfig.AlarmInfoText,
        value, ClockReason.AlarmInfoText );
    }
  }

  [ Category(strAlarmDesign),
    DefaultValue( typeof( Color ), "SeaShell" ),
    Description(
      "Может быть Transparent. Изначально: SeaShell" ) ]
  public Color ФонСообщения
  {
    get
    { return clockConfig.AlarmInfoBack; }
    set
    {
      SetColor( ref clockConfig.AlarmInfoBack,
        value, true, ClockReason.AlarmInfoBack );
    }
  }

  /// <summary>
  /// Its description says Transparent means the clock background is left as it is. The setter uses
  /// the true-flag form of SetColor, like the other Transparent-capable colors.
  /// </summary>
  [ Category(strAlarmDesign),
    DefaultValue( typeof( Color ), "LightGray" ),
    Description(
      "Цвет фона часов \"в сообщении\".\n"
    + "Transparent - не изменять. "
    + "Изначально: LightGray" ) ]
  public Color ЦветЧасов
    {
  get
  { return clockConfig.BackAlarm; }
  set {
    SetColor( ref clockConfig.BackAlarm,
      value, true, ClockReason.BackAlarm ); }
  }

  [ Category(strAlarmDesign),
    DefaultValue( typeof( Color ), "Orange" ),
    Description(
      "Цвет границы часов \"в сообщении\".\n"
    + "Transparent - не изменять. "
    + "Изначально: Orange" ) ]
  public Color ЦветГраниц
      {
  get
  { return clockConfig.BorderAlarm; }
  set {
    SetColor( ref clockConfig.BorderAlarm,
      value, true, ClockReason.BorderAlarm ); }
  }

  [ Category(strAlarmDesign),
    DefaultValue( typeof( Color ), "Black" ),
    Description( "Изначально: Black" ) ]
  public Color ЦветТекста
      {
  get
  { return clockConfig.AlarmFore; }
  set {
    SetColor( ref clockConfig.AlarmFore, value, ClockReason.AlarmFore );
  }
  }

  [ Category(strAlarmDesign),
    DefaultValue( typeof( Color ), "Chocolate" ),
    Description(
      "Цвет границы, если eё нет.\nИзначально: Chocolate" ) ]
      public Color ЦветБордюра
      {
  get
  {
   return clockConfig.AlarmBounds;
  }
  set {
     SetColor( ref clockConfig.AlarmBounds,
       value, ClockReason.AlarmBounds );
  }
  }

  [ Category(strAlarmDesign),
    DefaultValue( typeof( Color ), "Bisque" ),
    Description(
     "Цвет Фона формы, если не системный.\nИзначально: Bisque" ) ]
      public Color ЦветФона
      {
  get
  { return clockConfig.AlarmBack; }
  set {
    SetColor( ref clockConfig.AlarmBack,
      value, ClockReason.AlarmBack ); }
  }

  /// <summary>
  /// ВидКнопок, ВидГалок and the later ТипГалки share the ButtonStyle type. Each writes its own
  /// field and reports its own reason.
  /// </summary>
  [ Category(strAlarmDesign),
    DefaultValue( typeof( ButtonStyle ),
      "Подъёмная" ),
    Description(
      "Дизайн кнопок - тип" ) ]
  public ButtonStyle ВидКнопок
  {
    get
     { return clockConfig.AlarmButton; }
    set
    {
      SetButtonStyle( ref clockConfig.AlarmButton,
        value, ClockReason.AlarmButton );
    }
  }

  [ Category(strAlarmDesign),
    DefaultValue( typeof( ButtonStyle ),
      "Плоская" ),
    Description( "Дизайн галочек - тип" ) ]
  public ButtonStyle ВидГалок
  {
    get
     { return clockConfig.AlarmCheck; }
    set
    {
      SetButtonStyle( ref clockConfig.AlarmCheck,
        value, ClockReason.AlarmCheck );
    }
  }

  [ Category(strAlarmDesign),
    DefaultValue( typeof( Color), "Black" ),
    Description(
      "Цвет для минут.\nИзначально: Black" ) ]
  public Color ЦветМинут
  {
    get
    { return clockConfig.AlarmMinText; }
    set
    {
      SetColor( ref clockConfig.AlarmMinText, value,
        ClockReason.AlarmMinText );
    }
  }

  [ Category(strAlarmDesign),
    DefaultValue( typeof( Color ), "Black" ),
    Description("Цвет для назначенного времени.\n"
    + "Изначально: Black" ) ]
  public Color ЦветВремени
      {
    get
     { return clockConfig.AlarmForText; }
    set
       { SetColor
         ( ref clockConfig.AlarmForText, value, ClockReason.AlarmForText ); }
  }

  [ Category(strAlarmDesign),
    DefaultValue( typeof( Color ), "Black" ),
    Description(
      "Цвет для сейчас.\nИзначально: Black" ) ]
  public Color ЦветСейчас
      {
    get
     { return clockConfig.AlarmNowText; }
    set
    { SetColor( ref clockConfig.AlarmNowText,
        value, ClockReason.AlarmNowText ); }
  }

  /// <summary>
  /// "Arial, 9" follows the same comma-separated family and point-size form that FontConverter
  /// expects, as do the other Font defaults.
  /// </summary>
  [ Category(strAlarmDesign),
    DefaultValue( typeof( Font ), "Arial, 9" ),
    Description(
      "Общий шрифт окна. Изначально: 'Arial; 9'" ) ]
      public Font ШрифтДиалога
      {
  get
  { return clockConfig.AlarmBaseFont; }
  set
  {
    SetFont( ref clockConfig.AlarmBaseFont,
      value, ClockReason.AlarmBaseFont );
  } }

  [ Category (strAlarmDesign),
    DefaultValue( typeof( Font ), "Courier New, 9" ),
    Description(
     "Шрифт окошка сообщения. Изначально: 'Courier New; 9'" ) ]
      public Font ШрифтСообщения
      {
  get
  { return clockConfig.AlarmInfoFont; }
  set
  { SetFont
    ( ref clockConfig.AlarmInfoFont, value, ClockReason.AlarmInfoFont ); }
  }

#endregion  Напоминалки. Дизайн

#region Напоминалка. Анимация

  [ Category (strAlarmAnimate),
    DefaultValue( typeof (YesNo), "Да" ),
    Description( "Анимировать показ сообщения" ) ]
  public YesNo Анимировать
  {
    get
    { return GetYesNo
        ( clockConfig.AlarmAnimate ); }
    // The animation flags call the two-argument SetYesNo, which passes no ClockReason. The same
    // holds for СкрытиеТоже, Скольжение, ОбратноУшёл, Центрировать, ЯизЛесуВышел and Количество.
    set
    { SetYesNo
        ( ref clockConfig.AlarmAnimate, value ); }
  }

  [ Category (strAlarmAnimate),
    DefaultValue( typeof (YesNo), "Да" ),
    Description( "Анимировать скрытие сообщения" ) ]
  public YesNo СкрытиеТоже
  {
    get
    { return GetYesNo( clockConfig.AlarmHide); }
    set
    { SetYesNo (
        ref clockConfig.AlarmHide, value ); }
  }

  [ Category (strAlarmAnimate),
    DefaultValue( typeof( YesNo ), "Нет" ),
    Description( "Эффект зависит от типа анимации" ) ]
  public YesNo Скольжение
      {
  get
  { return GetYesNo( clockConfig.AlarmSlide ); }
  set
  { SetYesNo (
      ref clockConfig.AlarmSlide, value ); }
  }

  [ Category (strAlarmAnimate),
    DefaultValue(typeof (Alignment), "Центр"),
    Description(
      "Откуда начинать анимацию (край напоминалки)"
      ) ]
  public Alignment КрайНачала
  {
    get
    { return clockConfig.AlarmAnimation; }
    // The value goes straight into clockConfig.AlarmAnimation, with no helper call and no
    // ClockReason; КрайПоказа is written the same way.
    set
    { clockConfig.AlarmAnimation = value; }
  }

  /// <summary>
  /// DefaultValue(250) is an int literal, matching the int property, so the grid recognises 250 as
  /// the default. The value is a time in milliseconds.
  /// </summary>
  [ Category (strAlarmAnimate),
    DefaultValue( 250 ),
    Description(
      "Общее время анимации (мсек).\nИзначально: 250" ) ]
  public int ВремяПоказа
  {
    get
    { return clockConfig.AnimationTime; }
    set
    {
      // SetInt32 gets 0 and -1 as its bounds pair here, where ГраньПрозрачна passes 0 and 255, and
      // the reason is ClockReason.Nothing.
      SetInt32 (
        ref clockConfig.AnimationTime, value, 0, -1, ClockReason.Nothing );
    }
  }

  [ Category (strAlarmAnimate),
    DefaultValue( typeof (YesNo), "Да" ),
    Description(
      "Скрывать в сторону откуда появилось\n"
    + "… коль 'из лесу вышел',- туда и ушёл" ) ]
  public YesNo ОбратноУшёл
  {
    get
    { return
        GetYesNo( clockConfig.AlarmHideBack ); }
    set
    { SetYesNo
        ( ref clockConfig.AlarmHideBack, value ); }
      }

  /// <summary>
  /// The trailing comma before the closing bracket is valid in C# attribute lists. Центрировать,
  /// ЯизЛесуВышел and КрайПоказа refer to one another in their descriptions, but each setter stores
  /// its value on its own and none reads the others.
  /// </summary>
  [ Category (strAlarmAnimate),
    DefaultValue( typeof (YesNo), "Да" ),
    Description(
      "Показывать центрировано по экрану."
    + "\nСм. также 'Край Показа'"
    ), ]
  public YesNo Центрировать
  {
    get
    { return
        GetYesNo( clockConfig.AlarmCentered ); }
    set
    { SetYesNo
        ( ref clockConfig.AlarmCentered, value ); }
  }

  [ Category (strAlarmAnimate),
    DefaultValue( typeof( YesNo ), "Нет" ),
    Description(
      "Показывать у краёв."
    + "\nСм. также 'Край Показа'"
    ), ]
  public YesNo ЯизЛесуВышел
  {
    get
    { return
        GetYesNo( clockConfig.AlarmFromSide ); }
    set
    { SetYesNo
        ( ref clockConfig.AlarmFromSide, value ); }
  }

  [ Category (strAlarmAnimate),
    DefaultValue( typeof (Alignment), "Центр" ),
    Description(
      "Откуда начинать показ (край экрана)."
    + "\nСм. также 'Центрировать', 'Я из Лесу Вышел'"
    ), ]
  public Alignment КрайПоказа
  {
    get
    { return clockConfig.AlarmShowFrom; }
    set
    { clockConfig.AlarmShowFrom = value; }
  }

  #endregion Анимация

#region Напоминалка. Надписи
    [ Category (strAlarmLegend),
    DefaultValue ("Для:"),
    Description(
      "Надписи не изменяются 'сразу' - только в сообщении."
    + " Изначально: Для:" ) ]
  public String Для
  {
    get
    {
      return clockConfig.BeforeFor;
    }
    set
    {
      // The third argument to SetString repeats the DefaultValue literal, so when a default label
      // changes, both must be edited together. Every label setter in this region reports
      // ClockReason.AlarmText, and per the Description the new text appears only in the message.
      SetString
        ( ref clockConfig.BeforeFor, value,
          "Для:", ClockReason.AlarmText );
    }
  }

  [ Category (strAlarmLegend),
    DefaultValue ("Сообщение"),
    Description(
      "Заголовок формы. Изначально: Сообщение" ) ]
  public String Заголовок
  {
    get
    {
      return clockConfig.AlarmTitle;
    }
    set
    {
      SetString
        ( ref clockConfig.AlarmTitle, value,
          "Сообщение", ClockReason.AlarmText );
    }
  }

  /// <summary>
  /// In Windows Forms control text, an ampersand marks the letter after it as the access key and is
  /// not drawn, so "&amp;Сообщения" shows without it. Writing "&amp;&amp;" would show a literal
  /// ampersand.
  /// </summary>
  [ Category (strAlarmLegend),
    DefaultValue ("&Сообщения"),
    Description(
      "Текст на кнопке. Изначально: &Сообщения" ) ]
  public String КнопкаЛевая
  {
    get
    {
      return clockConfig.ButtonShow;
    }
    set
    {
      SetString ( ref clockConfig.ButtonShow, value,
        "&Сообщения", ClockReason.AlarmText );
    }
  }

  [ Category (strAlarmLegend),
    DefaultValue ("&Закрыть"),
    Description(
      "Текст на кнопке. Изначально: &Закрыть" ) ]
  public String КнопкаПравая
  {
    get
    {
      return clockConfig.ButtonExit;
    }
    set
    {
      SetString ( ref clockConfig.ButtonExit, value,
        "&Закрыть", ClockReason.AlarmText );
    }
  }

  [ Category (strAlarmLegend),
    DefaultValue ("Сейчас:"),
    Description(
      "Изначально: Сейчас:" ) ]
  public String Сейчас
  {
    get
    {
      return clockConfig.BeforeNow;
    }
    set
    {
      SetString
        ( ref clockConfig.BeforeNow, value,
          "Сейчас:", ClockReason.AlarmText );
    }
  }

  [ Category (strAlarmLegend),
    DefaultValue ("Не показывать вовремя"),
    Description(
      "Изначально: Не показывать вовремя" ) ]
  public String НеПоказывать
  {
    get
    {
      return clockConfig.DontShow;
    }
    set
    {
      SetString
        ( ref clockConfig.DontShow, value,
        "Не показывать вовремя", ClockReason.AlarmText );
    }
  }

  [ Category (strAlarmLegend),
    DefaultValue ("Предварительное за"),
    Description(
      "Изначально: Предварительное за" ) ]
  public String Предварительно
  {
    get
    {
      return clockConfig.PriorPrefix;
    }
    set
    {
      // Предварительно and Минут use the three-argument SetString, with no fallback literal,
      // unlike the labels above.
      SetString ( ref clockConfig.PriorPrefix,
        value, ClockReason.AlarmText );
    }
  }

  [ Category (strAlarmLegend),
    DefaultValue ("минут"),
    Description( "Изначально: минут" ) ]
  public String Минут
  {
    get
    {
      return clockConfig.PriorSuffix;
    }
    set
    {
      SetString ( ref clockConfig.PriorSuffix,
        value, ClockReason.AlarmText );
    }
  }

#endregion

#region Напоминалки. Поведение

  /// <summary>
  /// The pattern uses .NET custom date and time format specifiers. For example, 14:05 formats as
  /// "14:05" with "H:mm" and as "2:05 PM" with "h:mm tt" under an English culture.
  /// </summary>
  [ Category(strAlarmsShow),
    DefaultValue ("H:mm"),
    Description(
      "H:mm <-> h:mm tt (H -> 1 - 24, h -> 1 - 12, tt - для am/pm)" ) ]
  public String ШаблонВремени
  {
    get
    { return clockConfig.TimeFormat; }
    set
    {
      // The fallback passed here is LocalBase.TimeFormat, not the "H:mm" literal in DefaultValue,
      // so the two are kept in separate places.
      SetString( ref clockConfig.TimeFormat, value,
        LocalBase.TimeFormat, ClockReason.TimeFormat );
    }
  }

  [ Category(strAlarmsShow),
    DefaultValue( typeof( Font ), "Tahoma, 9" ),
    Description( "Изначально: 'Tahoma; 9'" ) ]
  public Font ШрифтДляИнфо
  {
    get
    { return clockConfig.AlarmsTextFont; }
    set
    {
      SetFont( ref clockConfig.AlarmsTextFont,
         value, ClockReason.AlarmsTextFont );
    }
  }

  [ Category(strAlarmsShow),
    DefaultValue( typeof( YesNo ), "Нет" ),
    Description(
      "Свой шрифт для инфо" ), ]
  public YesNo СвойШрифтДляИнфо
  {
    get
    { return GetYesNo( clockConfig.OwnTextFont ); }
    set
    {
      SetYesNo
      ( ref clockConfig.OwnTextFont, value, ClockReason.OwnTextFont );
    }
  }

  /// <summary>
  /// СвойШрифтДляИнфо and ТотжеФонт are independent flags with their own reasons; neither setter
  /// reads the other field.
  /// </summary>
  [ Category(strAlarmsShow),
    DefaultValue( typeof( YesNo ), "Нет" ),
    Description(
      "Тотже шрифт что и в самом сообщении" ), ]
  public YesNo ТотжеФонт
  {
    get
    { return GetYesNo( clockConfig.SameTextFont ); }
    set { SetYesNo( ref clockConfig.SameTextFont,
      value, ClockReason.SameTextFont ); }
  }

  [ Category (strAlarmsShow),
    DefaultValue( typeof( YesNo ), "Нет" ),
    Description(
      "С иконкой и толстой рамкой" ) ]
  public YesNo Утолщённые
  {
    get
    { return GetYesNo( clockConfig.ThickBorder ); }
    set { SetYesNo( ref clockConfig.ThickBorder,
      value, ClockReason.ThickBorder ); }
  }

  [ Category (strAlarmsShow),
    DefaultValue( typeof( YesNo ), "Нет" ),
    Description(
      "Показывать количество напоминаний в меню" ) ]
  public YesNo Количество
  {
    get
    { return GetYesNo( clockConfig.SetAlarmCount ); }
    set
    {
      SetYesNo (
        ref clockConfig.SetAlarmCount, value );
    }
  }

  /// <summary>
  /// The (byte) cast selects DefaultValueAttribute's byte constructor. Without it, 9 is an int, and
  /// a boxed int 9 is not Equal to a boxed byte 9, so the grid would never treat the value as
  /// default.
  /// </summary>
  [ Category (strAlarmsShow),
    DefaultValue( (byte) 9 ),
    Description(
     "Максимальные числа в меню, между 0 и 99."
    + "\nИзначально: 9" ), ]
  public byte ЧислаМенюДо
  {
    get
    { return clockConfig.MaxAlarmCount; }
    set
    {
      // The bounds 0 and 99 lie well inside the byte range of 0 to 255, and the reason is
      // ClockReason.Nothing.
      SetByte( ref clockConfig.MaxAlarmCount, value,
        0, 99, ClockReason.Nothing );
    }
  }

  /// <summary>
  /// The "&gt; 9" in this description matches the default of ЧислаМенюДо. The setter stores the
  /// text with no fallback literal and with ClockReason.Nothing.
  /// </summary>
  [ Category (strAlarmsShow),
    DefaultValue ("_"),
    Description(
     "Текст для числа напоминаний в меню > 9."
    + "\nИзначально: _" ), ]
  public String ТекстЧисла
  {
    get
    { return clockConfig.BigAlarmCount; }
    set
    {
      SetString ( ref clockConfig.BigAlarmCount, value, ClockReason.Nothing );
    }
  }

  [ Category(strAlarmsShow),
    DefaultValue( typeof( YesNo), "Да" ),
    Description(
      "Вести захваченные напоминалки часами" ) ]
  public YesNo ВестиЧасами
  {
    get
    { return GetYesNo( clockConfig.LeadAlarms ); }
    set
    {
      SetYesNo( ref clockConfig.LeadAlarms,
        value, ClockReason.LeadAlarms );
    }
  }

  /// <summary>
  /// Градиентные writes clockConfig.Gradiented, not the GradientAlarm field behind Градиентная.
  /// </summary>
  [ Category (strAlarmsShow),
    DefaultValue( typeof( YesNo ), "Да" ),
    Description( "Градиентные напоминалки" ) ]
  public YesNo Градиентные
  {
    get
    { return GetYesNo( clockConfig.Gradiented ); }
    set
    {
      SetYesNo( ref clockConfig.Gradiented,
        value, ClockReason.Gradiented );
    }
  }

  [ Category (strAlarmsShow),
    DefaultValue( typeof( YesNo ), "Нет" ),
    Description(
      "Переключатель установки 'в любом случае'" ) ]
  public YesNo ВыборПоказа
  {
    get
    { return GetYesNo( clockConfig.AnywayCheck ); }
    set
    {
      SetYesNo ( ref clockConfig.AnywayCheck,
        value, ClockReason.AnywayCheck );
    }
  }

  [ Category(strAlarmsShow),
      DefaultValue( typeof( YesNo), "Да" ),
    Description(
     "Цветные квадратики для 'в любом случае' и 'выбранной мелодии'" ) ]
  public YesNo Квадратики
  {
    get
    { return GetYesNo( clockConfig.ShowSigns ); }
  set
    {
      SetYesNo ( ref clockConfig.ShowSigns,
        value, ClockReason.ShowSigns );
    }
  }

  [ Category (strAlarmsShow),
    DefaultValue( "!" ),
    Description(
     "Текст для 'показать в любом случае'."
     + " Изначально: !" ), ]
    public String НадписьПоказ
      {
  get
  {
      return clockConfig.AnywayText;
  }
  set
  {
    // Uses the three-argument SetString, so no fallback literal goes along with the text.
    SetString ( ref clockConfig.AnywayText,
      value, ClockReason.AnywayText );
  } }


  [ Category (strAlarmsShow),
    DefaultValue( typeof( YesNo ), "Нет" ),
    Description(
      "Начинать с ввода текста (или времени)" ) ]
  public YesNo НачинатьТекстом
  {
    get
    { return
        GetYesNo( clockConfig.BeginInText ); }
    set
    { SetYesNo( ref clockConfig.BeginInText,
      value, ClockReason.BeginInText ); }
  }

  [ Category (strAlarmsShow),
    DefaultValue( typeof (ButtonStyle),
      "Стандартная" ),
    Description(
      "Дизайн галочек - тип" ) ]
  public ButtonStyle ТипГалки
  {
    get
    {
      return clockConfig.AlarmCheckType;
    }
    set
    {
      SetButtonStyle( ref clockConfig.AlarmCheckType,
         value, ClockReason.AlarmCheckType );
    }
  }

  [ Category(strAlarmsShow),
    DefaultValue( typeof( BorderType),
      "Утопленная" ),
    Description(
      "Тип границы текста сообщения" ) ]
  public BorderType ТипГрани
  {
    get
    { return clockConfig.AlarmBoxType; }
    set
    {
      SetBorderType( ref clockConfig.AlarmBoxType,
         value, ClockReason.AlarmBoxType );
    }
  }

  [ Category (strAlarmsShow),
    DefaultValue( typeof( YesNo ), "Да" ),
    Description(
      "Использовать одно и тоже расположение" ) ]
  public YesNo ОдноРасположение
  {
    get
    { return
        GetYesNo( clockConfig.AlarmOneBounds ); }
    set
    { SetYesNo
        ( ref clockConfig.AlarmOneBounds,
          value, ClockReason.AlarmOneBounds ); }
  }

  [ Category(strAlarmsShow),
    DefaultValue( typeof( YesNo ), "Да" ),
    Description(
      "Использовать выбранный цвет для фона всех форм (если не общий)" ) ]
  public YesNo ОдноцветныеФормы
  {
    get
    { return
        GetYesNo( clockConfig.AlarmOneColor ); }
    set
    { SetYesNo
      ( ref clockConfig.AlarmOneColor,
        value, ClockReason.AlarmOneColor ); }
  }

  [ Category (strAlarmsShow),
    DefaultValue( typeof( YesNo ), "Да" ),
    Description(
      "Использовать свою расцветку фона (или предоставить системе)" )]
  public YesNo РазукрашенныеФормы
  {
    get
    { return GetYesNo( clockConfig.DrawAlarms ); }
    // The field is DrawAlarms but the reason passed is ClockReason.AlarmColors. Unlike most
    // setters here, the reason name does not follow the field name.
    set
    { SetYesNo
      ( ref clockConfig.DrawAlarms, value, ClockReason.AlarmColors );
    }
  }

  [ Category (strAlarmsShow),
    DefaultValue( typeof( YesNo ), "Да" ),
    Description(
      "Использовать свои цвета для внутреннего календарика напоминалок" ) ]
  public YesNo СвоиЦветаКалендаря
  {
    get
    { return
         GetYesNo( clockConfig.CalendarColor ); }
    set
    { SetYesNo
      ( ref clockConfig.CalendarColor, value, ClockReason.CalendarColor );
    }
  }



  /// <summary>
  /// The ranges passed for Максимально (5 to 12) and Минимальное (1 to 5) meet only at 5. Any value
  /// from 1 to 5 is at most any value from 5 to 12, so while both fields stay in range the minimum
  /// never exceeds the maximum. Neither setter compares the two.
  /// </summary>
  [ Category( strAlarmsShow),
    DefaultValue( (byte) 7 ),
    Description(
      "Максимальное кол-во установок, между 5 и 12."
    + "\nИзначально: 7" )]
  public byte Максимально
  {
    get
    { return clockConfig.MaximumAlarms; }
    set
    {
      // The default 7 lies inside the bounds 5 to 12, and the (byte) cast in DefaultValue keeps
      // the boxed types equal, as for ЧислаМенюДо.
      SetByte ( ref clockConfig.MaximumAlarms,
        value, 5, 12, ClockReason.MaximumAlarms );
    }
  }

  [ Category (strAlarmsShow),
    DefaultValue( (byte) 2 ),
    Description(
      "Минимальное кол-во установок, между 1 и 5."
    + "\nИзначально: 2" )]
  public byte Минимальное
  {
    get
    { return clockConfig.MinimumAlarms; }
    set
    {
      // The default 2 lies inside the bounds 1 to 5 passed to SetByte.
      SetByte ( ref clockConfig.MinimumAlarms,
        value, 1, 5, ClockReason.MinimumAlarms );
    }
  }

  [ Category (strAlarmsShow),
    DefaultValue( typeof( YesNo ), "Да" ),
    Description(
      "Подсказки для элементов" ), ]
  public YesNo ПодсказкиЭлементов
  {
    get
    { return
        GetYesNo( clockConfig.AlarmTips ); }
    // Like the other behaviour flags, this setter passes a property-specific reason,
    // ClockReason.AlarmTips.
    set
    { SetYesNo
      ( ref clockConfig.AlarmTips, value, ClockReason.AlarmTips );
    }
  }

#endregion
}

