/// <summary>
/// Defines byte codes that each name one clock option or command, grouped by the form they belong
/// to: main clock, calendar, alarms, icon, player and info dialogs. Values here run from 10 up to
/// 255, the largest value a byte can hold, so no code can go higher. A few names share one value;
/// some of these mark the first and last codes of a group, so a range check can select that group.
/// </summary>
abstract class ClockReason : Reason
{
    /// <summary>
    /// Toggles for what the clock shows begin at 10.
    /// </summary>
    public const byte ShowTips = 10;
    public const byte ShowDate = 11;
    public const byte ShowTime = 12;
    public const byte Localized = 13;

    /// <summary>
    /// Drawing switches for the clock face and the tray icon.
    /// </summary>
    public const byte DrawSmalls = 14;
    public const byte DrawBorder = 15;
    public const byte KeepSquare = 16;
    public const byte SysTrayIcon = 17;

    /// <summary>
    /// Colors of the face marks and of the hour, minute and second hands.
    /// </summary>
    public const byte BigsColor = 18;
    public const byte DotsColor = 19;
    public const byte HourColor = 20;
    public const byte MinuteColor = 21;
    public const byte SecondColor = 22;

    public const byte BorderColor = 23;
    public const byte BackColor = 24;
    public const byte Opacity = 25;

    /// <summary>
    /// Opacity setting with its own separate code.
    /// </summary>
    public const byte OpacityNA = 26;

    public const byte CommonTips = 27;
    public const byte DrawBigs = 28;

    /// <summary>
    /// CalendarFirst and CalendarLast bound the calendar codes 29 to 35 inclusive. They share their
    /// values with CalForeColor and BoldNextDays, so a check such as CalendarFirst &lt;= code &lt;=
    /// CalendarLast includes both of those.
    /// </summary>
    public const byte CalendarFirst = 29;
    public const byte CalForeColor = 29; // Calendar form

    public const byte CalBackColor = 30;
    public const byte CalTitleBack = 31;
    public const byte CalTitleFore = 32;
    public const byte CalTrailFore = 33;

    public const byte CalLeftWeeks = 34;
    public const byte BoldNextDays = 35;
    public const byte CalendarLast = 35;

    /// <summary>
    /// Codes for leading and capturing other forms, and the capture distance.
    /// </summary>
    public const byte LeadCaptured = 36;
    public const byte LeadAllForms = 37;
    public const byte CaptureForms = 38;
    public const byte DeltaCapture = 39;
    public const byte CaptureClock = 40;

    /// <summary>
    /// Face layout: round dots, border width, offsets, text border and clock visibility.
    /// </summary>
    public const byte DotsOnRound = 41;
    public const byte BorderWidth = 42;
    public const byte ShiftByX = 43;
    public const byte ShiftByY = 44;
    public const byte TextBorder = 45;
    public const byte ShowClock = 46;

    public const byte AlarmTips = 47; // Alarms form
    public const byte AlarmText = 48;
    public const byte AlarmColors = 49;
    public const byte CalendarColor = 50;

    /// <summary>
    /// MaximumAlarms and MinimumAlarms take 51 and 52. AlarmAllBack, AlarmOneColor and AlarmAllText
    /// all reuse 49, the value of AlarmColors.
    /// </summary>
    public const byte MaximumAlarms = 51;
    public const byte MinimumAlarms = 52;
    public const byte AlarmAllBack = 49;
    public const byte AlarmOneColor = 49;
    public const byte AlarmAllText = 49;
    public const byte AlarmBack = 53;
    public const byte AlarmFore = 54;

    public const byte AlarmInfoBack = 55;
    public const byte AlarmInfoText = 56;
    public const byte AlarmInfoFont = 57;

    /// <summary>
    /// Background colors for each day category of alarms, 58 to 64.
    /// </summary>
    public const byte ThisDaysBack = 58;
    public const byte TomorrowBack = 59;
    public const byte EveryDayBack = 60;
    public const byte PastDaysBack = 61;
    public const byte SomeDaysBack = 62;
    public const byte HoliDaysBack = 63;
    public const byte WorkDaysBack = 64;

