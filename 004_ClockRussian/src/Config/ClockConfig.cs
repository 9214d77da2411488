using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

/// <summary>
/// Every clock setting is a public field that carries its default value. Constructing an instance
/// makes it ClockConfig.Current, so the most recently built one wins. MainForm builds a fresh one
/// when preferences are reset to defaults.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal class ClockConfig : Config
{
	public static ClockConfig Current;
	/// <summary>
	/// The dialog is created on first use and then kept, so it remembers its last folder between
	/// calls.
	/// </summary>
	private static FolderBrowserDialog folderDialog;

	public void SetClientSize(Size size)
	{
		Program.MainForm.SetClientSize(size);
	}

	/// <summary>
	/// The wallpaper replaces the clock image only on the analog face. The digital face never uses
	/// it.
	/// </summary>
	public bool DesktopImage
	{
		get { return FollowDesktop && !DigitalClock; }
	}

	/// <summary>
	/// The idle loop keeps checking whether the wallpaper file changed only while this is true.
	/// </summary>
	public bool ResetDesktop
	{
		get { return DesktopImage && WallSlideShow; }
	}

	public Rectangle HelpBounds;
	public Rectangle DigitalBounds;
	public Rectangle RectSpecCulture;
	public Rectangle RectCurrCulture;
	/// <summary>
	/// The default analog bounds are 124 x 106. They match AnalogSizeX/Y and give the default
	/// Proportion of 124 / 106 = 1.1698.
	/// </summary>
	public Rectangle Bounds = new Rectangle(500, 280, 124, 106);
	public Size PlayerSize = new Size(70, 18);
	public Point CalenLocation = new Point(500, 380);
	public Point AlarmLocation = new Point(500, 50);
	public Point InfoLocation = new Point(500, 50);
	public Point AlarmInDesign = new Point(500, 50);
	public Font NameFont = new Font("Arial", 10f);
	public Font SelfDrawnFont = new Font("Arial", 9f);
	public Font AlarmBaseFont = new Font("Arial", 9f);
	public Font AlarmInfoFont = new Font("Courier New", 9f);
	public Font AlarmsTextFont = new Font("Tahoma", 9f);
	public Font BtnPlusFont = new Font("Tahoma", 9f);
	public Font DigitsFont = new Font("Impact", 24f);
	public Font InfoFont = new Font("Comic Sans MS", 10f);
	/// <summary>
	/// With large system fonts, the tray text font and the player font are one point smaller.
	/// </summary>
	public Font IconTFont = new Font("Arial", Program.LargeFonts ? 9f : 10f);
	public Font PlayerFont = new Font("Tahoma", Program.LargeFonts ? 7f : 8f);
	public bool ShowClock = true;
	public bool OnStartUp = true;
	public bool ShowDate = true;
	public bool ShowTips = true;
	public bool Localized = true;
	public bool DrawSmalls = true;
	public bool DrawBorder = true;
	public bool DrawHands = true;
	public bool SmoothHand = true;
	public bool SmallCircle = true;
	public bool DotsOnRound = true;
	public bool DrawSecHand = true;
	public bool DrawBigs = true;
	public bool DrawImage = true;
	public bool RoundEdge = true;
	public bool SmoothEdge = true;
	public bool KeepRatio = true;
	public bool OneBack;
	public bool ShowTime;
	public bool UseStamps;
	public bool KeepSquare;
	public bool ThickBorder;
	public bool RotateImage;
	public bool SmoothDots;
	public bool AlignByGrid;
	public bool ClockToLines;
	public bool LeadCalendar;
	public bool AlignByClock;
	public bool AlignCalendar = true;
	public bool ClockToScreen = true;
	public bool LeadAlarms = true;
	public bool DTopMost = true;
	public bool ATopMost;
	public bool TopOnActivate;
	public bool Empty = true;
	public bool RealActivation = true;
	public bool TestBoundsOnActivated = true;
	public bool TestBoundsEveryMinute;
	public bool ShowCalendar;
	public bool CalLeftWeeks;
	public bool BoldNextDays;
	public bool LeadCaptured;
	public bool LeadAllForms;
	public bool CaptureClock;
	public bool CaptureForms = true;
	public bool AlignByForms = true;
	public bool AlignByScreen = true;
	public bool PCloseButton = true;
	public bool CommonAlarm = true;
	public bool SystemAlarm = true;
	public bool ShowAlarms = true;
	public bool SaveOnReset = true;
	public bool SleepClock = true;
	public bool ShowSigns = true;
	public bool AlarmTips = true;
	public bool DrawAlarms = true;
	public bool AlarmOneColor = true;
	public bool CalendarColor = true;
	public bool AlarmHide = true;
	public bool AlarmAnimate = true;
	public bool AlarmHideBack = true;
	public bool ShiftedAlarms = true;
	public bool AlarmOneBounds = true;
	public bool AlarmCentered = true;
	public bool AlarmFromSide;
	public bool AlarmSlide;
	public bool SetAlarmCount;
	public bool BeginInText;
	public bool SameTextFont;
	public bool OwnTextFont;
	public bool AnywayCheck;
	public bool SwapButtons;
	public bool PlaySounds = true;
	public bool UseSoundsDir = true;
	public bool SystemSounds;
	public bool PlayNewHalf = true;
	public bool PlayNewHour = true;
	public bool PlayQuarter = true;
	public bool PlayAlarm = true;
	public bool IconTime = true;
	public bool IconDate = true;
	public bool HourDigits = true;
	public bool IconDigits = true;
	public bool SysTrayIcon = true;
	public bool IconSmoothing = true;
	public bool IconLocalized = true;
	public bool IconMarkLine;
	public bool IconMarkEven;
	public bool IconFillShape;
	public bool IconDrawBorder;
	public bool IconDrawSecond;
	public bool IconDrawCentre;
	public bool IconDrawImage;
	public bool IconSameImage;
	public bool IconRotateImage;
	public bool IconDrawHands;
	public bool IconAlways = true;
	public bool NameInTip;
	public bool NameInIcon;
	public bool NameInAlarm = true;
	public bool DrawName = true;
	public bool NameWeekday;
	public bool SmoothName = true;
	public bool DrawShadow;
	public bool NameOnGlass;
	public bool DigitalClock;
	public bool DigitsBorder;
	public bool FullSizeGrad;
	public bool ShowAmPm;
	public bool TickingColon = true;
	public bool VerticalGrad = true;
	public bool AdjustSize = true;
	public bool SelfDrawnMenu = true;
	public bool SystemMenuFont;
	public bool ColorScheme = true;
	public bool SystemColor = true;
	public bool ActiveColor = true;
	public bool LightColors = true;
	public bool BlackColors = true;
	public bool CommonInfo = true;
	public bool SystemInfo = true;
	public bool CommonDays = true;
	public bool SystemDays = true;
	public bool CommonMenu = true;
	public bool SystemMenu = true;
	public bool TextInBlack = true;
	public bool TextInWhite = true;
	public bool Gradiented = true;
	public bool UseGradient = true;
	public bool BackGradient = true;
	public bool GradientAlarm = true;
	public bool InfoGradient = true;
	public bool ShowPlayer = true;
	public bool Remained = true;
	public bool ShowCount = true;
	public bool ShowPaused = true;
	public bool SmoothFont = true;
	public bool HideBounds = true;
	public bool DrawBounds;
	public bool SortSongNames;
	public bool OnPlayerClick;
	public bool RepeatedList;
	public bool ShuffledList;
	public bool ShuffledNames;
	public bool ShuffleDefault;
	public bool LoadSaveList;
	public bool SortPlayList;
	public bool ShowPlayList = true;
	public bool ReplayShown = true;
	public bool ReplayPrior;
	public bool ReplaySound;
	public bool PlayInPrior;
	public bool UseMediaKeys = true;
	public bool ByVolumeKeys = true;
	public bool GetMusicVolume = true;
	public bool SetMusicVolume = true;
	public bool SetAlarmVolume = true;
	public bool SetClockVolume = true;
	public bool PlayOnLoadList = true;
	public bool CloseCDRoms = true;
	public bool WatchUseKey = true;
	public bool CDRomUseKey;
	public bool PauseUseKey;
	public bool FollowDesktop;
	public bool WallSlideShow;
	/// <summary>
	/// In the alarms menu, a group holding more alarms than this shows BigAlarmCount instead of the
	/// number.
	/// </summary>
	public byte MaxAlarmCount = 9;
	public byte MaximumAlarms = 7;
	public byte MinimumAlarms = 2;
	public byte RoundTime = 5;
	public byte PriorTime = 5;
	public byte TimePlusA = 10;
	public byte TimePlusB = 20;
	public byte TimePlusC = 30;
	public byte TimePlusD = 60;
	public HotKeyMode HotKeyPrefx;
	public Keys PauseHotKey = Keys.B;
	public Keys CDRomHotKey = Keys.Y;
	public Keys WatchHotKey = Keys.OemPipe;
	public Alignment AlarmShowFrom = Local.ShowFrom;
	public Alignment AlarmAnimation = Local.AnimateFrom;
	public Alignment NameAlignment = Local.NameAlignment;
	public Alignment PlayerPlace = Local.PlayerAlignment;
	public BorderType TextBorder = BorderType.Простая;
	public BorderType MessageEdge = BorderType.Простая;
	public BorderType AlarmBoxType = BorderType.Утопленная;
	public IconDraw IconDraw = IconDraw.Квадрат;
	public IconDrawType IconDrawType = IconDrawType.ProportionalPlus;
	public DrawType DrawType = DrawType.Stretched;
	public AlarmDays AltAlarms = Local.AltAlarms;
	public AlarmDays ShiftAlarms = Local.ShiftAlarms;
	public AlarmDays CtrlAltAlarms = Local.CtrlAltAlarms;
	public ClearPast ClearPast = Local.ClearAlarms;
	public FillDigits FillDigits = Local.FillDigits;
	public DigitalMode DigitalMode = Local.DigitalMode;
	public WhatTheName WhatTheName = Local.WhatTheName;
	public GradientMode GradientMode = GradientMode.Диагональ;
	public ButtonStyle AlarmClearType = ButtonStyle.Подъёмная;
	public ButtonStyle AlarmButton = ButtonStyle.Подъёмная;
	public ButtonStyle InfoButton = ButtonStyle.Системная;
	public ButtonStyle AlarmCheck = ButtonStyle.Плоская;
	public ButtonStyle AlarmCheckType = ButtonStyle.Стандартная;
	public FormBorder AlarmBorder = FormBorder.Нет;
	public FormBorder MonthBorder = FormBorder.Нет;
	public FormBorder InfoBorder = FormBorder.Нет;
	public ShowMode PlayerShowMode = ShowMode.Position;
	public Culture WhatCulture = Local.WhatCulture;
	public CultureInfo SpecCulture = new CultureInfo("fr-FR");
	/// <summary>
	/// This is taken when the object is built, so a reset to defaults picks up whatever culture the
	/// thread has at that moment. That may already be one set by SetCurrentCulture.
	/// </summary>
	public CultureInfo CurrCulture = CultureInfo.CurrentCulture;
	public InputLanguage InputLanguage = InputLanguage.CurrentInputLanguage;
	public int ClipTop;
	public int ClipLeft;
	public int ClipRight;
	public int ClipBottom;
	public int ClipSides = -10;
	/// <summary>
	/// MainForm.SetRegion reads this. A value of 1 or more rounds the corners, and 2 gives a full
	/// ellipse. A value below -1 cuts the corners straight. 0 or -1 leaves the window rectangular.
	/// </summary>
	public int RoundSize = 2;
	public int BorderWidth = 1;
	public int ShiftByX;
	public int ShiftByY;
	public int DeltaHour;
	public int ShiftHour;
	public int DeltaCapture = 32;
	public int AnimationTime = 250;
	public int KeepAlarms = 7;
	public int LightTextFrom = 120;
	public int CornerColor = 60;
	public int MenuLightGrad = 60;
	public int MenuBlackGrad = -60;
	public int MenuBlackPlus = 40;
	public int MenuLightPlus;
	public int MenuItemHeight;
	public int EdgesAlpha = 100;
	public int BorderAlpha = 100;
	public int GapForNameX;
	public int GapForNameY = -16;
	public int ShadowX = 1;
	public int ShadowY = 1;
	public int CenterX;
	public int CenterY;
	public int StartCount;
	public int EdgesWidth = 1;
	public int AnalogSizeX = 124;
	public int AnalogSizeY = 106;
	public int DigitalSizeX = 124;
	public int DigitalSizeY = 106;
	public int DeltaGrid = 64;
	public int ShiftDots;
	public int DeltaHands;
	public int AllBack = 10;
	public int HourBack = 10;
	public int MinuteBack = 15;
	public int SecondBack = 20;
	public int TipMaxCount = 12;
	/// <summary>
	/// Zero turns alarm replay off and -1 replays without limit. Any other value is the number of
	/// repeats after the first play, so 5 gives six plays in all.
	/// </summary>
	public int ReplayCount = 5;
	/// <summary>
	/// This is the number of seconds between replays. The timer waits one second less than this,
	/// but never less than one second.
	/// </summary>
	public int ReplayPause = 5;
	public int PlayerShiftY = 12;
	public int PlayerShiftX;
	public int AlarmTimeOver;
	/// <summary>
	/// These volumes are multiplied by 10 before they reach a player, so 10 becomes 100 and
	/// MutedVolume 1 becomes 10.
	/// </summary>
	public int MusicVolume = 10;
	public int AlarmVolume = 5;
	public int ClockVolume = 2;
	public int MutedVolume = 1;
	public int specCultureWidth;
	public int currCultureWidth;
	/// <summary>
	/// Color.Transparent here means no transparency key. Any other colour becomes the form's
	/// TransparencyKey.
	/// </summary>
	public Color Transparent = Color.Transparent;
	public Color BackColor = Color.DarkGray;
	public Color BackAlarm = Color.LightGray;
	public Color BigsColor = Color.WhiteSmoke;
	public Color DotsColor = Color.Aqua;
	public Color HourColor = Color.Yellow;
	public Color MinuteColor = Color.Aquamarine;
	public Color SecondColor = Color.Red;
	public Color BorderColor = Color.SkyBlue;
	public Color AlarmAllBack = Color.Bisque;
	public Color ThisDaysBack = Color.PapayaWhip;
	public Color TomorrowBack = Color.NavajoWhite;
	public Color EveryDayBack = Color.Linen;
	public Color PastDaysBack = Color.Bisque;
	public Color SomeDaysBack = Color.OldLace;
	public Color HoliDaysBack = Color.AntiqueWhite;
	public Color WorkDaysBack = Color.BlanchedAlmond;
	public Color MessagesBack = Color.White;
	public Color MessagesText = Color.Black;
	public Color PriorMinText = Color.Black;
	public Color AlarmInfoText = Color.Black;
	public Color AlarmInfoBack = Color.SeaShell;
	public Color AlarmFore = Color.Black;
	public Color AlarmBack = Color.Bisque;
	public Color AlarmNowText = Color.Black;
	public Color AlarmForText = Color.Black;
	public Color AlarmMinText = Color.Black;
	public Color AlarmAllText = Color.Black;
	public Color OpenSign = Color.Gold;
	public Color SoundSign = Color.Lime;
	public Color AnywaySign = Color.Aqua;
	public Color BorderAlarm = Color.Orange;
	public Color MonthBounds = Color.RoyalBlue;
	public Color CalTitleFore = Color.DarkBlue;
	public Color CalTitleBack = Color.AliceBlue;
	public Color CalTrailFore = Color.LightSteelBlue;
	public Color CalWeeksLine = Color.DodgerBlue;
	public Color CalBackColor = Color.SteelBlue;
	public Color CalForeColor = Color.MintCream;
	public Color IconBack = Color.Silver;
	public Color IconHour = Color.Yellow;
	public Color IconMinute = Color.Aqua;
	public Color IconSecond = Color.Red;
	public Color IconBorder = Color.Teal;
	public Color IconTColor = Color.WhiteSmoke;
	public Color IconHColor = Color.PaleTurquoise;
	public Color IconLineColor = Color.DarkGray;
	public Color NameColorFore = Color.Azure;
	public Color NameColorBack = Color.Black;
	public Color ColonColor = Color.RoyalBlue;
	public Color DigitColor = Color.DodgerBlue;
	public Color GradColor1 = Color.SlateBlue;
	public Color GradColor2 = Color.DeepSkyBlue;
	public Color CommonColor = Color.Bisque;
	public Color ColorCommon = Color.LightBlue;
	public Color ColorBounds = Color.SteelBlue;
	public Color EdgesColor = Color.DarkTurquoise;
	public Color AlarmBounds = Color.Chocolate;
	public Color InfoDlgBack = Color.Bisque;
	public Color InfoDlgText = Color.Black;
	public Color InfoMsgBack = Color.Linen;
	public Color InfoMsgText = Color.Black;
	public Color InfoBounds = Color.Chocolate;
	public Color MenuBaseColor = SystemColors.HotTrack;
	public string ClockName = "";
	public string TimeStamp = LocalBase.TimeFormat;
	public string DateStamp = LocalBase.DateFormat;
	public string TimeFormat = LocalBase.TimeFormat;
	public string AlarmTitle = "Сообщение";
	public string AnywayText = "!";
	public string BeforeNow = "Сейчас:";
	public string BeforeFor = "Для:";
	public string DontShow = "Не показывать вовремя";
	public string ButtonExit = "&Закрыть";
	public string ButtonShow = "&Сообщения";
	public string PriorPrefix = "Предварительное за";
	public string PriorSuffix = "минут";
	public string BigAlarmCount = "_";
	public string ImageFile = "Clock";
	public string IconImage = "Icon";
	public string IconFormat = "HH";
	public string SysAlarm = "Notify";
	public string SysNewHalf = "Recycle";
	public string SysNewHour = "Chimes";
	public string SysQuarter = "Start";
	public string UsrAlarm = "Alarm";
	public string UsrNewHalf = "NewHalf";
	public string UsrNewHour = "NewHour";
	public string UsrQuarter = "Quarter";
	public string UsrSoundsDir = "Sounds";
	public string SysSoundsDir = "C:\\Windows\\Media";
	/// <summary>
	/// In digital mode 2 these strings go straight to DateTime.ToString. The extra space keeps "H "
	/// from being a one-letter string, which .NET would read as a standard format specifier instead
	/// of the hour.
	/// </summary>
	public string MinuteFormat = " mm";
	public string ColonFormat = " :";
	public string HourFormat = "H ";
	public string AMFormat = " AM";
	public string PMFormat = " PM";
	public string iconFolder = "";
	public string imageFolder = "";
	public string LastProperties = "";
	public string LastOpensFolder = "";
	public string LastSoundsFolder = "";
	public string TextEditorFolder = "";
	public string TextEditorName = "Notepad";
	public string TimeOut = "...";
	public string Paused = "пауза";
	/// <summary>
	/// The player fills one argument list for all of these strings, so an index means the same
	/// value in each. FormatCount uses {0}, FormatIndex {1} and FormatLength {2}.
	/// </summary>
	public string FormatIndex = "Т: {1}";
	public string FormatCount = "К: {0}";
	public string FormatPosRem = "{4}";
	public string FormatPosPld = "{3}";
	public string FormatLength = "П: {2}";
	public string FormatSingle = "{4}";
	public string FormatPosLength = "{3} : {2}";
	public string FormatIndexCount = "{1} : {0}";
	public string PlayListName = "Clock Playlist";
	public string PlaylistsFolder = "";
	public string PlayListFolder = "";
	public string Playlist = "";
	public string PlayingFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
	public double Opacity = 1d;
	public double OpacityNA = 0.9;
	public double InfoOpacity = 1d;
	public double AlarmOpacity = 1d;
	public double MonthOpacity = 1d;
	/// <summary>
	/// This is 124 / 106, the width-to-height ratio of the default bounds. It is recomputed
	/// whenever the size changes while KeepRatio is off.
	/// </summary>
	public double Proportion = 1.169811320754717;
	/// <summary>
	/// With SleepFrom at midnight and SleepWake at 6:00, IsSleepTime reports sleep from 0:00 to
	/// 6:00, both ends included.
	/// </summary>
	public TimeSpan SleepWake = TimeSpan.FromHours(6d);
	public TimeSpan SleepFrom = TimeSpan.Zero;
	/// <summary>
	/// Each alarm group index has one bit, and a set bit hides that group's alarms. An int holds
	/// indices 0 to 31.
	/// </summary>
	public int dontShowAlarm;
	public bool ShowValues = true;
	public Color CapsLock = Color.Aqua;
	public bool MenuIsGrad = true;
	public int CapsAlpha = 160;
	public int AlarmAlpha = 200;
	public bool SleepAlarm = true;
	public int PlusStep = 2;
	public bool OutVolume;
	public bool DrawTopLine;
	public bool AnyFormLines;

	public ClockConfig()
	{
		Current = this;
	}

	/// <summary>
	/// XOR flips the bit, so calling this twice restores the old state.
	/// </summary>
	public void NewDontShowAlarm(int index)
	{
		dontShowAlarm ^= 1 << index;
	}

	/// <summary>
	/// Only the given bit is cleared. Other groups keep their state.
	/// </summary>
	public void LetDontShowAlarm(int index)
	{
		dontShowAlarm &= ~(1 << index);
	}

	public bool GetDontShowAlarm(int index)
	{
		return (dontShowAlarm & (1 << index)) != 0;
	}

	/// <summary>
	/// The analog and digital faces keep separate topmost flags, so switching modes brings back
	/// each face's own setting.
	/// </summary>
	public bool TopMost
	{
		get { return DigitalClock ? DTopMost : ATopMost; }
		set
		{
			if (DigitalClock)
				DTopMost = value;
			else
				ATopMost = value;
		}
	}

	/// <summary>
	/// The configured folder is tried first, then the application folder. If neither holds the
	/// named program, Notepad is used. Common.TestProgramExt supplies the extension.
	/// </summary>
	public string TextEditorPath
	{
		get
		{
			string editorName = Common.TestProgramExt(TextEditorName);
			string editorPath = Path.Combine(TextEditorFolder, editorName);
			if (!File.Exists(editorPath))
				editorPath = Path.Combine(Config.ApplicationPath, editorName);
			if (!File.Exists(editorPath))
				return Common.TestProgramExt("Notepad");
			return editorPath;
		}
	}

	public string IconFolder
	{
		get { return GetImageFolder(iconFolder); }
	}

	public string ImageFolder
	{
		get { return GetImageFolder(imageFolder); }
	}

	/// <summary>
	/// An empty folder means the Images folder under the application path. A relative folder is
	/// taken inside Images, and a rooted path is used as given.
	/// </summary>
	public string GetImageFolder(string folder)
	{
		if (Common.IsEmpty(folder))
			return ImagesFolder;
		if (!Path.IsPathRooted(folder))
			folder = Path.Combine(ImagesFolder, folder);
		return folder;
	}

	/// <summary>
	/// On cancel this returns null and leaves PlayingFolder unchanged. On OK the choice is stored
	/// and returned.
	/// </summary>
	public string GetPlayingFolder()
	{
		if (folderDialog == null)
		{
			folderDialog = new FolderBrowserDialog();
			folderDialog.ShowNewFolderButton = false;
		}
		// Assigning inside the call preselects the current folder and shows the same path in the
		// description.
		folderDialog.Description = string.Format("Текущий каталог: {0}", folderDialog.SelectedPath = PlayingFolder);
		if (folderDialog.ShowDialog() != DialogResult.OK)
			return null;
		return PlayingFolder = folderDialog.SelectedPath;
	}

	public string ImagesFolder
	{
		get { return Path.Combine(Config.ApplicationPath, "Images"); }
	}

	public string DefaultPlaylistsFolder
	{
		get { return Common.TestForDirectory(Path.Combine(Config.UserCmnDataPath, "Playlists")); }
	}

	/// <summary>
	/// When the folder is the default one, compared case-insensitively, it is stored as empty. The
	/// setting then keeps following the default location.
	/// </summary>
	public void SetPlaylistsFolder(string filePath)
	{
		Playlist = Path.GetFileName(filePath);
		string folder = Path.GetDirectoryName(filePath);
		PlaylistsFolder = folder.ToLower() != DefaultPlaylistsFolder.ToLower() ? folder : "";
	}

	/// <summary>
	/// If the stored folder is empty or no longer exists, the default playlists folder is used.
	/// </summary>
	public string GetPlaylistsFolder()
	{
		string folder = PlaylistsFolder;
		if (folder == "" || !Common.DirectoryExists(folder))
			return DefaultPlaylistsFolder;
		return folder;
	}

	/// <summary>
	/// A rooted PlayListName is used as is. Otherwise the file lives in the current playlists
	/// folder.
	/// </summary>
	public string GetPlayListPath()
	{
		string fileName = Common.TestPlayListExt(PlayListName);
		if (!Path.IsPathRooted(fileName))
			return Path.Combine(GetPlaylistsFolder(), fileName);
		return fileName;
	}

	/// <summary>
	/// The last folder counts only while it still holds files. Otherwise the common data path is
	/// used.
	/// </summary>
	public string GetCommonOpensFolder()
	{
		string folder = LastOpensFolder;
		if (folder == "" || !Common.FilesExistIn(folder))
			return Config.UserCmnDataPath;
		return folder;
	}

	/// <summary>
	/// The order is: last used folder, then the sounds folder itself if rooted, then that name
	/// under common data, then MediaFolder, then the Windows media folder. The last step is
	/// returned even if it holds no files.
	/// </summary>
	public string GetCommonSoundsFolder()
	{
		string lastFolder = LastSoundsFolder;
		if (lastFolder != "" && Common.FilesExistIn(lastFolder))
			return lastFolder;
		string soundsDir = UseSoundsDir ? UsrSoundsDir : "Sounds";
		if (Path.IsPathRooted(soundsDir) && Common.FilesExistIn(soundsDir))
			return soundsDir;
		string folder = Path.Combine(Config.UserCmnDataPath, soundsDir);
		if (!Common.FilesExistIn(folder))
			folder = MediaFolder;
		if (!Common.FilesExistIn(folder))
			folder = "C:\\Windows\\Media";
		return folder;
	}

	/// <summary>
	/// userFirst picks both the folder name (UsrSoundsDir or "Sounds") and the search order: common
	/// data before the application folder, or the reverse. The second candidate is returned without
	/// checking it.
	/// </summary>
	public string GetUserSoundsFolder(bool userFirst)
	{
		string soundsDir = userFirst ? UsrSoundsDir : "Sounds";
		if (Path.IsPathRooted(soundsDir) && Common.FilesExistIn(soundsDir))
			return soundsDir;
		string appPath = Config.ApplicationPath;
		string dataPath = Config.UserCmnDataPath;
		string folder = Path.Combine(userFirst ? dataPath : appPath, soundsDir);
		if (!Common.FilesExistIn(folder))
			folder = Path.Combine(userFirst ? appPath : dataPath, soundsDir);
		return folder;
	}

	public string SoundsFolder
	{
		get { return GetUserSoundsFolder(UseSoundsDir); }
	}

	/// <summary>
	/// A relative SysSoundsDir is taken inside the Windows media folder. An empty one means that
	/// folder itself.
	/// </summary>
	public string MediaFolder
	{
		get
		{
			string folder = !Common.IsEmpty(SysSoundsDir) ? SysSoundsDir : "C:\\Windows\\Media";
			if (!Path.IsPathRooted(folder))
				return Path.Combine("C:\\Windows\\Media", folder);
			return folder;
		}
	}
}