    public const byte MessagesBack = 65;
    public const byte MessagesText = 66;

    public const byte PriorMinText = 67;

    /// <summary>
    /// AlarmColorsF and AlarmColorsL bound 58 to 67: the day backgrounds, the message colors and
    /// PriorMinText. SetAlarmLast also ends at 67.
    /// </summary>
    public const byte AlarmColorsF = 58;
    public const byte AlarmColorsL = 67;
    public const byte SetAlarmLast = 67;

    /// <summary>
    /// Commands to load or save the property set.
    /// </summary>
    public const byte LoadProprs = 68;
    public const byte SaveProprs = 69;


    /// <summary>
    /// BorderAlarm and BackAlarm share 70. The Play codes that follow switch sounds for the alarm,
    /// the half hour, the hour and the quarter.
    /// </summary>
    public const byte BorderAlarm = 70;
    public const byte BackAlarm = 70;
    public const byte PlayAlarm = 71;
    public const byte PlayNewHalf = 72;
    public const byte PlayNewHour = 73;
    public const byte PlayQuarter = 74;
    public const byte BackColors = 75;
    public const byte ThickBorder = 76;
    public const byte AlarmBoxType = 77;


    /// <summary>
    /// User-chosen and system sound choices for the same four events as PlayAlarm through
    /// PlayQuarter.
    /// </summary>
    public const byte UsrAlarm = 78;
    public const byte UsrNewHalf = 79;
    public const byte UsrNewHour = 80;
    public const byte UsrQuarter = 81;

    public const byte SysAlarm = 82;
    public const byte SysNewHalf = 83;
    public const byte SysNewHour = 84;
    public const byte SysQuarter = 85;

    /// <summary>
    /// These names match the static minute settings of the same names in AlarmInfo.
    /// </summary>
    public const byte PriorTime = 86;
    public const byte TimePlusA = 87;
    public const byte TimePlusB = 88;
    public const byte TimePlusC = 89;
    public const byte TimePlusD = 90;

    public const byte OpenSign = 91;
    public const byte DrawSecHand = 92;

    public const byte PCloseButton = 93;

    /// <summary>
    /// Clipping of the clock window's top, left, right and bottom sides.
    /// </summary>
    public const byte ClipTop = 94;
    public const byte ClipLeft = 95;
    public const byte ClipRight = 96;
    public const byte ClipBottom = 97;
    public const byte ClipSides = 98;

    /// <summary>
    /// Choice of face style and image file, and the CapsLock option.
    /// </summary>
    public const byte DrawType = 99;
    public const byte DrawImage = 100;
    public const byte ImageFile = 101;
    public const byte CapsLock = 102;


    /// <summary>
    /// Icon form codes run from 103 to 119. IconRotateImage reuses 111, the value of IconImage.
    /// </summary>
    public const byte IconDraw = 103; // Icon form

    public const byte IconBack = 104;
    public const byte IconHour = 105;
    public const byte IconMinute = 106;
    public const byte IconSecond = 107;
    public const byte IconBorder = 108;

    public const byte IconTime = 109;
    public const byte IconDate = 110;
    public const byte IconImage = 111;
    public const byte IconLocalized = 112;

    public const byte IconFillShape = 113;
    public const byte IconDrawImage = 114;
    public const byte IconSameImage = 115;
    public const byte IconDrawBorder = 116;
    public const byte IconDrawSecond = 117;
    public const byte IconDrawCentre = 118;
    public const byte IconSmoothing = 119;
    public const byte IconRotateImage = 111;


    /// <summary>
    /// Music player placement, format, drawing, playlist sorting and tip count.
    /// </summary>
    public const byte PlayerPlace = 120;
    public const byte PlayerFormat = 121;
    public const byte PlayerDrawing = 122;
    public const byte SortPlayList = 123;
    public const byte ShowPlayList = 124;
    public const byte TipMaxCount = 125;
    public const byte SortSongNames = 126;

    public const byte CommonInfo = 127;
    public const byte SystemInfo = 128;

    /// <summary>
    /// Drawing of the clock name: alignment, gaps, font and colors.
    /// </summary>
    public const byte DrawName = 129;
    public const byte NameAlignment = 130;
    public const byte ShiftHour = 131;

    public const byte GapForNameX = 132;
    public const byte GapForNameY = 133;
    public const byte NameFont = 134;
    public const byte NameColorFore = 135;
    public const byte NameColorBack = 136;

    /// <summary>
    /// Where the clock name also appears: tip, icon, alarm and glass, plus smoothing.
    /// </summary>
    public const byte ClockName = 137;
    public const byte NameInTip = 138;
    public const byte NameInIcon = 139;
    public const byte NameInAlarm = 140;
    public const byte NameOnGlass = 141;
    public const byte SmoothName = 142;

    /// <summary>
    /// Name and time stamp options.
    /// </summary>
    public const byte UseStamps = 143;
    public const byte WhatTheName = 144;
    public const byte TimeStamp = 145;

    /// <summary>
    /// Shadow switch and its X and Y offsets.
    /// </summary>
    public const byte DrawShadow = 146;
    public const byte ShadowX = 147;
    public const byte ShadowY = 148;

    /// <summary>
    /// Handling of past alarms, keeping alarms, and start-up behavior.
    /// </summary>
    public const byte ClearPast = 149;
    public const byte KeepAlarms = 150;
    public const byte OnStartUp = 151;

    public const byte SmoothHand = 152;
    /// <summary>
    /// RoundSize and RoundEdge both use 153.
    /// </summary>
    public const byte RoundSize = 153;
    public const byte RoundEdge = 153;
    public const byte AlignByForms = 154;
    public const byte AlignByScreen = 155;

    /// <summary>
    /// Commands for color schemes. RotateSchemes and RotateName share 158.
    /// </summary>
    public const byte LoadScheme = 156;
    public const byte SaveScheme = 157;
    public const byte RotateSchemes = 158;
    public const byte RotateName = 158;

    public const byte BeginInText = 159;
    public const byte LeadAlarms = 160;
    public const byte LeadCalendar = 161;
    public const byte AlignCalendar = 162;

    /// <summary>
    /// Digital clock options. DigitalPath, TickingColon and AdjustSize all use 166.
    /// </summary>
    public const byte DrawHands = 163;
    public const byte DigitalClock = 164;
    public const byte DigitsBorder = 165;
    public const byte DigitalPath = 166;
    public const byte TickingColon = 166;
    public const byte AdjustSize = 166;

    /// <summary>
    /// Digital display colors and gradient settings, then edge color, width and alpha.
    /// </summary>
    public const byte BorderAlpha = 167;
    public const byte FillDigits = 168;
    public const byte DigitColor = 169;
    public const byte ColonColor = 170;
    public const byte GradColor1 = 171;
    public const byte GradColor2 = 172;
    public const byte VerticalGrad = 173;
    public const byte FullSizeGrad = 174;
    public const byte DateStamp = 175;

    public const byte EdgesColor = 176;
    public const byte EdgesWidth = 177;
    public const byte EdgesAlpha = 178;

    /// <summary>
    /// Culture selection.
    /// </summary>
    public const byte SpecCulture = 179;
    public const byte CurrCulture = 180;
    public const byte WhatCulture = 181;

    /// <summary>
    /// Borders and bounds of the calendar and alarm windows, and alarm text pieces.
    /// </summary>
    public const byte MonthBorder = 182;
    public const byte MonthBounds = 183;

    public const byte AlarmBorder = 184;
    public const byte AlarmBounds = 185;
    public const byte AlarmButton = 186;
    public const byte AlarmNowText = 187;
    public const byte AlarmForText = 188;
    public const byte AlarmMinText = 189;
    public const byte AlarmTimeOver = 190;
    public const byte AlarmOneBounds = 191;
    public const byte RoundTime = 192;


    /// <summary>
    /// Icon draw type and hands, then the opacity of the alarm and calendar windows.
    /// </summary>
    public const byte IconDrawType = 193;
    public const byte IconDrawHands = 194;

    public const byte AlarmOpacity = 195;
    public const byte MonthOpacity = 196;

    /// <summary>
    /// Anyway option, its text, and the sound and anyway signs shown on alarms.
    /// </summary>
    public const byte AnywayCheck = 197;
    public const byte AnywayText = 198;
    public const byte SoundSign = 199;
    public const byte AnywaySign = 200;
    public const byte ShowSigns = 201;

    public const byte Gradiented = 202;
    /// <summary>
    /// Code for the option held in AlarmInfo.ShiftedAlarms.
    /// </summary>
    public const byte ShiftedAlarms = 203;

    public const byte CommonAlarm = 204;
    public const byte SystemAlarm = 205;
    public const byte GradientAlarm = 206;

    /// <summary>
    /// Grid alignment of windows.
    /// </summary>
    public const byte DeltaGrid = 208; // GridSize
    public const byte AlignByGrid = 209; // Aligning is on/off

    /// <summary>
    /// Clock alignment to lines or the screen, and dot and edge smoothing.
    /// </summary>
    public const byte ClockToLines = 210;
    public const byte ClockToScreen = 211;
    public const byte SmoothDots = 212;
    public const byte SmoothEdge = 213;
    public const byte ShiftDots = 214;

    /// <summary>
    /// Colors, bounds, font and gradient of the info dialog.
    /// </summary>
    public const byte InfoDlgBack = 215;

    public const byte InfoDlgText = 216;
    public const byte InfoMsgBack = 217;
    public const byte InfoMsgText = 218;
    public const byte InfoCommon = 219;
    public const byte InfoBounds = 220;
    public const byte InfoFont = 221;
    public const byte InfoGradient = 222;

    public const byte AlarmBaseFont = 223; // Alarms base text font

    /// <summary>
    /// Common or system day lists, hand spacing, and alarm check options.
    /// </summary>
    public const byte CommonDays = 224;
    public const byte SystemDays = 225;

    public const byte DeltaHands = 226;

    public const byte AlarmCheck = 227;
    public const byte AlarmCheckType = 228;

    /// <summary>
    /// Text font choices and ratio keeping.
    /// </summary>
    public const byte OwnTextFont = 229;

    public const byte SameTextFont = 230;

    public const byte AlarmsTextFont = 231;  // Alarms text font

    public const byte KeepRatio = 232;

    public const byte TimeFormat = 233;

    /// <summary>
    /// Background settings per hand and for all hands.
    /// </summary>
    public const byte OneBack = 234;
    public const byte AllBack = 235;
    public const byte HourBack = 236;
    public const byte SecondBack = 237;
    public const byte MinuteBack = 238;

    /// <summary>
    /// Small circle, swapped buttons and list order options.
    /// </summary>
    public const byte SmallCircle = 239;
    public const byte SwapButtons = 240;
    public const byte RepeatedList = 241;
    public const byte ShuffledList = 242;
    public const byte ShuffledNames = 243;

    /// <summary>
    /// Self-drawn menu, transparency, clock alignment, and the icon's digits and colors.
    /// </summary>
    public const byte SelfDrawnMenu = 244;
    public const byte Transparent = 245;
    public const byte AlignByClock = 246;
    public const byte DigitsInIcon = 247;
    public const byte IconTextFont = 248;

    public const byte IconLineColor = 249;
    public const byte IconTextColor = 250;
    public const byte IconHourColor = 251;
    /// <summary>
    /// Music volume and the three hot keys; PauseHotKey takes 255, the largest byte value.
    /// </summary>
    public const byte MusicVolume = 252;
    public const byte WatchHotKey = 253;
    public const byte CDRomHotKey = 254;
    public const byte PauseHotKey = 255;
}
