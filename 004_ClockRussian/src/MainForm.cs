using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Forms = System.Windows.Forms;
using Drawing = System.Drawing;

class MainForm : LeadingForm
{
    /// <summary>
    /// Set when a command-line argument picks a scheme file; SaveBeforeExit then does not write the
    /// schemes config back, so a one-off scheme does not change the saved folder choices.
    /// </summary>
    static bool localScheme;
    /// <summary>
    /// The one settings object. InitPreferences replaces it and also hands the same instance to
    /// ClockPreferences and PreferencesBase, so the grid and this form always edit the same object.
    /// </summary>
    internal static ClockConfig config;
    static SchemesConfig schemes = new SchemesConfig();
    static Clock clock;
    /// <summary>
    /// False until OnLoad has applied the first bounds; TrueSize, GetPreferences, OnActivated,
    /// OnResize and SaveBeforeExit all do nothing useful before it is set.
    /// </summary>
    static bool isInitiated;
    static ImageDrawer imageDrawer;
    static ClockNotifyIcon notifyIcon;
    /// <summary>
    /// usedPath is the wallpaper source file, wallPath the newest copy of it in user app data, and
    /// prevPath the copy before that, which SaveBeforeExit deletes.
    /// </summary>
    static string usedPath;
    static string prevPath;
    static string wallPath;
    /// <summary>
    /// Shared outline for the round or cut-corner window shape; SetRoundPath or SetCornerPath
    /// resets and refills it, and SetRegion turns it into the form region.
    /// </summary>
    static GraphicsPath path = new GraphicsPath();
    /// <summary>
    /// In digital mode this keeps the full text region, colon included or not, so EverySecond can
    /// XOR the colon into it and hand the form a clone each second.
    /// </summary>
    Region region;
    /// <summary>
    /// pathA is used only to measure text for sizing; path1 holds the hour and minute outlines and
    /// path2 the colon outline, both handed to the clock in SetupClock and refilled in place
    /// afterwards.
    /// </summary>
    static GraphicsPath pathA = new GraphicsPath();
    static GraphicsPath path1 = new GraphicsPath();
    static GraphicsPath path2 = new GraphicsPath();
    /// <summary>
    /// Minute of the moment GetDigitalStrings last built the digits.
    /// </summary>
    static int minute = -1;
    /// <summary>
    /// True while CreateDigitalRegions is rebuilding, so EverySecond does not toggle a region that
    /// is half made.
    /// </summary>
    static bool create;
    /// <summary>
    /// Re-entry guard for AdjustSize, because setting ClientSize raises OnResize, which calls
    /// AdjustSize again.
    /// </summary>
    bool inAdjust;

    /// <summary>
    /// The alarm whose sound is being replayed; null when no replay is in progress. InReplayPlaying
    /// and BreakReplaying depend on it.
    /// </summary>
    AlarmInfo alarm;
    /// <summary>
    /// Replays done so far for the current alarm; PlayAlarm sets it to 0 on the first play and
    /// BreakReplaying(true) sets it to -1.
    /// </summary>
    static int replayedCount;
    /// <summary>
    /// Volumes remembered at mute time, one for the sound player and one for the media player, so
    /// the next mute key restores the right one.
    /// </summary>
    static int soundVolume;
    static int mediaVolume;
    static InfoForm infoForm;
    static AlarmMessageForm forDesign;
    /// <summary>
    /// timerStop stands in for an end-of-play event for the sound player, firing after its
    /// duration; timerNext waits the replay pause before the next replay.
    /// </summary>
    static Forms.Timer timerStop = new Forms.Timer();
    static Forms.Timer timerNext = new Forms.Timer();
    static PlayerControl soundPlayer = new PlayerControl("Sound");
    static PlayerControl mediaPlayer = new PlayerControl("Media");
    /// <summary>
    /// Time of the last PauseResume call; calls less than a second apart are ignored.
    /// </summary>
    static DateTime prevIn;
    /// <summary>
    /// Suggested playlist name taken from the folder of the last dropped media, offered when saving
    /// a playlist.
    /// </summary>
    static string nextPlaylist;
    /// <summary>
    /// Caps Lock state seen on the last idle pass; a change recolours the clock.
    /// </summary>
    static bool capsLock;
    /// <summary>
    /// Set every minute; the alarm check itself runs later from Application_Idle.
    /// </summary>
    static bool lookForAlarm;
    /// <summary>
    /// DateTime.MinValue means nothing is pending; otherwise the time after which system colours
    /// are applied again.
    /// </summary>
    static DateTime waitForSystem;
    static ClockPreferences preferences;
    static PreferencesForm formPreferences;
    /// <summary>
    /// Whether the info and alarm previews were visible when the preferences form was hidden, so
    /// they can be shown again with it.
    /// </summary>
    static bool infoFormVisible;
    static bool alarmFormVisible;
    /// <summary>
    /// Last selected preferences grid item, read by AddToProperties.
    /// </summary>
    static GridItem gridItem;
    public static MonthCalendarForm monthCalendar;

    /// <summary>
    /// Runs once before the first MainForm is built: config must exist before it can be loaded, and
    /// the menu drawing settings need the loaded values, including the ones SetupSelfDrawnMenu
    /// applies only on its first call.
    /// </summary>
    static MainForm()
    {
        InitPreferences();
        LoadPreferences();
        CDRomPlayer.Init();
        SetupSelfDrawnMenu(true);
    }

    [DllImport("user32.dll")] static extern bool SystemParametersInfo(uint action, uint param, StringBuilder inOut, uint flags);
    /// <summary>
    /// Copies the current desktop wallpaper into user app data and returns true only when a new
    /// copy was made, so callers use a true result as "the wallpaper changed". If usedPath is
    /// missing, Windows is asked for the wallpaper path through SPI_GETDESKWALLPAPER; with no file
    /// either way the result is false. A change is detected only by file length. Any exception also
    /// gives false.
    /// </summary>
    static bool SetWallpaper()
    {
        if (!File.Exists(usedPath))
        {
            StringBuilder deskWallpaper = new StringBuilder(260);
            const uint SPI_GETDESKWALLPAPER = 115;
            const uint MAX_PATH = 260;
            if (SystemParametersInfo(SPI_GETDESKWALLPAPER, MAX_PATH, deskWallpaper, 0)) usedPath = deskWallpaper.ToString();
            if (!File.Exists(usedPath)) return false;
        }
        try
        {
            bool exists = File.Exists(wallPath);
            long lengthUse = new FileInfo(usedPath).Length;
            long lengthWall = exists ? new FileInfo(wallPath).Length : 0;
            // Same length as the last copy counts as unchanged, so a new wallpaper of exactly the
            // same size is not picked up.
            if (lengthWall != lengthUse)
            {
                string fileName = exists ? Path.GetFileNameWithoutExtension(wallPath) : "_2";
                string wallName = "Desktop" + (fileName.EndsWith("_2") ? "_1" : "_2");
                string copyPath = Config.InUserAppData(wallName + Path.GetExtension(usedPath));
                File.Copy(usedPath, copyPath, true);
                // Waits for the copy to appear: at most nine sleeps of 90 ms, about 0.8 s, before
                // giving up with false.
                int i = 10;
                while (!File.Exists(copyPath) && --i > 0) Thread.Sleep(90);
                if (!File.Exists(copyPath)) return false;
                // The old copy is kept in prevPath rather than deleted now; SaveBeforeExit removes
                // it.
                prevPath = wallPath;
                wallPath = copyPath;
                return true;
            }
        }
        catch
        {
        }
        return false;
    }
    /// <summary>
    /// Refreshes the wallpaper copy first; the result is still null if no wallpaper file was ever
    /// found.
    /// </summary>
    static string WallpaperPath { get { SetWallpaper(); return wallPath; } }

    /// <summary>
    /// load and scheme record which action SaveLoadFromMenu should repeat after the folder-choice
    /// menu closes.
    /// </summary>
    bool load = true;
    bool scheme = true;
    /// <summary>
    /// With KeepSquare, the side that drives the next square correction; AdjustSize flips it after
    /// each correction.
    /// </summary>
    bool byWidth = true;
    /// <summary>
    /// False when the clock started hidden, so the first ShowClock that makes it visible forces one
    /// resize pass.
    /// </summary>
    bool isAdjusted = true;
    /// <summary>
    /// The order of steps matters. SetupClock must run before SetPreferences, which writes into the
    /// clock and tray icon. The hidden culture, preferences, help and calendar forms are created
    /// first because SetPreferences, SetTopMost and GetPreferences dereference them.
    /// </summary>
    public MainForm()
    {
        Program.MainForm = this;
        paintBack = false;
        CaptureBySize = false;
        Text = "Clock.NET";
        FormBorderStyle = FormBorderStyle.None;
        StartPosition = FormStartPosition.Manual;
        // The day-of-week scheme is picked only when the program was started with no argument, so
        // a scheme named on the command line is not overridden.
        if (Environment.GetCommandLineArgs().Length == 1) SetRotateScheme(false);
        SetupClock();
        SetSpecCulture(false);
        SetCurrCulture(false);
        ShowPreferences(false);
        ShowHelpAbout(false);
        ShowCalendar(false);
        SetPreferences();
        TestStartUp(false);
        ClockConfig cfg = config;
        isAdjusted = cfg.ShowClock;
        if (cfg.ShowCalendar) ShowCalendar(true);
        InputForm.SetValues(Local.GetButtonLabel("OK"), Local.GetButtonLabel("Cancel"), "Открыть …", Common.OpenFilter);
        Forms.Application.ApplicationExit += Application_ApplicationExit;
        SystemEvents.SessionEnding += SystemEvents_SessionEnding;
        timerStop.Tick += Player_StopPlaying;
        timerNext.Tick += Player_NextPlaying;
        PlayerControl mediaPlayer = MainForm.mediaPlayer;
        mediaPlayer.Player.ListShuffled += ListShuffledSorted;
        mediaPlayer.Player.ListIsSorted += ListShuffledSorted;
        mediaPlayer.Messages = true;
        AllowDrop = true;
        // Counts launches; the menus built in SetupClock already used the count from before this
        // increment.
        cfg.StartCount++;
    }
    /// <summary>
    /// Saves and exits when Windows ends the session; the session flag makes a second SessionEnding
    /// event do nothing.
    /// </summary>
    void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs ea)
    {
        if (session) return;
        session = true;
        SaveBeforeExit();
        // The CD drive action runs only on a real shutdown with CloseCDRoms set, and holding Caps
        // Lock skips it.
        if (MainForm.config.CloseCDRoms && ea.Reason == SessionEndReasons.SystemShutdown && !Console.CapsLock) CDRomPlayer.MakeDoors();
        Forms.Application.Exit();
    }
    static bool exiting;
    static bool session;
    /// <summary>
    /// SaveBeforeExit is safe to call again here, since it returns once exiting is set.
    /// </summary>
    void Application_ApplicationExit(object sender, EventArgs ea)
    {
        SaveBeforeExit();
    }
    /// <summary>
    /// Only the first dropped path is tested for an accepted type; other paths are filtered later
    /// in DragDropPath.
    /// </summary>
    protected override void OnDragOver(DragEventArgs dea)
    {
        base.OnDragOver(dea);
        if (dea.Data.GetDataPresent(DataFormats.FileDrop))
        {
            string path = ((string[])dea.Data.GetData(DataFormats.FileDrop))[0];
            if (Directory.Exists(path) || Common.IsPlayList(path) || Common.IsMediaFile(path) || Common.IsImageFile(path) || Common.IsProperties(path))
            {
                // The drop effect comes from two KeyState bits: only the bit held as shift gives
                // Copy, only the one held as control gives Link, and any other mix gives Move.
                // OnDragDrop turns the effect back into the move, copy and link flags.
                bool control = (dea.KeyState & 4) != 0;
                bool shift = (dea.KeyState & 8) != 0;
                if (shift && !control) dea.Effect = DragDropEffects.Copy;
                else if (!shift && control) dea.Effect = DragDropEffects.Link;
                else dea.Effect = DragDropEffects.Move;
            }
        }
    }
    /// <summary>
    /// Handles one dropped path and returns whether settings changed. Folders recurse with multi
    /// set, subfolders before files, and then name the playlist after the folder. songs counts
    /// media files only, never playlists, so LoadPaths knows whether to start playing.
    /// </summary>
    bool DragDropPath(string path, ref int songs, bool multi, bool move, bool copy, bool link)
    {
        bool changed = false;
        if (Directory.Exists(path))
        {
            string[] fldrs = Directory.GetDirectories(path);
            foreach (string fldr in fldrs) changed |= DragDropPath(fldr, ref songs, true, move, copy, link);
            string[] paths = Directory.GetFiles(path);
            foreach (string fpath in paths) changed |= DragDropPath(fpath, ref songs, true, move, copy, link);
            SetPlaylistName(path);
            return changed;
        }
        bool isPlayList = Common.IsPlayList(path);
        // Playlists inside a multi-item drop or a folder are ignored, so only a playlist dropped
        // on its own is used.
        if (isPlayList && multi) return false;
        PlayerControl player;
        // A properties file is applied even in a multi-item drop; images count only when dropped
        // alone.
        if (Common.IsProperties(path)) changed = LoadProperties(path) || changed;
        else if (!multi && Common.IsImageFile(path))
        {
            SetClockBackImage(path, false);
            changed = true;
        }
        else if (Common.IsMediaFile(path) || isPlayList)
        {
            player = mediaPlayer;
            if (!isPlayList)
            {
                songs++;
                if (!link) SetPlaylistName(Path.GetDirectoryName(path));
            }
            // Move replaces the list when a playlist is dropped and appends otherwise; copy always
            // appends; link plays the file at once.
            if (move)
            {
                if (isPlayList) ClearMediaList();
                player.AddToList(path);
            }
            else if (copy) player.AddToList(path);
            else if (link)
            {
                // Linking a single file while music plays pauses the media player and plays the
                // file on the sound player, so the list position is kept.
                if (!isPlayList && player.IsPlaying)
                {
                    if (player.InPlaying) MediaPlayer_Pause();
                    player = soundPlayer;
                }
                PlaySound(player, path, SoundPart.Music);
            }
        }
        else if (!multi) InfoForm.Show(string.Format("Файл: {0}\n- не подходит для \'тяни и бросай\'", Path.GetFileName(path)));
        return changed;
    }
    protected override void OnDragDrop(DragEventArgs dea)
    {
        base.OnDragDrop(dea);
        if (dea.Data.GetDataPresent(DataFormats.FileDrop))
        {
            string[] paths = (string[])dea.Data.GetData(DataFormats.FileDrop);
            LoadPaths(paths, dea.Effect == DragDropEffects.Move, dea.Effect == DragDropEffects.Copy, dea.Effect == DragDropEffects.Link);
        }
    }
    /// <summary>
    /// Applies dropped or folder paths. multi is true for more than one path, which makes
    /// DragDropPath skip images and playlists. Holding Shift and Control at drop time clears the
    /// list first. When media files were added and nothing is playing, the list is sorted or
    /// shuffled (not for link) and played from the first item (not for copy).
    /// </summary>
    void LoadPaths(string[] paths, bool move, bool copy, bool link)
    {
        int songs = 0;
        bool changed = false;
        bool multi = paths.Length > 1;
        if (Common.IsShift && Common.IsControl) ClearMediaList();
        foreach (string path in paths) changed |= DragDropPath(path, ref songs, multi, move, copy, link);
        PlayerControl player = mediaPlayer;
        if (songs > 0 && !player.IsPlaying)
        {
            if (!link)
            {
                if (config.SortSongNames) SortTheList();
                else if (config.ShuffledNames && !player.WithOrder) ShuffleList();
            }
            if (!copy) player.PlayZero();
        }
        // Refreshes the preferences grid only when a properties file or image changed a setting.
        if (changed) ResetPreferences();
        clock.SetToolTip(true);
    }

    static bool activated;
    /// <summary>
    /// Public entry so other windows can forward keys into the same handling.
    /// </summary>
    public bool ProcessKey(Keys keyData) { return ProcessDialogKey(keyData); }
    /// <summary>
    /// Central keyboard handler; returning true consumes the key. Checks run in a fixed order, so
    /// an earlier match wins: playback stop, tooltip, media keys, space and volume, menus and
    /// F-keys, escape and enter, moving and sizing, then Alt, Ctrl+Shift and Ctrl commands.
    /// Anything unmatched goes to the base class.
    /// </summary>
    protected override bool ProcessDialogKey(Keys keyData)
    {
        activated = true;
        ClockConfig cfg = config;
        Keys keyCode = keyData & Keys.KeyCode;
        bool canClose = keyCode == Keys.Escape;
        bool isEnter = keyCode == Keys.Return;
        bool isSpace = keyCode == Keys.Space;
        // Passed through untouched: control characters other than Escape and Enter, the range from
        // F13 to BrowserHome, volume keys unless ByVolumeKeys is set, and media keys unless
        // UseMediaKeys is set.
        if (keyCode < Keys.Space && !canClose && !isEnter || keyCode >= Keys.F13 && keyCode <= Keys.BrowserHome || !cfg.ByVolumeKeys && keyCode >= Keys.VolumeMute && keyCode <= Keys.VolumeUp || !cfg.UseMediaKeys && keyCode >= Keys.MediaNextTrack && keyCode <= Keys.MediaPlayPause) return base.ProcessDialogKey(keyData);
        bool alt = (keyData & Keys.Alt) != 0;
        bool shift = (keyData & Keys.Shift) != 0;
        bool control = (keyData & Keys.Control) != 0;
        bool noModif = (keyData & Keys.Modifiers) == 0;
        bool shiftControl = shift && control;
        bool isY = keyCode == Keys.Y || keyCode == Keys.F12;
        // In full screen any key other than Y or F12 only leaves full screen and is consumed.
        if (!isY && clock.FullScreen)
        {
            CloseFullScreen();
            return true;
        }

        bool isArrow = keyCode >= Keys.Left && keyCode <= Keys.Down;
        bool isEndPrior = keyCode >= Keys.Prior && keyCode <= Keys.Home;
        // Zero-based digit: D1 or NumPad1 gives 0 and D9 gives 8; D0, NumPad0 and other keys give
        // -1.
        int digit = keyCode >= Keys.NumPad1 && keyCode <= Keys.NumPad9 ? keyCode - Keys.NumPad1 : keyCode >= Keys.D1 && keyCode <= Keys.D9 ? keyCode - Keys.D1 : -1;
        PlayerControl player = mediaPlayer;
        PlayerControl player0 = soundPlayer;
        bool inSound = player0.IsPlaying;
        bool inMedia = player.IsPlaying;
        bool hasToPlay = player.HasToPlay;
        PlayerControl current = CurrentPlayer;
        bool has = current != null;

        bool isB = keyCode == Keys.B && control;
        bool isPP = keyCode == Keys.MediaPlayPause;
        // With a sound playing or a list queued, MediaStop or Ctrl+B stops. The close argument is
        // true without Shift when a sound is playing, or when nothing is queued or playing in the
        // media player.
        if (inSound || hasToPlay)
        {
            if (keyCode == Keys.MediaStop || isB)
            {
                StopPlaying(!shift && (inSound || !hasToPlay && !inMedia));
                return true;
            }
        }
        // Shows a tooltip but does not consume the key: with a player and Control it shows the
        // volume divided by ten (with Shift) or the title; with Shift alone the window size;
        // otherwise date and time.
        if (keyCode == Keys.OemQuestion)
        {
            SetClockToolTip(has && control ? (shift ? (current.Volume / 10).ToString() : current.PlayedTitle) : shift ? string.Format("{0} x {1}", Width, Height) : Common.GetDateTime(true, true, true, true));
        }
        int inCase;
        if (hasToPlay && !inSound)
        {
            // Media keys map to PlayInPause cases: Play replays the current item (4),
            // PreviousTrack goes back (1) or, with modifiers, to the first item (0), NextTrack
            // goes forward (2) or, with modifiers, to the last item (3).
            inCase = keyCode == Keys.Play ? 4 : keyCode == Keys.MediaPreviousTrack ? (noModif ? 1 : 0) : keyCode == Keys.MediaNextTrack ? (noModif ? 2 : 3) : -1;
            if (inCase != -1)
            {
                PlayInPause(inCase);
                return true;
            }
        }
        if (has)
        {
            // Space or PlayPause: while playing, no modifier pauses or resumes and any modifier
            // stops. When stopped, Ctrl+Shift plays the first item, Shift the previous, Ctrl the
            // next, and no modifier goes to StopPlaying, which plays the current item when nothing
            // is open.
            if (isSpace || isPP)
            {
                if (current.IsPlaying)
                {
                    if (noModif) PauseResume();
                    else StopPlaying(false);
                }
                else if (shiftControl) PlayInPause(0);
                else if (shift) PlayInPause(1);
                else if (control) PlayInPause(2);
                else StopPlaying(false);
                return true;
            }
            // With Control, period or plus becomes volume up, comma or minus becomes volume down,
            // and Ctrl+Shift+M becomes mute, so the blocks below handle them.
            if (control)
            {
                switch (keyCode)
                {
                    case Keys.OemPeriod:
                    case Keys.Add:
                        keyCode = Keys.VolumeUp;
                        break;
                    case Keys.Oemcomma:
                    case Keys.Subtract:
                        keyCode = Keys.VolumeDown;
                        break;
                    case Keys.M:
                        if (shift) keyCode = Keys.VolumeMute;
                        break;
                }
            }
            // Mute toggles between the muted level and the remembered level. With MutedVolume 5
            // the threshold is 50: a volume of 400 drops to 50 and 400 is remembered; the next
            // press finds 50, not above 50, and restores 400, or MusicVolume times ten if nothing
            // was remembered.
            if (keyCode == Keys.VolumeMute)
            {
                int mutedVolume = cfg.MutedVolume * 10;
                int volume = current.Volume;
                if (volume > mutedVolume)
                {
                    current.Volume = mutedVolume;
                    if (inSound) soundVolume = volume;
                    else mediaVolume = volume;
                }
                else
                {
                    int newVolume = inSound ? soundVolume : mediaVolume;
                    current.Volume = newVolume != 0 ? newVolume : cfg.MusicVolume * 10;
                }
                player.ShowVolume(current.Volume);
                return true;
            }
            if (keyCode == Keys.VolumeUp || keyCode == Keys.VolumeDown)
            {
                NewVolume(keyCode == Keys.VolumeUp ? 1 : -1);
                return true;
            }
        }
        else
            if (isPP || isB)
            {
                // With no player active, PlayPause or Ctrl+B loads the default playlist; with
                // Shift a file dialog is shown instead.
                LoadPlayList(shift);
                return true;
            }
        // Space reaches here only when no player is active; it and the Apps key open the settings
        // menu at the top-left corner.
        if (isSpace || keyCode == Keys.Apps)
        {
            clock.ShiftedMenu.Show(this, new Point(0, 0));
            return true;
        }
        // F1: Ctrl starts the screen saver, no modifier opens help, any other modifier opens
        // preferences.
        if (keyCode == Keys.F1)
        {
            if (control) RunScreenSaver();
            else if (noModif) ShowHelpAbout(true); else ShowPreferences(true);
            return true;
        }
        if (keyCode == Keys.F2)
        {
            ShowPreferences(true);
            return true;
        }
        // Alt+F4 saves and exits; adding Shift restarts the application instead.
        if (keyCode == Keys.F4 && alt)
        {
            Exit(shift);
            return true;
        }
        // Escape first closes child windows, all of them with Shift or Control; only if none was
        // closed does it close the sound player, else close a paused media player, else pause an
        // open one.
        if (canClose)
        {
            if (!Program.CloseChildren(shift || control))
                if (player0.IsOpen) player0.Close();
                else if (player.InPause) player.Close();
                else if (player.IsOpen) MediaPlayer_Pause();
            return true;
        }
        if (isEnter)
        {
            // Plain Enter brings back the last used window. Ctrl opens the calendar, Alt, Shift
            // and Ctrl+Alt open the alarm groups set in config, and Ctrl+Shift switches to or from
            // digital mode.
            if (noModif)
            {
                Form form = Program.LastForm;
                if (Common.IsValid(form))
                {
                    form.Visible = true;
                    form.Activate();
                }
            }
            else
                if (!alt && !shift && control) ShowCalendar(true, true);
                else if (alt && !shift && !control) ShowAlarmForm(cfg.AltAlarms);
                else if (!alt && shift && !control) ShowAlarmForm(cfg.ShiftAlarms);
                else if (alt && !shift && control) ShowAlarmForm(cfg.CtrlAltAlarms);
                else
                    if (!alt && shift && control) SwitchDigital(false);
            return true;
        }
        // Home, End, Page Up and Page Down, or Ctrl+Alt with an arrow, snap the window inside the
        // working area. aw and ah are the largest X and Y that keep it inside.
        if (isEndPrior || alt && control && isArrow)
        {
            Rectangle rectSA = SystemInformation.WorkingArea;
            int aw = rectSA.Width - Width;
            int ah = rectSA.Height - Height;
            int aX, aY;
            // Unmodified keys and arrows move to one edge and keep the other coordinate. With
            // modifiers the four keys pick corners: Home top-left, End bottom-left, Page Up
            // top-right, Page Down bottom-right.
            if (noModif || isArrow)
            {
                aX = Left;
                aY = Top;
                switch (keyCode)
                {
                    default:
                        break;
                    case Keys.Home:
                    case Keys.Left:
                        aX = 0;
                        break;
                    case Keys.End:
                    case Keys.Right:
                        aX = aw;
                        break;
                    case Keys.Prior:
                    case Keys.Up:
                        aY = 0;
                        break;
                    case Keys.Next:
                    case Keys.Down:
                        aY = ah;
                        break;
                }
            }
            else
            {
                aX = 0;
                aY = 0;
                switch (keyCode)
                {
                    case Keys.End:
                        aY = ah;
                        break;
                    case Keys.Prior:
                        aX = aw;
                        break;
                    case Keys.Next:
                        aX = aw;
                        aY = ah;
                        break;
                }
            }
            SetNewLocation(new Point(aX, aY));
            return true;
        }
        // Arrows step by PlusStep, times four for Shift and times four again for Alt: a step of 2
        // becomes 32 with both.
        if (isArrow)
        {
            int aX = 0;
            int aY = 0;
            int step = cfg.PlusStep;
            if (shift) step *= 4;
            if (alt) step *= 4;
            switch (keyCode)
            {
                case Keys.Up:
                    aY = -step;
                    break;
                case Keys.Down:
                    aY = step;
                    break;
                case Keys.Left:
                    aX = -step;
                    break;
                case Keys.Right:
                    aX = step;
                    break;
            }
            Size size = new Size(aX, aY);
            // Plain arrows while media is active, with Caps Lock off, control playback instead:
            // left and right go to the previous or next item when a list is queued, otherwise the
            // step changes the volume, with Up raising it.
            if (noModif && PlayingMedia && !Console.CapsLock)
            {
                bool atX = aX != 0;
                if (hasToPlay && atX)
                    if (aX > 0) PlayInPause(2);
                    else PlayInPause(1);
                else NewVolume(atX ? aX : -aY);
            }
            else
                if (control) SetClientSize(ClientSize + size);
                else SetNewLocation(Location + size);
            return true;
        }
        // Alt plus a digit plays (or, with Shift, marks to stop after) the item at that offset
        // from FirstTipIndex. The key is consumed even when no list exists.
        if (alt && !control && digit >= 0)
        {
            if (hasToPlay)
            {
                int tipIndex = player.FirstTipIndex + digit;
                if (!shift) player.PlayNext(tipIndex); else player.StopNext(tipIndex);
            }
            return true;
        }
        if (alt)
        {
            // Alt+Y or Alt+F12 queues a CD drive action for the next idle pass instead of running
            // it inside the key handler.
            if (!control && !shift && isY)
            {
                doSomeWork = new ThreadStart(CDRomPlayer.MakeDoors);
                return true;
            }
        }
        else
            if (shiftControl)
            {
                if (isY)
                {
                    doSomeWork = new ThreadStart(CDRomPlayer.ShutDoors);
                    return true;
                }
                // Ctrl+Shift with digits 1 to 7 opens day groups 7 to 13, counted from the
                // culture's first day of the week. With Monday first, key 1 gives 0+1=1 and opens
                // group 8; key 7 gives 6+1=7, wraps to 0 and opens group 7.
                if (digit >= 0 && digit < 7)
                {
                    digit += (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
                    if (digit >= 7) digit -= 7;
                    ShowAlarmForm(7 + digit);
                    return true;
                }
                switch (keyCode)
                {
                    case Keys.S:
                        // Ctrl+Shift+S saves the playlist through a dialog when one is queued,
                        // otherwise opens the label culture picker.
                        if (hasToPlay) SaveLoadPlayList(false); else SetSpecCulture(true);
                        return true;
                    case Keys.L:
                        LoadPlayList(true);
                        return true;
                    case Keys.O:
                        OpenTextFile(player.PlayListPath);
                        return true;
                    case Keys.U:
                        ChangeByMenuItem(ref cfg.IconMarkLine, ClockReason.DigitsInIcon);
                        return true;
                    case Keys.E:
                        ChangeByMenuItem(ref cfg.IconMarkEven, ClockReason.DigitsInIcon);
                        return true;
                    case Keys.I:
                        ChangeByMenuItem(ref cfg.HourDigits, ClockReason.DigitsInIcon);
                        return true;
                    case Keys.J:
                        RunScreenSaver();
                        return true;
                    case Keys.C:
                        SetCurrCulture(true);
                        return true;
                    case Keys.W:
                        // Ctrl+Shift+W copies the wallpaper into the user schemes folder and
                        // records it as the clock image; Ctrl+W below uses the copy without saving
                        // it.
                        SetClockBackImage(WallpaperPath, true);
                        return true;
                    case Keys.H:
                        ForDefaultSize();
                        return true;
                    case Keys.Z:
                        if (hasToPlay) PlayInPause(4);
                        return true;
                }
            }
        if (!alt && !shift && control)
        {
            // Ctrl with digits 1 to 7 opens alarm groups 0 to 6.
            if (digit >= 0 && digit < 7)
            {
                ShowAlarmForm(digit);
                return true;
            }
            if (isY)
            {
                doSomeWork = new ThreadStart(CDRomPlayer.OpenDoors);
                return true;
            }
            // Playback commands under Control take effect only when a list is queued; Z, X, C and
            // V go to the first, previous, next and last items.
            if (hasToPlay)
                switch (keyCode)
                {
                    case Keys.Q:
                        PauseResume();
                        return true;
                    case Keys.Z:
                        PlayInPause(0);
                        return true;
                    case Keys.X:
                        PlayInPause(1);
                        return true;
                    case Keys.C:
                        PlayInPause(2);
                        return true;
                    case Keys.V:
                        PlayInPause(3);
                        return true;
                    case Keys.M:
                        player.ShowPlayer = !player.ShowPlayer;
                        return true;
                    case Keys.U:
                        ShuffleList();
                        return true;
                    case Keys.O:
                        SortTheList();
                        return true;
                    case Keys.N:
                        ClearMediaList();
                        return true;
                    case Keys.S:
                        SavePlayList(true);
                        return true;
                }
            // Ctrl commands that do not need a list; Ctrl+F changes full screen only when
            // CanFullScreen allows it.
            switch (keyCode)
            {
                case Keys.H:
                    SetDefaultSize();
                    return true;
                case Keys.L:
                    LoadPlayList(false);
                    return true;
                case Keys.P:
                    ShowPreferences(true);
                    return true;
                case Keys.A:
                    SetTopMost(TopMost, true);
                    return true;
                case Keys.F:
                    if (CanFullScreen) SwitchFullScreen();
                    return true;
                case Keys.W:
                    SetClockBackImage(WallpaperPath, false);
                    return true;
                case Keys.T:
                case Keys.I:
                    ChangeByMenuItem(ref cfg.IconAlways, ClockReason.SysTrayIcon);
                    return true;
                case Keys.D:
                    SwitchDigital(false);
                    return true;
            }
        }
        return base.ProcessDialogKey(keyData);
    }

    /// <summary>
    /// Starts a fresh default config and hands it to the preferences classes; used at startup and
    /// by DefaultPreferences.
    /// </summary>
    static void InitPreferences()
    {
        ClockConfig cfg = new ClockConfig();
        config = cfg;
        ClockPreferences.clockConfig = cfg;
        PreferencesBase.config = cfg;
    }

    /// <summary>
    /// Loads settings at startup. The default preferences window is 370 by 572 and is centred only
    /// when the working area is wider than 800. A Default scheme is written from fresh defaults if
    /// none exists, then the schemes config is loaded, then an optional command-line scheme is
    /// chosen, and last the chosen preferences file is loaded.
    /// </summary>
    static void LoadPreferences()
    {
        Rectangle rect = new Rectangle(0, 0, 370, 572);
        if (SystemInformation.WorkingArea.Width > 800) rect.Location = Common.CenterToScreen(rect);
        config.PreferencesBounds = rect;
        string path = GetSchemePath("Default", false);
        if (!File.Exists(path)) SaveConfig(path);
        Directory.SetCurrentDirectory(Config.ApplicationPath);
        LoadScheme(Config.SetSchemesPath);
        string[] args = Environment.GetCommandLineArgs();
        // One argument selects a scheme. "u:" uses the user schemes folder and "c:" the other one;
        // "s:" or a name whose second character is not a colon is looked up in the current folder
        // and then in the other. Any other argument with a colon in second place is ignored. When
        // the file exists, it becomes the preferences path and the load and save scheme names.
        if (args.Length == 2)
        {
            string filePath = args[1];
            string prefix = (filePath.Length < 2 ? filePath : Common.Substring(filePath, 2)).ToLower();
            bool clock = prefix == "u:";
            bool cdrom = prefix == "c:";
            bool some = prefix == "s:";
            bool open = !some && !clock && !cdrom && (filePath.Length < 2 || filePath[1] != ':');
            if (some || clock || cdrom || open)
            {
                string name = open ? filePath : filePath.Substring(2);
                string fullPref = Common.TestSchemeExt(name);
                fullPref = fullPref.Trim();
                SchemesConfig cfg = schemes;
                if (some || open) clock = cfg.UserSchemes; else cfg.UserSchemes = clock;
                string fullName = Path.Combine(cfg.SchemesFolder, fullPref);
                bool exists = File.Exists(fullName);
                if (some || open)
                {
                    if (!exists)
                    {
                        cfg.UserSchemes = !clock;
                        fullName = Path.Combine(cfg.SchemesFolder, fullPref);
                        exists = File.Exists(fullName);
                        // Not found in either folder: the folder choice goes back to what it was.
                        if (!exists) cfg.UserSchemes = clock;
                    }
                }
                if (exists)
                {
                    localScheme = true;
                    Config.PreferencesPath = fullName;
                    cfg.LoadScheme = cfg.SaveScheme = name;
                }
            }
        }
        LoadConfig(Config.PreferencesPath);
    }

    /// <summary>
    /// Keeps a startup-folder shortcut in line with OnStartUp. A startup shortcut is first copied
    /// into the program folder as a template. With a nonzero ShiftHour the shortcut gets its own
    /// name, so several clocks can start together. delete forces OnStartUp off. The old "Clock.lnk"
    /// in Startup is always removed at the end.
    /// </summary>
    public static void TestStartUp(bool delete)
    {
        string startUp = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
        string thisLink = Path.Combine(Config.ApplicationPath, "Clock.lnk");
        string fileLink = Path.Combine(startUp, "Clock Russian.lnk");
        string metaLink = Path.Combine(startUp, "Clock.lnk");
        bool metaExist = File.Exists(metaLink);
        bool fileExist = File.Exists(fileLink);
        bool thisExist = File.Exists(thisLink);
        if (metaExist && !thisExist)
        {
            File.Copy(metaLink, thisLink, true);
            thisExist = true;
        }
        if (fileExist && !thisExist)
        {
            thisExist = true;
            File.Copy(fileLink, thisLink, true);
        }
        ClockConfig cfg = config;
        int hour = Math.Abs(cfg.ShiftHour);
        if (hour != 0)
        {
            // Example names: ShiftHour -3 with no ClockName gives "Clock Russian - 3 hours.lnk";
            // ShiftHour 1 gives "Clock Russian + 1 hour.lnk"; ClockName "Work" gives "Clock
            // Russian - Work.lnk".
            string name = "Clock Russian" + ' ';
            if (Common.IsEmpty(cfg.ClockName))
            {
                name += cfg.ShiftHour > 0 ? "+ " : "- ";
                name += hour.ToString() + " hour";
                if (hour > 1) name += 's';
            }
            else name += "- " + cfg.ClockName;
            name += ".lnk";
            fileLink = Path.Combine(startUp, name);
            thisLink = Path.Combine(Config.ApplicationPath, name);
            fileExist = File.Exists(fileLink);
            thisExist = File.Exists(thisLink);
            // The program-folder copy is refreshed when the startup shortcut is newer, so edits
            // made to the startup shortcut are kept.
            if (fileExist && (!thisExist || File.GetLastWriteTime(fileLink) > File.GetLastWriteTime(thisLink)))
            {
                thisExist = true;
                File.Copy(fileLink, thisLink, true);
            }
            // With no specific template, the generic program-folder shortcut is used under the
            // specific startup name.
            if (!thisExist) thisExist = File.Exists(thisLink = Path.Combine(Config.ApplicationPath, "Clock Russian.lnk"));
        }
        if (delete) cfg.OnStartUp = false;
        if (cfg.OnStartUp && thisExist && !fileExist) File.Copy(thisLink, fileLink, true);
        else if (!cfg.OnStartUp && fileExist) File.Delete(fileLink);
        if (metaExist) File.Delete(metaLink);
    }

    /// <summary>
    /// Makes sure the schemes folder exists and can make it current so a file dialog opens there.
    /// </summary>
    static string GetSchemePath(string name, bool setFolder)
    {
        string folder = schemes.SchemesFolder;
        Common.TestForDirectory(folder);
        if (setFolder) Directory.SetCurrentDirectory(folder);
        return Path.Combine(folder, Common.TestSchemeExt(name));
    }

    /// <summary>
    /// Resets everything to defaults: child windows close first, then the new config is handed to
    /// an open preferences form so the grid edits the new object.
    /// </summary>
    void DefaultPreferences()
    {
        Program.CloseChildren(true);
        InitPreferences();
        if (Common.IsValid(formPreferences)) formPreferences.config = config;
        SetPreferences();
        ResetPreferences();
    }

    /// <summary>
    /// Picks today's rotating scheme (see GetRotateName) when RotateSchemes is on and that file
    /// exists, otherwise the default preferences path. Returns whether the path changed; only then,
    /// and only when setIt, is the file loaded and applied. EveryDay uses the result to skip image
    /// rotation.
    /// </summary>
    bool SetRotateScheme(bool setIt)
    {
        SchemesConfig cfg = schemes;
        string oldPref = Config.PreferencesPath;
        string name = Common.TestSchemeExt(cfg.RotateName);
        string file = Path.Combine(cfg.SchemesFolder, GetRotateName(name));
        Config.PreferencesPath = cfg.RotateSchemes && File.Exists(file) ? file : Config.DefaultPrefPath;
        bool changed = oldPref != Config.PreferencesPath;
        if (changed) if (setIt) if (LoadConfig(Config.PreferencesPath)) SetPreferences();
        return changed;
    }

    /// <summary>
    /// Digital mode keeps its own bounds and falls back to the analog ones while those are empty.
    /// </summary>
    Rectangle GetBounds(bool setBounds)
    {
        ClockConfig cfg = config;
        Rectangle bounds = cfg.DigitalClock && !Common.IsEmpty(cfg.DigitalBounds) ? cfg.DigitalBounds : cfg.Bounds;
        if (setBounds) if (this.Bounds != bounds) this.Bounds = bounds;
        return bounds;
    }
    /// <summary>
    /// Writes the current window bounds back to config, but only in TrueSize state, so full-screen
    /// or minimized bounds are never saved. Analog bounds are checked by Common.TestBounds and the
    /// player is placed again.
    /// </summary>
    void SetBounds(bool setBounds)
    {
        if (TrueSize)
        {
            Rectangle bounds = this.Bounds;
            ClockConfig cfg = config;
            if (cfg.DigitalClock) cfg.DigitalBounds = bounds;
            else
            {
                Common.TestBounds(ref bounds);
                cfg.Bounds = bounds;
                PlacePlayer(); 
                if (setBounds) if (this.Bounds != bounds) this.Bounds = bounds;
            }
        }
    }
    /// <summary>
    /// Bounds mean a saveable size only after load, in the normal window state, and outside full
    /// screen.
    /// </summary>
    bool TrueSize { get { return isInitiated && WindowState == FormWindowState.Normal && !clock.FullScreen; } }

    /// <summary>
    /// Cut-corner shape for RoundSize below -1. cr = -RoundSize; below 6 it is a divisor giving a
    /// percentage, so -4 means 100/4 = 25 percent of each side, while -20 means 20 percent; the cap
    /// is 100. The eight points make an octagon.
    /// </summary>
    void SetCornerPath()
    {
        int cr = -config.RoundSize;
        Rectangle r = this.ClientRectangle;
        if (cr < 6) cr = 100 / cr;
        if (cr > 100) cr = 100;
        int lx = r.Width * cr / 100;
        int ly = r.Height * cr / 100;
        int top = r.Top;
        int left = r.Left;
        int right = r.Right;
        int bottom = r.Bottom;
        int lt = left + lx;
        int rt = right - lx;
        int tt = top + ly;
        int bt = bottom - ly;
        Point[] points = {
         new Point(lt, top), new Point(rt, top),
         new Point(right, tt), new Point(right, bt),
         new Point(rt, bottom), new Point(lt, bottom),
         new Point(left, bt), new Point(left, tt)
         };
        path.Reset();
        path.AddPolygon(points);
    }

    /// <summary>
    /// Rounded shape for RoundSize of 1 or more. RoundSize 2, or exactly half the width or height,
    /// gives an ellipse. Below 6 it divides the longer side, so 300 by 200 with 4 gives a radius of
    /// 75. The path alternates straight edges with quarter arcs of diameter twice the radius; the
    /// -1 and ±2 offsets line the arcs up with the lines.
    /// </summary>
    void SetRoundPath()
    {
        int ws = config.RoundSize;
        Rectangle r = this.ClientRectangle;
        GraphicsPath path = MainForm.path;
        int H = r.Height, W = r.Width;
        path.Reset();
        if (ws == 2 || ws == W / 2 || ws == H / 2)
        {
            r.Width = W - 1; r.Height = H - 1;
            path.AddEllipse(r);
            return;
        }
        if (ws < 6) ws = Math.Max(W, H) / ws;
        int top = r.Top;
        int left = r.Left;
        int right = r.Right;
        int bottom = r.Bottom;
        int lt = left + ws - 2;
        int rt = right - ws + 2;
        int tt = top + ws - 2;
        int bt = bottom - ws + 2;
        int ad = ws * 2;
        int ad1 = right - ad;
        int ad2 = bottom - ad;
        path.AddLine(lt, top, rt, top);
        path.AddArc(ad1, top - 1, ad, ad, 270, 90);
        path.AddLine(right, tt, right, bt);
        path.AddArc(ad1, ad2, ad, ad, 0, 90);
        path.AddLine(rt, bottom, lt, bottom);
        path.AddArc(left - 1, ad2, ad, ad, 90, 90);
        path.AddLine(left, bt, left, tt);
        path.AddArc(left - 1, top - 1, ad, ad, 180, 90);
        path.CloseFigure();
    }

    /// <summary>
    /// Applies or removes the shaped window region. A shape is used only when asked, in TrueSize
    /// state, with RoundEdge set and RoundSize at 1 or more or below -1, so 0 and -1 mean a
    /// rectangle. The clock gets the same outline, and the previous Region is disposed only after
    /// it has been replaced.
    /// </summary>
    void SetRegion(bool setIt)
    {
        ClockConfig cfg = config;
        setIt = setIt && TrueSize && cfg.RoundEdge;
        Region old = this.Region;
        bool hadRegion = old != null;
        bool roundEdge = cfg.RoundSize >= 1;
        bool cornerEdge = cfg.RoundSize < -1;
        if (setIt && (roundEdge || cornerEdge))
        {
            if (roundEdge) SetRoundPath(); else SetCornerPath();
            this.Region = new Region(path);
            clock.GraphicsPath = path;
        }
        else
        {
            if (hadRegion) this.Region = null;
            clock.GraphicsPath = null;
        }
        if (hadRegion && !ReferenceEquals(old, this.Region)) old.Dispose();
    }
    /// <summary>
    /// Switches the window behaviour between modes: digital turns off grid and screen alignment,
    /// capture and leading, hides the player and shapes the window from the digits; analog restores
    /// those options from config and applies the edge shape.
    /// </summary>
    void SetClockRegion()
    {
        ClockConfig cfg = config;
        mediaPlayer.ShowPlayer = !cfg.DigitalClock;
        if (cfg.DigitalClock)
        {
            CaptureIt = false;
            AlignToGrid = false;
            AlignToScreen = false;
            AlwaysLeadingForm.LeadThem = false;
            CreateDigitalRegions(true);
        }
        else
        {
            SetRegion(true);
            CaptureIt = cfg.CaptureClock;
            AlignToGrid = cfg.ClockToLines;
            AlignToScreen = cfg.ClockToScreen;
            AlwaysLeadingForm.LeadThem = cfg.LeadCaptured;
        }
        clock.DigitalClock = cfg.DigitalClock;
        clock.SetToolTip();
    }

    /// <summary>
    /// Splits the client area shifted by CenterX to the right and CenterY up. For 200 by 100 with
    /// offsets 10 and 5, the colon box is (10,-5,200,100), the hour box (10,-5,100,100) and the
    /// minute box (110,-5,100,100).
    /// </summary>
    void GetDigitalRectangles(out Rectangle rectangleH, out Rectangle rectangleM, out Rectangle rectangleC)
    {
        rectangleC = this.ClientRectangle;
        int w2 = rectangleC.Width / 2;
        rectangleC.Offset(config.CenterX, -config.CenterY);
        rectangleH = rectangleC;
        rectangleM = rectangleC;
        rectangleH.Width = w2;
        rectangleM.Width = w2;
        rectangleM.Offset(w2, 0);
    }

    /// <summary>
    /// Builds the hour, minute and colon strings for the digital clock. Mode 0 splits the culture's
    /// short time pattern at the first time separator; mode 2 uses the custom formats with an
    /// optional 12-hour clock; any other mode keeps the default "H " and " mm". The padding spaces
    /// are literal text, which also keeps a one-letter pattern from being read as a standard format
    /// specifier.
    /// </summary>
    static void GetDigitalStrings(out string stringH, out string stringM, out string stringC)
    {
        DateTime now = Common.Now;
        minute = now.Minute;
        string am = " AM";
        string pm = " PM";
        stringH = "H ";
        stringM = " mm";
        stringC = " :";
        ClockConfig cfg = config;
        int mode = (byte)cfg.DigitalMode;
        int hour = now.Hour;
        if (mode == 0)
        {
            DateTimeFormatInfo dtFI = DateTimeFormatInfo.CurrentInfo;
            string time = dtFI.TimeSeparator;
            string full = dtFI.ShortTimePattern;
            int i = full.IndexOf(time);
            stringC = " " + time;
            stringH = Common.Substring(full, i) + ' ';
            // For "HH:mm" the minute pattern becomes " mm" and the colon " :".
            stringM = ' ' + full.Substring(i + 1);
        }
        if (mode == 2)
        {
            stringC = cfg.ColonFormat;
            stringH = cfg.HourFormat;
            stringM = cfg.MinuteFormat;
            am = cfg.AMFormat;
            pm = cfg.PMFormat;
            // 12-hour display: hour 0 shows as 12 and 15:07 shows as 3 and 07. AM or PM is still
            // chosen from the original hour, 0 to 11 being AM.
            if (cfg.ShowAmPm)
            {
                if (hour == 0) now = now.AddHours(12);
                if (hour > 12) now = now.AddHours(-12);
            }
        }
        stringH = now.ToString(stringH);
        stringM = now.ToString(stringM);
        if (mode == 2 && cfg.ShowAmPm) stringM += hour >= 0 && hour <= 11 ? am : pm;
    }

    /// <summary>
    /// Shapes the digital window from text outlines. Optionally the window grows first to fit the
    /// text. The hour is right-aligned in the left half and the minutes left-aligned in the right
    /// half, so they meet in the middle. second is false on minute ticks, which keeps the old colon
    /// path. Errors while building are ignored and the old region stays.
    /// </summary>
    void CreateDigitalRegions(bool second)
    {
        ClockConfig cfg = config;
        if (!cfg.DigitalClock) return;
        Clock clock = MainForm.clock;
        create = true;
        Font font = cfg.DigitsFont; clock.DigitsFont = font;
        string stringH, stringM, stringC;
        GetDigitalStrings(out stringH, out stringM, out stringC);
        StringFormat format = new StringFormat();
        try
        {
            int size = (int)font.SizeInPoints;
            int style = (int)font.Style;
            FontFamily family = font.FontFamily;
            if (cfg.AdjustSize)
            {
                // Measures the minute text plus " M" and asks for at least twice its width and
                // height plus the centre offsets; the window only grows, never shrinks.
                string toSize = stringM + " M";
                pathA.Reset();
                pathA.AddString(toSize, family, style, size, Point.Empty, format);
                Rectangle sizeRect = Rectangle.Ceiling(pathA.GetBounds());
                Rectangle bounds = GetBounds(false);
                int ww = bounds.Width, hh = bounds.Height;
                int adjW = Math.Max(ww, sizeRect.Width * 2 + Math.Abs(cfg.CenterX));
                int adjH = Math.Max(hh, sizeRect.Height * 2 + Math.Abs(cfg.CenterY));
                if (ww < adjW || hh < adjH)
                {
                    ClientSize = new Size(adjW, adjH);
                    ResetPreferences();
                    SetBounds(false);
                }
            }
            path1.Reset();
            format.LineAlignment = StringAlignment.Center;
            Rectangle rectangleH, rectangleM, rectangleC;
            GetDigitalRectangles(out rectangleH, out rectangleM, out rectangleC);
            format.Alignment = StringAlignment.Far;
            path1.AddString(stringH, family, style, size, rectangleH, format);
            format.Alignment = StringAlignment.Near;
            path1.AddString(stringM, family, style, size, rectangleM, format);
            if (second)
            {
                path2.Reset();
                format.Alignment = StringAlignment.Center;
                path2.AddString(stringC, family, style, size, rectangleC, format);
            }
            clock.SetDigitalStrings(stringH, stringM, stringC);
            clock.SetDigitalRectangles(rectangleH, rectangleM, rectangleC);
            // The region is hours and minutes XOR the colon. Because the colon does not overlap
            // the digits, each later XOR adds or removes it, which is how EverySecond blinks it.
            // The form gets a clone so the kept master can be changed without affecting the live
            // region.
            Region oldRegion = region;
            Region newRegion = new Region(path1);
            newRegion.Xor(path2);
            region = newRegion;
            this.Region = newRegion.Clone();
            if (oldRegion != null) oldRegion.Dispose();
        }
        catch
        {
        }
        create = false;
        format.Dispose();
    }

    /// <summary>
    /// Adds the weekday digit (Monday 1 to Sunday 7) before the extension, replacing one trailing
    /// digit if present. On a Tuesday "Clock.cfg" and "Clock3.cfg" both become "Clock2.cfg".
    /// </summary>
    static string GetRotateName(string fileName)
    {
        char day = ((int)Common.Today.DayOfWeek).ToString()[0];
        if (day == '0') day = '7';
        string sExt = Common.GetTrueExtension(fileName);
        int index = (Common.IsEmpty(sExt) ? fileName.Length : fileName.LastIndexOf('.')) - 1;
        if (!char.IsDigit(fileName[index])) index++;
        return Common.Substring(fileName, index) + day + (Common.IsEmpty(sExt) ? "" : "." + sExt);
    }

    /// <summary>
    /// Finds an image file: the day-rotated name first when rotate is set, then the plain name,
    /// first in the given folder and then in the standard images folder. The recursive call cannot
    /// loop, since its folder is the standard one.
    /// </summary>
    static string GetImageFile(string imageName, string imageFolder, bool rotate)
    {
        string imageFile;
        string standard = config.ImagesFolder;
        if (Common.IsEmpty(imageFolder)) imageFolder = standard;
        if (rotate)
        {
            imageFile = Common.GetImageFileName(GetRotateName(imageName), imageFolder);
            if (!Common.IsEmpty(imageFile)) return imageFile;
        }
        imageFile = Common.GetImageFileName(imageName, imageFolder);
        if (Common.IsEmpty(imageFile) && imageFolder != standard) imageFile = GetImageFile(imageName, standard, rotate);
        return imageFile;
    }
    /// <summary>
    /// Sets the clock background from the wallpaper copy in desktop-image mode, or else from the
    /// configured image. The current directory is restored whatever happens, and failures are
    /// ignored.
    /// </summary>
    void SetClockBackImage()
    {
        ClockConfig cfg = config;
        string prevDir = Directory.GetCurrentDirectory();
        try
        {
            string imageFile = cfg.DesktopImage ? WallpaperPath : null;
            if (Common.IsEmpty(imageFile)) imageFile = GetImageFile(cfg.ImageFile, cfg.ImageFolder, cfg.RotateImage);
            SetClockBackImage(imageFile, false);
        }
        catch
        {
        }
        Directory.SetCurrentDirectory(prevDir);
    }
    /// <summary>
    /// Applies an image path to the clock. With save it is first copied to "SavedImage" in the user
    /// schemes folder and that copy is used. The path is recorded in preferences except for the
    /// wallpaper copy in desktop-image mode, since that copy changes with the wallpaper. The icon
    /// follows when IconSameImage is set.
    /// </summary>
    void SetClockBackImage(string imageFile, bool save)
    {
        if (!Common.IsEmpty(imageFile))
        {
            if (save)
            {
                string savedPath = Path.Combine(Config.UserSchemesPath, "SavedImage" + Path.GetExtension(imageFile));
                File.Copy(imageFile, savedPath, true);
                imageFile = savedPath;
            }
            imageDrawer.SetImagePath(imageFile);
            if (save || !config.DesktopImage && imageFile != wallPath)
            {
                preferences.SetClockImageFile(imageFile, ClockReason.Nothing);
                ResetPreferences();
            }
            SetFitRectangle();
            if (config.IconSameImage) SetIconBackImage();
        }
    }

    /// <summary>
    /// Picks the tray icon image: the icon's own image, or the clock's one when IconSameImage is
    /// set, falling back to the other if nothing is found. Nothing changes when neither exists, and
    /// the current directory is restored afterwards.
    /// </summary>
    static void SetIconBackImage()
    {
        ClockConfig cfg = config;
        string prevDir = Directory.GetCurrentDirectory();
        try
        {
            bool ownImage = !cfg.IconSameImage;
            string imageFile = !ownImage ? GetImageFile(cfg.ImageFile, cfg.ImageFolder, cfg.RotateImage) : GetImageFile(cfg.IconImage, cfg.IconFolder, cfg.IconRotateImage);
            if (Common.IsEmpty(imageFile)) imageFile = ownImage ? GetImageFile(cfg.ImageFile, cfg.ImageFolder, cfg.RotateImage) : GetImageFile(cfg.IconImage, cfg.IconFolder, cfg.IconRotateImage);
            if (!Common.IsEmpty(imageFile))
            {
                preferences.SetIconImageFile(imageFile, ClockReason.Nothing);
                notifyIcon.ImageDrawer.SetImagePath(imageFile);
                notifyIcon.ResetGraphImage();
                ResetPreferences();
            }
        }
        catch
        {
        }
        Directory.SetCurrentDirectory(prevDir);
    }
    
    static void SetDigitsInIcon()
    {
        ClockConfig cfg = config;
        ClockNotifyIcon icon = notifyIcon;
        icon.MarkByLine = cfg.IconMarkLine;
        icon.MarkInEven = cfg.IconMarkEven;
        icon.DrawDigits = cfg.IconDigits;
        icon.HourDigits = cfg.HourDigits;
        icon.HourFormat = cfg.IconFormat;
        icon.ResetNotifyIcon();
    }

    /// <summary>
    /// Maps the icon draw option to a fill type; Clock copies the clock's own draw type and any
    /// other value gives ProportionalPlus.
    /// </summary>
    static void SetIconDrawType()
    {
        DrawType type = DrawType.ProportionalPlus;
        switch (config.IconDrawType)
        {
            case IconDrawType.Clock: type = config.DrawType; break;
            case IconDrawType.Centre: type = DrawType.Centre; break;
            case IconDrawType.Stretched: type = DrawType.Stretched; break;
            case IconDrawType.Proportional: type = DrawType.Proportional; break;
        }
        notifyIcon.FillType = type;
    }

    static void SetCalendarColors()
    {
        ClockConfig cfg = config;
        MonthCalendarForm calendar = monthCalendar;
        if (Common.IsValid(calendar))
        {
            calendar.TitleBack = cfg.CalTitleBack;
            calendar.TitleFore = cfg.CalTitleFore;
            calendar.TrailFore = cfg.CalTrailFore;
            calendar.Background = cfg.CalBackColor;
            calendar.Foreground = cfg.CalForeColor;
            calendar.WeekNumber = cfg.CalLeftWeeks;
            calendar.BoldedDays = cfg.BoldNextDays;
            calendar.ShowButton = cfg.PCloseButton;
        }
    }

    /// <summary>
    /// Fills the click help with the day names of the three modifier alarm groups, each indexed by
    /// its enum value.
    /// </summary>
    static void SetClockTips()
    {
        ClockConfig cfg = config;
        clock.CommonTips = string.Format(Local.ClickTips, Local.strDays[(byte)cfg.AltAlarms], Local.strDays[(byte)cfg.ShiftAlarms], Local.strDays[(byte)cfg.CtrlAltAlarms]);
    }

    static void SetColoring()
    {
        ClockConfig cfg = config;
        Colors.LightFrom = cfg.LightTextFrom;
        ExtendedForm.ColorScheme = cfg.ColorScheme;
        ExtendedForm.CommonColor = cfg.CommonColor;
        ExtendedForm.CornerColor = cfg.CornerColor;
        ExtendedForm.SystemColor = cfg.SystemColor;
        ExtendedForm.ActiveColor = cfg.ActiveColor;
        ExtendedForm.LightColors = cfg.LightColors;
        ExtendedForm.BlackColors = cfg.BlackColors;
        ExtendedForm.TextInBlack = cfg.TextInBlack;
        ExtendedForm.TextInWhite = cfg.TextInWhite;
        ExtendedForm.UseGradient = cfg.UseGradient;
        ExtendedForm.BackGradient = cfg.BackGradient;
        ExtendedForm.GradientMode = Common.ToLinearGradientMode(cfg.GradientMode);
        ExtendedForm.SetSystemColors();
    }

    /// <summary>
    /// Copies every setting from config to the clock, image drawer, alarm classes, calendar,
    /// message forms, info forms and tray icon. The clock's IsInitiated flag is off during the bulk
    /// assignment and the icon's LockRedraw is on for its part. The design previews are rebuilt so
    /// they pick up the new static styles. Hotkeys and player settings are applied, then bounds and
    /// visibility last.
    /// </summary>
    void SetPreferences()
    {
        SetColoring();
        SetupSelfDrawnMenu(false);
        Clock clock = MainForm.clock;
        ClockConfig cfg = config;
        MonthCalendarForm calendar = monthCalendar;
        clock.IsInitiated = false;
        Common.ShiftHour = cfg.ShiftHour;
        Common.ClockName = cfg.ClockName;
        clock.NameFont = cfg.NameFont;
        clock.DigitsFont = cfg.DigitsFont;
        clock.ShowTips = cfg.ShowTips;
        clock.ShowTime = cfg.ShowTime;
        clock.ShowDate = cfg.ShowDate;
        clock.Localized = cfg.Localized;
        clock.DrawHands = cfg.DrawHands;
        clock.DrawBorder = cfg.DrawBorder;
        clock.DrawSecHand = cfg.DrawSecHand;
        clock.BackColor = cfg.BackColor;
        clock.BigsColor = cfg.BigsColor;
        clock.DotsColor = cfg.DotsColor;
        clock.HourColor = cfg.HourColor;
        clock.MinuteColor = cfg.MinuteColor;
        clock.SecondColor = cfg.SecondColor;
        clock.BorderColor = cfg.BorderColor;
        clock.BorderAlpha = cfg.BorderAlpha;
        clock.DigitsBorder = cfg.DigitsBorder;
        clock.FillDigits = cfg.FillDigits;
        clock.DigitColor = cfg.DigitColor;
        clock.ColonColor = cfg.ColonColor;
        clock.GradColor1 = cfg.GradColor1;
        clock.GradColor2 = cfg.GradColor2;
        clock.EdgesColor = cfg.EdgesColor;
        clock.EdgesAlpha = cfg.EdgesAlpha;
        clock.FullSizeGrad = cfg.FullSizeGrad;
        clock.VerticalGrad = cfg.VerticalGrad;
        clock.DrawBigs = cfg.DrawBigs;
        clock.DrawSmalls = cfg.DrawSmalls;
        clock.DotsOnRound = cfg.DotsOnRound;
        clock.ShiftByX = cfg.ShiftByX;
        clock.ShiftByY = cfg.ShiftByY;
        clock.ShiftDots = cfg.ShiftDots;
        clock.AllBack = cfg.AllBack;
        clock.OneBack = cfg.OneBack;
        clock.HourBack = cfg.HourBack;
        clock.SecondBack = cfg.SecondBack;
        clock.MinuteBack = cfg.MinuteBack;
        clock.SmallCircle = cfg.SmallCircle;
        clock.DeltaHands = cfg.DeltaHands;
        clock.SmoothName = cfg.SmoothName;
        clock.SmoothEdge = cfg.SmoothEdge;
        clock.SmoothDots = cfg.SmoothDots;
        clock.SmoothHand = cfg.SmoothHand;
        clock.EdgesWidth = cfg.EdgesWidth;
        clock.BorderWidth = cfg.BorderWidth;
        clock.SpecCulture = cfg.SpecCulture;
        clock.WhatCulture = cfg.WhatCulture;
        clock.UseStamps = cfg.UseStamps;
        clock.TimeStamp = cfg.TimeStamp;
        clock.DateStamp = cfg.DateStamp;
        clock.DrawName = cfg.DrawName;
        clock.WhatTheName = cfg.WhatTheName;
        clock.NameAlignment = cfg.NameAlignment;
        clock.NameOnGlass = cfg.NameOnGlass;
        clock.NameInTip = cfg.NameInTip;
        clock.GapForNameX = cfg.GapForNameX;
        clock.GapForNameY = cfg.GapForNameY;
        clock.NameColorFore = cfg.NameColorFore;
        clock.NameColorBack = cfg.NameColorBack;
        clock.DrawShadow = cfg.DrawShadow;
        clock.ShadowX = cfg.ShadowX;
        clock.ShadowY = cfg.ShadowY;
        SetClockTips();
        SetCurrentCulture();
        // The clock's back drawer is taken to be an ImageDrawer and cached here for the image
        // code.
        ImageDrawer drawer = imageDrawer = clock.BackDrawer as ImageDrawer;
        drawer.ClipTop = cfg.ClipTop;
        drawer.ClipLeft = cfg.ClipLeft;
        drawer.ClipRight = cfg.ClipRight;
        drawer.ClipBottom = cfg.ClipBottom;
        drawer.ClipSides = cfg.ClipSides;
        drawer.UseIt = cfg.DrawImage;
        drawer.FillType = cfg.DrawType;
        SetClockRegion();
        AlarmInfo.PriorTime = cfg.PriorTime;
        AlarmInfo.RoundTime = cfg.RoundTime;
        AlarmInfo.TimePlusA = cfg.TimePlusA;
        AlarmInfo.TimePlusB = cfg.TimePlusB;
        AlarmInfo.TimePlusC = cfg.TimePlusC;
        AlarmInfo.TimePlusD = cfg.TimePlusD;
        AlarmManager.ToolTips = cfg.AlarmTips;
        AlarmManager.AnywayText = cfg.AnywayText;
        AlarmManager.AnywayCheck = cfg.AnywayCheck;
        AlarmManager.BeginInText = cfg.BeginInText;
        AlarmManager.NameInAlarm = cfg.NameInAlarm;
        AlarmManager.MaximumAlarms = cfg.MaximumAlarms;
        AlarmManager.MinimumAlarms = cfg.MinimumAlarms;
        AlarmManager.ClearPast = cfg.ClearPast;
        AlarmManager.KeepAlarms = cfg.KeepAlarms;
        AlarmManager.SameBounds = cfg.AlarmOneBounds;
        AlarmManager.AlarmCheckType = Common.ToFlatStyle(cfg.AlarmCheckType);
        AlarmManager.AlarmBoxType = Common.ToBorderStyle(cfg.AlarmBoxType);
        AlarmManager.GradientBack = cfg.Gradiented;
        AlarmManager.ColorsSystem = cfg.SystemDays;
        AlarmManager.ColorsCommon = cfg.CommonDays;
        AlarmManager.ThickBorder = cfg.ThickBorder;
        AlarmManager.TimeFormat = cfg.TimeFormat;
        AlarmManager.SwapButtons = cfg.SwapButtons;
        SetCalendarColors();
        SetAlarmFormsColors();
        SetAlarmMessageParts();
        SetAlarmCalendarColors();
        AlarmManager.ShowSigns = cfg.ShowSigns;
        AlarmManager.OpenSign = cfg.OpenSign;
        AlarmManager.SoundSign = cfg.SoundSign;
        AlarmManager.AnywaySign = cfg.AnywaySign;
        AlarmManager.LeadAlarms = cfg.LeadAlarms;
        calendar.Opacity = cfg.MonthOpacity;
        calendar.EdgesColor = cfg.MonthBounds;
        calendar.FormBorder = Common.ToFormBorderStyle(cfg.MonthBorder);
        calendar.LeadIt = cfg.LeadCalendar;
        calendar.CaptureIt = cfg.AlignCalendar;
        AlarmMessageForm.InfoFont = cfg.AlarmInfoFont;
        AlarmMessageForm.BaseFont = cfg.AlarmBaseFont;
        AlarmMessageForm.TimeOver = cfg.AlarmTimeOver;
        AlarmMessageForm.GradientBack = cfg.GradientAlarm;
        AlarmMessageForm.ColorsSystem = cfg.SystemAlarm;
        AlarmMessageForm.ColorsCommon = cfg.CommonAlarm;
        AlarmMessageForm.Background = cfg.AlarmBack;
        AlarmMessageForm.Foreground = cfg.AlarmFore;
        AlarmMessageForm.NowText = cfg.AlarmNowText;
        AlarmMessageForm.ForText = cfg.AlarmForText;
        AlarmMessageForm.MinText = cfg.AlarmMinText;
        AlarmMessageForm.InfoBack = cfg.AlarmInfoBack;
        AlarmMessageForm.InfoText = cfg.AlarmInfoText;
        AlarmMessageForm.BoundsColor = cfg.AlarmBounds;
        AlarmMessageForm.CheckStyle = Common.ToFlatStyle(cfg.AlarmCheck);
        AlarmMessageForm.ButtonStyle = Common.ToFlatStyle(cfg.AlarmButton);
        AlarmMessageForm.TextBorder = Common.ToBorderStyle(cfg.TextBorder);
        AlarmMessageForm.FormBorder = Common.ToFormBorderStyle(cfg.AlarmBorder);
        AlarmMessageForm.AlarmOpacity = cfg.AlarmOpacity;
        InfoForm.GradientBack = cfg.InfoGradient;
        InfoForm.InfoOpacity = cfg.InfoOpacity;
        InfoForm.InfoFont = cfg.InfoFont;
        InfoForm.InfoBack = cfg.InfoMsgBack;
        InfoForm.InfoText = cfg.InfoMsgText;
        InfoForm.BoundsColor = cfg.InfoBounds;
        InfoForm.Background = cfg.InfoDlgBack;
        InfoForm.Foreground = cfg.InfoDlgText;
        InfoForm.ColorsSystem = cfg.SystemInfo;
        InfoForm.ColorsCommon = cfg.CommonInfo;
        InfoForm.FormBorder = Common.ToFormBorderStyle(cfg.InfoBorder);
        InfoForm.TextBorder = Common.ToBorderStyle(cfg.MessageEdge);
        InfoForm.ButtonStyle = Common.ToFlatStyle(cfg.InfoButton);
        AlarmManager.OwnTextFont = cfg.OwnTextFont;
        AlarmManager.SameTextFont = cfg.SameTextFont;
        AlarmManager.AlarmsTextFont = cfg.AlarmsTextFont;
        AlarmManager.CanSetFont = true;
        AlwaysLeadingForm.LeadThem = cfg.LeadCaptured;
        AlwaysLeadingForm.LeadAlways = cfg.LeadAllForms;
        CapturedForm.CaptureThem = cfg.CaptureForms;
        CapturedForm.AlignByForms = cfg.AlignByForms;
        CapturedForm.AlignByScreen = cfg.AlignByScreen;
        CapturedForm.DeltaCapture = cfg.DeltaCapture;
        CapturedForm.AlignByMain = cfg.AlignByClock;
        CapturedForm.AlignByGrid = cfg.AlignByGrid;
        CapturedForm.DeltaGrid = cfg.DeltaGrid;
        CaptureIt = cfg.CaptureClock;
        AlignToGrid = cfg.ClockToLines;
        AlignToScreen = cfg.ClockToScreen;
        ClockNotifyIcon icon = notifyIcon;
        icon.LockRedraw = true;
        icon.BackType = Common.ToBackType(cfg.IconDraw);
        icon.BackColor = cfg.IconBack;
        icon.BorderColor = cfg.IconBorder;
        icon.HourColor = cfg.IconHour;
        icon.MinuteColor = cfg.IconMinute;
        icon.SecondColor = cfg.IconSecond;
        icon.ShowTime = cfg.IconTime;
        icon.ShowDate = cfg.IconDate;
        icon.Localized = cfg.IconLocalized;
        icon.NameInIcon = cfg.NameInIcon;
        icon.ToolTipText = NotifyIcon_ToolTipText;
        icon.FillShape = cfg.IconFillShape;
        icon.DrawImage = cfg.IconDrawImage;
        icon.DrawBorder = cfg.IconDrawBorder;
        icon.Smoothing = cfg.IconSmoothing;
        icon.DrawHands = cfg.IconDrawHands;
        icon.DrawSecond = cfg.IconDrawSecond;
        icon.DrawCentre = cfg.IconDrawCentre;
        icon.LineColor = cfg.IconLineColor;
        icon.TextColor = cfg.IconTColor;
        icon.HourBrush = cfg.IconHColor;
        icon.TextFont = cfg.IconTFont;
        SetDigitsInIcon();
        SetIconDrawType();
        SetClockBackImage();
        if (!cfg.IconSameImage) SetIconBackImage();
        icon.LockRedraw = false;
        AlarmInfo.ShiftedAlarms = cfg.ShiftedAlarms;
        formPreferences.SetGridPreferences();
        CreateInfoForDesign();
        CreateAlarmForDesign();
        RegisterWatchHotKey();
        RegisterCDRomHotKey();
        RegisterPauseHotKey();
        if (infoFormVisible) ShowInfoForDesign(true);
        if (alarmFormVisible) ShowAlarmForDesign(true);
        SetPlayerPreferences(false);
        Color transparent = cfg.Transparent;
        // Color.Transparent in config means no transparency key.
        TransparencyKey = transparent != Color.Transparent ? transparent : Color.Empty;
        Opacity = cfg.Opacity;
        clock.IsInitiated = true;
        GetBounds(true);
        ShowClock();
    }

    /// <summary>
    /// Keeps the preferences window at least 304 by 380 and inside the screen.
    /// </summary>
    static void TestPreferencesBounds(ref Rectangle rectBounds)
    {
        if (rectBounds.Width < 304) rectBounds.Width = 304;
        if (rectBounds.Height < 380) rectBounds.Height = 380;
        Common.TestBounds(ref rectBounds);
    }

    /// <summary>
    /// The reverse of SetPreferences: it reads window positions, column widths, input language,
    /// topmost state, the last folders and player state back into config before saving. Empty
    /// bounds are skipped so an unused form keeps its old position.
    /// </summary>
    void GetPreferences()
    {
        if (isInitiated)
        {
            Rectangle rect;
            ClockConfig cfg = config;
            rect = monthCalendar.LastBounds;
            if (!Common.IsEmpty(rect)) cfg.CalenLocation = rect.Location;
            if (formPreferences != null)
            {
                rect = formPreferences.LastBounds;
                if (!Common.IsEmpty(rect))
                {
                    TestPreferencesBounds(ref rect);
                    cfg.PreferencesBounds = rect;
                }
            }
            rect = helpAbout.LastBounds;
            if (!Common.IsEmpty(rect)) cfg.HelpBounds = rect;
            if (currCulture != null)
            {
                rect = currCulture.LastBounds;
                if (!Common.IsEmpty(rect)) cfg.RectCurrCulture = rect;
                cfg.currCultureWidth = currCulture.LastColumnWidth;
            }
            if (specCulture != null)
            {
                rect = specCulture.LastBounds;
                if (!Common.IsEmpty(rect)) cfg.RectSpecCulture = rect;
                cfg.specCultureWidth = specCulture.LastColumnWidth;
            }
            cfg.ShowTips = clock.ShowTips;
            cfg.InputLanguage = Forms.InputLanguage.CurrentInputLanguage;
            GetTopMost();
            cfg.LastOpensFolder = AlarmControl.OpensFolder;
            cfg.LastSoundsFolder = AlarmControl.SoundsFolder;
            cfg.PlayerShowMode = mediaPlayer.ShowMode;
            cfg.ShowPlayer = mediaPlayer.ShowPlayer;
            GetMusicVolume(false);
        }
    }

    /// <summary>
    /// The launch counter lives in config, so a loaded file would overwrite it; a positive counter
    /// is put back after loading.
    /// </summary>
    static bool LoadConfig(string path)
    {
        ClockConfig cfg = config;
        int startCount = cfg.StartCount;
        bool result = cfg.Load(path);
        if (startCount > 0) cfg.StartCount = startCount;
        return result;
    }

    static void SaveConfig(string path)
    {
        config.Save(path);
    }

    static void SaveScheme(string path)
    {
        schemes.Save(path);
    }

    static bool LoadScheme(string path)
    {
        return schemes.Load(path);
    }

    /// <summary>
    /// Repeats the load or save chosen before the folder-choice menu, now without showing the menu.
    /// </summary>
    void SaveLoadFromMenu()
    {
        if (scheme) SaveLoadScheme(load, false);
        else SaveLoadProperties(load, false);
    }

    /// <summary>
    /// With SecondMenu set and the clock visible, it first shows the folder-choice menu below the
    /// clock and remembers the action; that menu sets UserSchemes and comes back through
    /// SaveLoadFromMenu. Otherwise a file dialog opens in the schemes folder, suggesting the load
    /// name, or for saving ClockName or else the save name. The chosen file is passed on with
    /// ClockReason.LoadScheme or SaveScheme, which AcceptChanges turns into the load or save.
    /// </summary>
    void SaveLoadScheme(bool load, bool showMenu)
    {
        SchemesConfig cfg = schemes;
        if (showMenu && cfg.SecondMenu && this.Visible)
        {
            scheme = true;
            this.load = load;
            menuSchemes.Show(this, new Point(0, this.Height));
            return;
        }
        string initDir = cfg.SchemesFolder;
        string initFile = GetSchemePath(load ? cfg.LoadScheme : Common.IsEmpty(config.ClockName) ? cfg.SaveScheme : config.ClockName, true);
        if (Common.OpenSaveFile(load, ref initDir, Common.GetFilter("Схемы|*.cfg", "Всё что есть|*.*"), ref initFile, "Выберите схему"))
        {
            cfg.SchemesFolder = initDir;
            if (load) PreferencesBase.SetFileName(ref cfg.LoadScheme, initFile, "Default", initDir, "cfg", true, ClockReason.LoadScheme);
            else PreferencesBase.SetFileName(ref cfg.SaveScheme, initFile, "Clock", initDir, "cfg", false, ClockReason.SaveScheme);
        }
    }

    /// <summary>
    /// Full screen can be entered only while the media player is not playing; leaving it is always
    /// allowed.
    /// </summary>
    bool CanFullScreen { get { return clock.FullScreen || !mediaPlayer.IsPlaying; } }
    void CloseFullScreen()
    {
        if (clock.FullScreen) SwitchFullScreen();
    }

    /// <summary>
    /// Switches full screen, except when hidden or in digital mode. Child windows close and capture
    /// is off during the change so snapping does not move the window. Entering covers the screen
    /// the window is on and drops the context menu; leaving restores the menu and the saved bounds.
    /// </summary>
    void SwitchFullScreen()
    {
        if (!this.Visible || config.DigitalClock) return;
        Clock clock = MainForm.clock;
        Program.CloseChildren(true);
        bool captureIt = CaptureIt;
        CaptureIt = false;
        if (!clock.FullScreen)
        {
            this.Visible = false;
            clock.FullScreen = true;
            clock.ContextMenu = null;
            this.Bounds = Screen.FromControl(this).Bounds;
            this.Visible = true;
        }
        else
        {
            clock.ContextMenu = menuCommonFull;
            clock.FullScreen = false;
            GetBounds(true);
        }
        CaptureIt = captureIt;
    }

    void ShowClock()
    {
        CloseFullScreen();
        this.Visible = config.ShowClock;
        // The first time a clock that started hidden becomes visible, one resize pass is forced.
        if (!isAdjusted && config.ShowClock) { isAdjusted = true; OnResize(null); }
        ShowSysTrayIcon();
    }

    /// <summary>
    /// In fit-to-image mode, sizes the client area to the image's fit rectangle and returns true,
    /// so AdjustSize skips its ratio rules.
    /// </summary>
    bool SetFitRectangle()
    {
        ImageDrawer drawer = imageDrawer;
        if (TrueSize && drawer.IsFitToImage)
        {
            drawer.SetBaseRectangle(this.ClientRectangle);
            drawer.SetFitRectangle();
            SetClientSize(drawer.FitRectangle.Size);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Keeps the client area at least 12 by 12.
    /// </summary>
    void TestClientSize(ref Size size)
    {
        if (size.Width < 12) size.Width = 12;
        if (size.Height < 12) size.Height = 12;
    }

    /// <summary>
    /// Enforces KeepRatio or KeepSquare after a resize, guarded against re-entry. With Proportion
    /// 1.5 and a client of 300 by 250, 300 differs from 375, so by width the height becomes 200.
    /// KeepSquare then flips byWidth so the next correction follows the other side. Without
    /// KeepRatio a non-square size becomes the new proportion.
    /// </summary>
    void AdjustSize()
    {
        if (TrueSize)
        {
            if (!inAdjust)
            {
                inAdjust = true;
                Size size = ClientSize;
                ClockConfig cfg = config;
                if (!SetFitRectangle())
                    if (!cfg.DigitalClock) if (cfg.KeepRatio || cfg.KeepSquare)
                        {
                            double pr = cfg.KeepSquare ? 1 : cfg.Proportion;
                            if (size.Width != (int)(size.Height * pr))
                            {
                                if (byWidth) size.Height = (int)(size.Width / pr);
                                else size.Width = (int)(size.Height * pr);
                                if (cfg.KeepSquare) byWidth = !byWidth;
                            }
                            TestClientSize(ref size);
                            ClientSize = size;
                            SetBounds(false);
                        }
                if (!cfg.KeepRatio)
                    if (size.Width != size.Height) SaveProportion(size);
                inAdjust = false;
            }
        }
    }
    /// <summary>
    /// Capture is off while moving, so the alignment code does not snap away the requested
    /// position.
    /// </summary>
    public void SetNewLocation(Point point)
    {
        bool captureIt = CaptureIt;
        CaptureIt = false;
        Location = point;
        CaptureIt = captureIt;
    }
    /// <summary>
    /// Stores the current client size as the default for the current mode, digital or analog.
    /// </summary>
    void ForDefaultSize()
    {
        int defX, defY;
        ClockConfig cfg;
        Size size = ClientSize;
        defX = size.Width; defY = size.Height; cfg = config;
        if (cfg.DigitalClock) { cfg.DigitalSizeX = defX; cfg.DigitalSizeY = defY; }
        else { cfg.AnalogSizeX = defX; cfg.AnalogSizeY = defY; }
        ResetPreferences();
    }
    /// <summary>
    /// Restores the default size of the current mode. KeepSquare makes it square; otherwise
    /// KeepRatio is turned on with the default proportion, so 300 by 200 gives 1.5.
    /// </summary>
    void SetDefaultSize()
    {
        int defX, defY;
        ClockConfig cfg = config;
        if (cfg.DigitalClock) { defX = cfg.DigitalSizeX; defY = cfg.DigitalSizeY; }
        else { defX = cfg.AnalogSizeX; defY = cfg.AnalogSizeY; }
        if (cfg.KeepSquare) defY = defX;
        cfg.KeepRatio = !cfg.KeepSquare; 
        cfg.Proportion = (double)defX / defY;
        SetClientSize(new Size(defX, defY));
    }

    /// <summary>
    /// Sets the client size under the ratio rules. When only one side differs from the current
    /// size, the other side is derived: with Proportion 1.5 and 300 by 200, asking for 330 by 200
    /// gives 330 by 220. When both sides differ, the size is taken as asked and becomes the new
    /// proportion, unless KeepSquare needs a square.
    /// </summary>
    public void SetClientSize(Size size)
    {
        bool captureIt = CaptureIt;
        CaptureIt = false;
        bool changed = false;
        bool isSquare = size.Width == size.Height;
        ClockConfig cfg = config;
        if (!cfg.DigitalClock)
            if (cfg.KeepRatio || cfg.KeepSquare)
            {
                double pr = cfg.KeepSquare ? 1 : cfg.Proportion;
                if (size.Width != (int)(size.Height * pr))
                {
                    Size oldS = ClientSize;
                    bool atW = size.Width == oldS.Width;
                    bool atH = size.Height == oldS.Height;
                    changed = !atW && !atH;
                    if (!changed || cfg.KeepSquare && !isSquare)
                        if (!atW) size.Height = (int)(size.Width / pr);
                        else if (!atH) size.Width = (int)(size.Height * pr);
                }
            }
        TestClientSize(ref size);
        ClientSize = size;
        CaptureIt = captureIt;
        SetBounds(false);
        if (cfg.DigitalClock) CreateDigitalRegions(true);
        else
        {
            size = ClientSize;
            if (!cfg.KeepRatio || changed) SaveProportion(size);
            SetClockToolTip(string.Format("{0} x {1}", size.Width, size.Height));
        }
        ResetPreferences();
    }
    /// <summary>
    /// When EverySecond should restore the normal tooltip; MaxValue means no reset is pending.
    /// </summary>
    static DateTime resetTooltip = DateTime.MaxValue;
    /// <summary>
    /// Shows a temporary tooltip that EverySecond clears about three seconds later.
    /// </summary>
    internal static void SetClockToolTip(object item)
    {
        clock.SetToolTip(item.ToString());
        resetTooltip = Common.InSeconds(3);
    }

    /// <summary>
    /// Proportion is not touched under KeepSquare, so the stored ratio survives square mode.
    /// </summary>
    static void SaveProportion(Size size)
    {
        if (!config.KeepSquare) config.Proportion = (double)size.Width / size.Height;
    }

    /// <summary>
    /// Creates the clock control and tray icon and wires their events. The menus are built here
    /// because the clock must exist to own the shifted menu. path1 and path2 are passed by
    /// reference, so later changes to them are seen by the clock without passing them again.
    /// </summary>
    void SetupClock()
    {
        Clock clock = new Clock(); MainForm.clock = clock;
        ClockConfig cfg = config;
        clock.Parent = this;
        clock.Dock = DockStyle.Fill;
        clock.PlayerControl = mediaPlayer; 
        mediaPlayer.PlayingControl = clock;
        ClockNotifyIcon icon = new ClockNotifyIcon(); notifyIcon = icon;
        // setup=true applies the one-time player settings and can load the saved playlist before
        // the rest of the UI exists.
        SetPlayerPreferences(true);
        clock.PlayItemSelected = Clock_PlayItemSelected;
        clock.DoubleClick += Clock_DoubleClick;
        clock.MouseUp += Clock_MouseUp;
        clock.MouseDown += Clock_MouseDown;
        NotifyIcon trayIcon = icon.NotifyIcon;
        trayIcon.MouseUp += NotifyIcon_MouseUp;
        trayIcon.MouseDown += NotifyIcon_MouseDown;
        Forms.InputLanguage.CurrentInputLanguage = cfg.InputLanguage;
        SetupMenus();
        clock.ContextMenu = menuCommonFull;
        trayIcon.ContextMenu = menuCommonMini;
        AlarmManager.ContextMenu = menuHelpMini;
        AlarmManager.ShowAlarm += ShowAlarm;
        AlarmControl.OpensFolder = cfg.GetCommonOpensFolder();
        AlarmControl.SoundsFolder = cfg.GetCommonSoundsFolder();
        clock.NewDay += EveryDay;
        clock.NewSecond += EverySecond;
        clock.NewMinute += EveryMinute;
        clock.NewHour += EveryHour;
        clock.NewHalf += EveryHalf;
        clock.NewFourth += EveryQuarter;
        clock.SetDigitalPaths(path1, path2);
    }

    #region wheel

    /// <summary>
    /// The wheel changes volume only after real activation when RealActivation is set, and only
    /// with the pointer over the client area unless in digital mode or OutVolume is set.
    /// </summary>
    protected override void OnMouseWheel(MouseEventArgs ea)
    {
        ClockConfig cfg = config;
        if (!cfg.RealActivation || activated) if (cfg.DigitalClock || cfg.OutVolume || this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition))) NewVolume(ea.Delta);
    }
    public void OnMouseWheel(object sender, MouseEventArgs ea) { OnMouseWheel(ea); }
    #endregion

    #region activation
    /// <summary>
    /// Window that was in front before the clock was raised, so a second raise can give focus back
    /// to it.
    /// </summary>
    static IntPtr prevWnd = IntPtr.Zero;
    [DllImport("user32.dll", CharSet = CharSet.Auto)] static extern IntPtr WindowFromPoint(Point point);
    [DllImport("User32.dll")] static extern IntPtr GetForegroundWindow();
    [DllImport("User32.dll")] static extern bool SetForegroundWindow(IntPtr hWnd);
    /// <summary>
    /// Raises or lowers the clock (tray click or hotkey). Caps Lock without a tray press switches
    /// digital mode instead. When the clock is digital or something else covers its centre point,
    /// it is activated. Otherwise it is sent back, loses topmost, and the remembered window gets
    /// focus back.
    /// </summary>
    internal void ActivateWatch()
    {
        if (!this.Visible) this.Visible = true;
        if (!mouseIconLeft && Console.CapsLock) { SwitchDigital(false); return; }
        if (config.DigitalClock || WindowFromPoint(Location + new Size(Width / 2, Height / 2)) != clock.Handle)
        {
            // A tray press leaves nothing to remember, since the foreground window is then the
            // taskbar side.
            prevWnd = mouseIconLeft ? IntPtr.Zero : GetForegroundWindow();
            Activate();
        }
        else
        {
            activated = false;
            SetTopMost(false, false);
            this.SendToBack();
            if (prevWnd != IntPtr.Zero && prevWnd != this.Handle) SetForegroundWindow(prevWnd);
            prevWnd = IntPtr.Zero;
        }
    }

    /// <summary>
    /// Activation handling can itself trigger activation; this flag stops that re-entry and also
    /// keeps OnDeactivate from applying the inactive opacity meanwhile.
    /// </summary>
    static bool inActivated = false;
    protected override void OnActivated(EventArgs ea)
    {
        if (isInitiated && !inActivated)
        {
            inActivated = true;
            base.OnActivated(ea);
            ClockConfig cfg = config;
            if (!cfg.DigitalClock)
                if (cfg.TestBoundsOnActivated)
                    SetBounds(true);
            SetTopMost(cfg.TopOnActivate || cfg.TopMost, false);
            PlayerControl player = CurrentPlayer; 
            if (player != null && player.IsPlaying) mediaPlayer.ShowVolume(player.Volume);
            Opacity = cfg.Opacity;
            inActivated = false;
            activated = true;
        }
    }
    /// <summary>
    /// Inactive opacity is applied unless the deactivation comes from within OnActivated.
    /// </summary>
    protected override void OnDeactivate(EventArgs ea)
    {
        activated = false;
        base.OnDeactivate(ea);
        if (!inActivated) Opacity = config.OpacityNA;
    }

    #endregion

    #region menu events

    static bool mouseIconLeft = false;
    static bool mouseClockLeft = false;
    void Clock_MouseDown(object sender, MouseEventArgs ea)
    {
        mouseClockLeft = ea.Button == MouseButtons.Left;
    }
    /// <summary>
    /// A left click counts only when the press also started on the clock and was not a drag or a
    /// click on the player area. The middle button toggles play.
    /// </summary>
    void Clock_MouseUp(object sender, MouseEventArgs ea)
    {
        activated = true;
        switch (ea.Button)
        {
            case MouseButtons.Middle:
                PlayPause();
                break;
            case MouseButtons.Left:
                if (mouseClockLeft && !clock.ControlMoving && !mediaPlayer.IsPlayerClick) Clock_Click(sender, null);
                break;
        }
        mouseClockLeft = false;
        CaptureByMove();
    }
    void NotifyIcon_MouseDown(object sender, MouseEventArgs ea)
    {
        // A left press without modifiers on the tray icon raises the clock at press time; the flag
        // also marks the matching release as a click and tells ActivateWatch the source.
        if (mouseIconLeft = ea.Button == MouseButtons.Left) if (!Common.IsModifiers) ActivateWatch();
    }
    void NotifyIcon_MouseUp(object sender, MouseEventArgs ea)
    {
        switch (ea.Button)
        {
            case MouseButtons.Middle:
                PlayPause();
                break;
            case MouseButtons.Left:
                if (mouseIconLeft) Clock_Click(sender, null);
                break;
        }
        mouseIconLeft = false;
    }

    /// <summary>
    /// Click action for both the clock and the tray icon. Full screen ends first, and a replay in
    /// progress is broken. A plain click on the clock while media plays goes to the player when
    /// OnPlayerClick is set or in digital mode. Modifier combinations then open the calendar, alarm
    /// groups or toggle tips or visibility.
    /// </summary>
    void Clock_Click(object sender, EventArgs ea)
    {
        bool alt = Common.IsAlt;
        bool shift = Common.IsShift;
        bool ctrl = Common.IsControl;
        bool isIcon = sender == notifyIcon.NotifyIcon;
        Clock clock = MainForm.clock;
        if (clock.FullScreen) { CloseFullScreen(); return; }
        ClockConfig cfg = config;
        if (InReplayPlaying) BreakReplaying(true);
        if (!alt && !isIcon && (cfg.OnPlayerClick || cfg.DigitalClock) && mediaPlayer.IsPlaying)
        {
            mediaPlayer.ClickInPlaying(shift, ctrl);
            return;
        }
        if (!alt && !shift && ctrl) ShowCalendar(true, true);
        else if (!alt && shift && ctrl)
        {
            if (!isIcon) clock.ShowTips = !clock.ShowTips;
            else ChangeByMenuItem(ref cfg.ShowClock, ClockReason.ShowClock);
        }
        else if (alt && !shift && !ctrl) ShowAlarmForm(cfg.AltAlarms);
        else if (!alt && shift && !ctrl) ShowAlarmForm(cfg.ShiftAlarms);
        else if (alt && !shift && ctrl) ShowAlarmForm(cfg.CtrlAltAlarms);
    }

    void Clock_DoubleClick(object sender, EventArgs ea)
    {
        if (!Common.IsModifiers)
            if (clock.FullScreen) CloseFullScreen();
            else
                if (sender == clock) ShowPreferences(true);
    }

    /// <summary>
    /// Handles a pick in the clock's play list menu. The default item, or none, plays the first
    /// item with Ctrl, opens a list with Ctrl+Shift, otherwise stops or plays. Other items carry
    /// their list index in Tag: PlayInPause(index + 5) plays that item and Shift marks it to stop
    /// after it.
    /// </summary>
    void Clock_PlayItemSelected(Forms.MenuItem menuItem)
    {
        bool shift = Common.IsShift;
        bool ctrl = Common.IsControl;
        if (menuItem == null || menuItem.DefaultItem)
        {
            if (shift && ctrl) LoadPlayList(true);
            else if (ctrl) PlayInPause(0);
            else StopPlaying(false);
        }
        else
        {
            int inCase = (int)menuItem.Tag;
            if (!shift) PlayInPause(inCase + 5); else mediaPlayer.StopNext(inCase);
        }
    }

    void GetTopMost()
    {
        config.TopMost = this.TopMost;
    }
    /// <summary>
    /// Sets or, with toggle, flips topmost. The help, calendar, preferences and alarm forms have no
    /// owner while the clock is topmost and are owned by it otherwise; they are reassigned only on
    /// change. The tray icon is checked again since its visibility depends on TopMost.
    /// </summary>
    void SetTopMost(bool state, bool toggle)
    {
        if (toggle) state = !state;
        Form nextOwner = state ? null : this;
        if (!ReferenceEquals(helpAbout.Owner, nextOwner))
        {
            helpAbout.Owner = nextOwner;
            monthCalendar.Owner = nextOwner;
            formPreferences.Owner = nextOwner;
            AlarmManager.SetVisibleOwner(nextOwner);
        }
        if (TopMost != state) TopMost = state;
        ShowSysTrayIcon();
        GetTopMost();
    }

    /// <summary>
    /// Switches digital mode. When called from AcceptChanges (toggled) the grid has already flipped
    /// the flag, so it is flipped back first and the unconditional flip below restores the grid's
    /// value. Opacity is zero while bounds and shape change, so the switch does not flicker.
    /// </summary>
    void SwitchDigital(bool toggled)
    {
        ClockConfig cfg = config;
        if (toggled) cfg.DigitalClock = !cfg.DigitalClock;
        GetTopMost();
        cfg.DigitalClock = !cfg.DigitalClock;
        double opacity = this.Opacity;
        this.Opacity = 0;
        GetBounds(true);
        SetClockRegion();
        ResetPreferences();
        this.Opacity = opacity;
        SetTopMost(cfg.TopMost, false);
    }

    /// <summary>
    /// The tray icon is always shown while the clock is hidden, so there is still a way back;
    /// otherwise it follows SysTrayIcon and appears when IconAlways is set or the clock is not
    /// topmost.
    /// </summary>
    void ShowSysTrayIcon()
    {
        notifyIcon.Visible = !this.Visible || config.SysTrayIcon && (config.IconAlways || !TopMost);
    }

    /// <summary>
    /// Builds an alarm menu from 14 day names: 0 to 6 in the top menu with separators before 3 and
    /// 6, and 7 to 13 in the "День недели" submenu with separators before 8 and 11. It is built
    /// twice in SetupMenus since a menu item belongs to one menu only.
    /// </summary>
    MenuItem BuildAlarmsMenu(EventHandler ehMenuCommon)
    {
        MenuItem menuAlarms = Common.NewMenuItem("Напоминалки");
        MenuItem menuDays = Common.NewMenuItem("День недели");
        Common.AddMenuItem(menuAlarms, menuDays);
        Common.AddSplitter(menuAlarms);
        string[] strDays = Local.strDays;
        for (int iDay = 0; iDay < 14; iDay++)
        {
            MenuItem owner;
            bool divide;
            if (iDay < 7)
            {
                owner = menuAlarms;
                divide = iDay == 3 || iDay == 6;
            }
            else
            {
                owner = menuDays;
                divide = iDay == 8 || iDay == 11;
            }
            if (divide) Common.AddSplitter(owner);
            Common.AddMenuItem(owner, strDays[iDay], ehMenuCommon).RadioCheck = true;
        }
        Common.AddSplitter(menuDays);
        Common.AddMenuItem(menuDays, "Количество", ehMenuCommon);
        EventHandler ehPopup = AlarmMenu_Popup;
        menuAlarms.Popup += ehPopup;
        menuDays.Popup += ehPopup;
        return menuAlarms;
    }

    /// <summary>
    /// Builds the help, settings, schemes and common menus. The full and mini common menus get
    /// alarm menus plus items chosen by launch count: more than four launches for the full menu and
    /// more than eight for the mini one.
    /// </summary>
    void SetupMenus()
    {
        EventHandler ehCommon = MenuItem_Popup;
        EventHandler ehMenuCommon = MenuItem_Select;
        menuHelpMini = new Forms.ContextMenu();
        Common.AddMenuItem(menuHelpMini, "О программе", ehMenuCommon, Shortcut.F1);
        Common.AddMenuItem(menuHelpMini, "Предпочтения", ehMenuCommon, Shortcut.AltF1);
        clock.ShiftedMenu = menuSettings = new Forms.ContextMenu();
        Common.AddMenuItem(menuSettings, "О программе", ehMenuCommon, Shortcut.F1);
        Local.AddPreferencesMenu(menuSettings, ehMenuCommon);
        Local.AddCultureMenu(menuSettings, ehMenuCommon);
        Local.AddPropertiesMenu(menuSettings, ehMenuCommon);
        menuSettings.Popup += ehCommon;
        MenuItem menPref = Common.NewMenuItem("Предпочтения");
        Local.SetPreferencesMenu(menPref, ehMenuCommon);
        menPref.Popup += ehCommon;
        MenuItem menPrefSpeck = Common.NewMenuItem("Предпочтения");
        Common.AddMenuItem(menPrefSpeck, "Предпочтения", ehMenuCommon);
        Local.AddCultureMenu(menPrefSpeck, ehMenuCommon);
        menuSchemes = new Forms.ContextMenu();
        menuSchemes.Popup += ehCommon;
        Local.SetSchemesMenu(menuSchemes, ehMenuCommon);
        bool got = config.StartCount > 4;
        menuCommonMini = new Forms.ContextMenu();
        Common.AddMenuItem(menuCommonMini, BuildAlarmsMenu(ehMenuCommon));
        menuCommonFull = new Forms.ContextMenu();
        Common.AddMenuItem(menuCommonFull, BuildAlarmsMenu(ehMenuCommon));
        Local.SetCommonMenu(menuCommonFull, menPref, ehMenuCommon, got);
        menuCommonFull.Popup += ehCommon;
        Local.SetCommonMenu(menuCommonMini, menPrefSpeck, ehMenuCommon, config.StartCount > 8);
        menuCommonMini.Popup += ehCommon;
    }

    static Forms.ContextMenu menuSettings;
    static Forms.ContextMenu menuHelpMini;
    static Forms.ContextMenu menuSchemes;
    static Forms.ContextMenu menuCommonFull;
    static Forms.ContextMenu menuCommonMini;

    /// <summary>
    /// Removes a "\t count" suffix added by AlarmMenu_Popup and returns whether there was one.
    /// </summary>
    static bool GetAlarmMenuText(ref string menuText)
    {
        bool spaced;
        int i = menuText.IndexOf('\t');
        if (spaced = i > 0) menuText = Common.Substring(menuText, i);
        return spaced;
    }
    /// <summary>
    /// Refreshes alarm menu items as they open. "Количество" is checked by SetAlarmCount and shown
    /// as default while alarms are off. A day item is default while its group is muted and checked
    /// while its form is visible. Counting adds "\t" and the count, or BigAlarmCount above
    /// MaxAlarmCount, with no suffix for zero; with counting off, an old suffix is removed.
    /// </summary>
    void AlarmMenu_Popup(object sender, EventArgs ea)
    {
        ClockConfig cfg = config;
        Menu menuOwn = sender as Menu;
        IEnumerator enumerator = menuOwn.MenuItems.GetEnumerator();
        while (enumerator.MoveNext())
        {
            MenuItem menuItem = (MenuItem)enumerator.Current;
            if (!Common.HasItems(menuItem))
            {
                string text = menuItem.Text;
                bool spaced = GetAlarmMenuText(ref text);
                if (text == "Количество")
                {
                    menuItem.Checked = cfg.SetAlarmCount;
                    menuItem.DefaultItem = !cfg.ShowAlarms;
                }
                else
                {
                    int index = AlarmManager.GetIndex(text);
                    if (index >= 0)
                    {
                        menuItem.DefaultItem = cfg.GetDontShowAlarm(index);
                        menuItem.Checked = Common.IsVisible(AlarmManager.GetForm(index));
                        if (cfg.SetAlarmCount || spaced)
                        {
                            if (!cfg.SetAlarmCount) menuItem.Text = text;
                            else
                            {
                                int count = AlarmManager.GetAlarmCount(index);
                                menuItem.Text = count == 0 ? text : text + '\t' + (count > cfg.MaxAlarmCount ? cfg.BigAlarmCount : count.ToString());
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Sets check, visibility and text of menu items from current state, matched by their visible
    /// text, so renaming an item in the menu builders breaks the match. Unmatched items end
    /// unchecked. A sender without items falls back to the mini menu.
    /// </summary>
    void MenuItem_Popup(object sender, EventArgs ea)
    {
        ClockConfig cfg = config;
        bool digital = cfg.DigitalClock;
        bool noFull = CanFullScreen;
        Menu parent = sender as Menu;
        if (parent == null || !Common.HasItems(parent)) parent = menuCommonMini;
        IEnumerator enumerator = parent.MenuItems.GetEnumerator();
        while (enumerator.MoveNext())
        {
            MenuItem menuItem = (MenuItem)enumerator.Current;
            bool checkIt = false;
            switch (menuItem.Text)
            {
                case "Показывать часы":
                    checkIt = this.Visible;
                    break;
                case "Поверх окон":
                    checkIt = TopMost;
                    break;
                case "В группе Startup":
                    checkIt = cfg.OnStartUp;
                    break;
                case "Текушее время":
                    checkIt = cfg.ShowTime;
                    break;
                case "Текушая дата":
                    checkIt = cfg.ShowDate;
                    break;
                case "На языке юзера":
                    checkIt = cfg.Localized;
                    break;
                case "Тонкая рамка":
                    checkIt = cfg.DrawBorder;
                    break;
                case "Маленькие точки":
                    checkIt = cfg.DrawSmalls;
                    break;
                case "Панельная иконка":
                    checkIt = cfg.SysTrayIcon;
                    break;
                case "Равнять формы":
                    checkIt = cfg.CaptureForms;
                    break;
                case "Вести захваченные":
                    checkIt = cfg.LeadCaptured;
                    break;
                case "Выравнивать часы":
                    checkIt = cfg.CaptureClock;
                    break;
                case "Проигрывать":
                    SetupPlayingMenu(menuItem);
                    break;
                case "Дигитальные":
                    // Exactly one of these two entries is visible: digital while digital or media
                    // blocks full screen, full screen otherwise.
                    menuItem.Visible = digital || !noFull;
                    checkIt = digital;
                    break;
                case "Полноэкранные":
                    menuItem.Visible = noFull && !digital;
                    checkIt = clock.FullScreen;
                    break;
                case "Частный каталог":
                    checkIt = schemes.UserSchemes;
                    break;
                case "Общий каталог":
                    checkIt = !schemes.UserSchemes;
                    break;
                case "Добавить к свойствам":
                    menuItem.Visible = formPreferences.Visible;
                    break;
                case "Очистить свойства":
                case "Сохранить свойства":
                    menuItem.Enabled = ListHasProperties;
                    break;
                case "Изменить свойства":
                    menuItem.Enabled = !Common.IsEmpty(cfg.LastProperties);
                    break;
                case "Проиграть":
                case "Остановка":
                    menuItem.Text = mediaPlayer.IsOpen ? "Остановка" : "Проиграть";
                    checkIt = mediaPlayer.StopAfter;
                    break;
            }
            menuItem.Checked = checkIt;
        }
    }

    #endregion

    /// <summary>
    /// Flips a config flag passed by reference, shows Yes or No in the player area when ShowValues
    /// is set, applies it through AcceptChanges with the given reason, and refreshes the grid.
    /// </summary>
    void ChangeByMenuItem(ref bool bValue, byte reason)
    {
        bool bOn = bValue = !bValue;
        ShowMessage(bOn);
        this.AcceptChanges(reason);
        ResetPreferences();
    }

    /// <summary>
    /// The playing submenu is filled only when the media list has more than one item and cleared
    /// otherwise.
    /// </summary>
    void SetupPlayingMenu(MenuItem menuItem)
    {
        menuItem.Popup += MenuItem_Popup;
        bool hasThem = Common.HasItems(menuItem);
        bool hasPlayer = mediaPlayer.ItemsCount > 1;
        if (!hasPlayer) if (hasThem) menuItem.MenuItems.Clear();
        if (hasPlayer && !hasThem)
            Local.SetPlayingMenu(menuItem, MenuItem_Select);
    }
    /// <summary>
    /// Runs a menu command found by its item text in three passes: general commands, media
    /// commands, then day-name alarm items. A day item opens its group, with Ctrl clears it, and
    /// with Shift mutes it.
    /// </summary>
    void MenuItem_Select(object sender, EventArgs ea)
    {
        SchemesConfig schCfg = schemes;
        ClockConfig cfg = config;
        bool ctrl = Common.IsControl;
        bool shift = Common.IsShift;
        string name = ((MenuItem)sender).Text;
        switch (name)
        {
            case "Закрыть часы":
                Exit(shift);
                return;
            case "Полноэкранные":
                SwitchFullScreen();
                return;
            case "О программе":
                ShowHelpAbout(true);
                return;
            case "Язык надписи":
                SetSpecCulture(true);
                return;
            case "Общий язык":
                SetCurrCulture(true);
                return;
            case "Календарь":
                ShowCalendar(true, true);
                return;
            case "По умолчанию":
                DefaultPreferences();
                return;
            case "Предпочтения":
                ShowPreferences(true);
                return;
            case "Загрузить схему":
                SaveLoadScheme(true, true);
                return;
            case "Сохранить схему":
                SaveLoadScheme(false, true);
                return;
            case "Поверх окон":
                SetTopMost(TopMost, true);
                return;
            case "Изменить язык":
                ShowControlPanel("international");
                return;
            case "Изменить время":
                ShowControlPanel("date/time");
                return;
            case "Текушее время":
                ChangeByMenuItem(ref cfg.ShowTime, ClockReason.ShowTime);
                return;
            case "Текушая дата":
                ChangeByMenuItem(ref cfg.ShowDate, ClockReason.ShowDate);
                return;
            case "На языке юзера":
                ChangeByMenuItem(ref cfg.Localized, ClockReason.Localized);
                return;
            case "Показывать часы":
                ChangeByMenuItem(ref cfg.ShowClock, ClockReason.ShowClock);
                return;
            case "Тонкая рамка":
                ChangeByMenuItem(ref cfg.DrawBorder, ClockReason.DrawBorder);
                return;
            case "Маленькие точки":
                ChangeByMenuItem(ref cfg.DrawSmalls, ClockReason.DrawSmalls);
                return;
            case "В группе Startup":
                ChangeByMenuItem(ref cfg.OnStartUp, ClockReason.OnStartUp);
                return;
            case "Частный каталог":
                schCfg.UserSchemes = true;
                SaveLoadFromMenu();
                return;
            case "Общий каталог":
                schCfg.UserSchemes = false;
                SaveLoadFromMenu();
                return;
            case "Не показывать более":
                schCfg.SecondMenu = false;
                SaveLoadFromMenu();
                return;
            case "Добавить к свойствам":
                AddToProperties();
                return;
            case "Очистить свойства":
                ClearProperties();
                return;
            case "Загрузить свойства":
                this.LoadProperties();
                return;
            case "Сохранить свойства":
                this.SaveProperties();
                return;
            case "Изменить свойства":
                OpenTextFile(cfg.LastProperties);
                return;
            case "Дигитальные":
                SwitchDigital(false);
                return;
            case "Равнять формы":
                ChangeByMenuItem(ref cfg.CaptureForms, ClockReason.CaptureForms);
                return;
            case "Вести захваченные":
                ChangeByMenuItem(ref cfg.LeadCaptured, ClockReason.LeadCaptured);
                return;
            case "Выравнивать часы":
                ChangeByMenuItem(ref cfg.CaptureClock, ClockReason.CaptureClock);
                return;
            case "Панельная иконка":
                ChangeByMenuItem(ref cfg.SysTrayIcon, ClockReason.SysTrayIcon);
                return;
        }
        #region mediaPlayer
        switch (name)
        {
            case "Сортировать":
                SortTheList();
                return;
            case "Перемешать":
                ShuffleList();
                return;
            case "Остановка":
            case "Проиграть":
                StopPlaying(false);
                return;
            case "Предыдущее":
                PlayInPause(shift ? 0 : 1);
                return;
            case "Следующее":
                PlayInPause(shift ? 3 : 2);
                return;
            // "Очистить" clears the list; with Ctrl+Shift it reloads the playing folder, with just
            // one of them it loads a playlist.
            case "Очистить":
                ClearMediaList();
                if (ctrl && shift) LoadFromFolder();
                else if (ctrl || shift) LoadPlayList(shift);
                return;
            case "Проигрывать":
                if (ctrl && shift) LoadFromFolder();
                else LoadPlayList(shift);
                return;
            case "Количество":
                if (ctrl) { AlarmManager.ClearAlarms(); return; }
                if (shift) ChangeByMenuItem(ref cfg.ShowAlarms, ClockReason.Nothing);
                else ChangeByMenuItem(ref cfg.SetAlarmCount, ClockReason.Nothing);
                return;
        }
        #endregion
        #region alarms
        string[] strDays = Local.strDays;
        int index;
        // A count suffix is removed first so the day name matches.
        GetAlarmMenuText(ref name);
        for (index = 0; index < strDays.Length; index++)
        {
            string text = strDays[index];
            if (text == name)
            {
                int group = AlarmManager.GetIndex(text);
                if (ctrl) AlarmManager.ClearAlarms(group);
                else if (shift) cfg.NewDontShowAlarm(group); else ShowAlarmForm(group);
                return;
            }
        }
        #endregion
    }

    /// <summary>
    /// Alarm times depend on ShiftHour, so they are cleared and loaded again after the shift is
    /// applied.
    /// </summary>
    static void SetNewAlarms()
    {
        AlarmManager.ClearAlarms(true);
        Common.ShiftHour = config.ShiftHour;
        AlarmManager.SetAlarms(true);
    }
    /// <summary>
    /// Daily refresh of alarms and of the dates shown bold in the calendar.
    /// </summary>
    static void UpdateAlarms()
    {
        AlarmManager.ResetAlarms(true);
        SetCalendarDays(AlarmManager.Alarms);
    }

    /// <summary>
    /// If alarms are off globally or for this group, asks whether to turn them on before the form
    /// opens.
    /// </summary>
    void CheckShowAlarms(int index)
    {
        CloseFullScreen();
        ClockConfig cfg = config;
        if (!cfg.ShowAlarms || cfg.GetDontShowAlarm(index))
            if (InfoForm.AskFor("Напоминалка отключена.\nВключить?"))
            {
                cfg.ShowAlarms = true;
                cfg.LetDontShowAlarm(index);
            }
    }
    void ShowAlarmForm(AlarmDays alarm)
    {
        ShowAlarmForm((int)alarm, true);
    }
    void ShowAlarmForm(string name)
    {
        AlarmManager.ShowForm(name);
    }
    void ShowAlarmForm(int alarm)
    {
        ShowAlarmForm(alarm, true);
    }
    void ShowAlarmForm(int alarm, bool check)
    {
        if (check) CheckShowAlarms(alarm);
        AlarmManager.ShowForm(alarm);
    }

    /// <summary>
    /// Alarm form colours: custom ones when DrawAlarms is set, either one colour for all or one per
    /// kind of day, and system colours otherwise.
    /// </summary>
    static void SetAlarmFormsColors()
    {
        ClockConfig cfg = config;
        bool paint = cfg.DrawAlarms;
        AlarmManager.PaintedForms = paint;
        if (paint)
        {
            if (cfg.AlarmOneColor)
                AlarmManager.FormsBack = cfg.AlarmAllBack;
            else
            {
                AlarmManager.ThisDaysBack = cfg.ThisDaysBack;
                AlarmManager.TomorrowBack = cfg.TomorrowBack;
                AlarmManager.EveryDayBack = cfg.EveryDayBack;
                AlarmManager.PastDaysBack = cfg.PastDaysBack;
                AlarmManager.SomeDaysBack = cfg.SomeDaysBack;
                AlarmManager.WorkDaysBack = cfg.WorkDaysBack;
                AlarmManager.HoliDaysBack = cfg.HoliDaysBack;
            }
            AlarmManager.MessagesBack = cfg.MessagesBack;
            AlarmManager.MessagesText = cfg.MessagesText;
            AlarmManager.FormsText = cfg.AlarmAllText;
            AlarmManager.PriorMinText = cfg.PriorMinText;
        }
        else
        {
            AlarmManager.FormsBack = SystemColors.Control;
            AlarmManager.MessagesBack = SystemColors.Window;
            AlarmManager.MessagesText = SystemColors.WindowText;
            AlarmManager.FormsText = SystemColors.ControlText;
            AlarmManager.PriorMinText = SystemColors.ControlText;
        }
    }

    static void SetAlarmMessageParts()
    {
        ClockConfig cfg = config;
        AlarmMessageForm.AlarmTitle = cfg.AlarmTitle;
        AlarmMessageForm.BeforeNow = cfg.BeforeNow;
        AlarmMessageForm.BeforeFor = cfg.BeforeFor;
        AlarmMessageForm.DontShow = cfg.DontShow;
        AlarmMessageForm.ButtonExit = cfg.ButtonExit;
        AlarmMessageForm.ButtonShow = cfg.ButtonShow;
        AlarmMessageForm.PriorPrefix = cfg.PriorPrefix;
        AlarmMessageForm.PriorSuffix = cfg.PriorSuffix;
    }

    /// <summary>
    /// The calendar is created if needed, because its control supplies the alarm colours.
    /// </summary>
    void SetAlarmCalendarColors()
    {
        bool useIt = config.CalendarColor;
        if (useIt && !Common.IsValid(monthCalendar)) ShowCalendar(false);
        AlarmManager.SetCalendarColors(useIt ? monthCalendar.MonthCalendar : null);
    }
    /// <summary>
    /// Alarm look for the clock. SetClockBack(1) leaves the redraw lock alone, so one lock covers
    /// both steps. Transparent alarm colours mean keep the normal ones.
    /// </summary>
    static void SetAlarmBack()
    {
        Clock clock = MainForm.clock;
        clock.LockRedraw = true;
        SetClockBack(1);
        ClockConfig cfg = config;
        if (cfg.BackAlarm != Color.Transparent) clock.BackColor = cfg.BackAlarm;
        if (cfg.BorderAlarm != Color.Transparent) clock.SetBorder(cfg.BorderAlarm, cfg.AlarmAlpha);
        clock.LockRedraw = false;
    }
    /// <summary>
    /// kind 0 is the normal look, with the Caps Lock border while Caps Lock is on; 1 is the alarm
    /// base, which keeps the redraw lock to the caller; 2 forces the Caps Lock look for preview. A
    /// Transparent CapsLock colour turns the Caps Lock look off, and that look never changes the
    /// back colour.
    /// </summary>
    static void SetClockBack(int kind)
    {
        bool alarm = kind == 1;
        Clock clock = MainForm.clock;
        ClockConfig cfg = config;
        bool caps = cfg.CapsLock != Color.Transparent && (kind == 2 || Console.CapsLock);
        if (!alarm) clock.LockRedraw = true;
        if (!caps) clock.BackColor = cfg.BackColor;
        clock.SetBorder(caps ? cfg.CapsLock : cfg.BorderColor, caps ? cfg.CapsAlpha : cfg.BorderAlpha);
        if (!alarm) clock.LockRedraw = false;
    }

    /// <summary>
    /// End of an alarm sound during a replay: detaches the end hook without forgetting the alarm
    /// and waits ReplayPause minus one second, at least one. ReplayPause 5 gives 4000 ms; 0 or 1
    /// gives 1000 ms.
    /// </summary>
    void Player_StopPlaying(object sender, EventArgs ea)
    {
        BreakReplaying(false);
        int pause = config.ReplayPause - 1; if (pause <= 0) pause = 1;
        timerNext.Interval = pause * 1000;
        timerNext.Start();
    }
    void Player_NextPlaying(object sender, EventArgs ea)
    {
        timerNext.Stop();
        // Plays the alarm again, with replay set, while replays remain.
        if (ToReplayPlaying) { replayedCount++; PlayAlarm(alarm, false, true); }
    }
    void Info_StopReplay(object sender, EventArgs ea)
    {
        BreakReplaying(true);
    }
    /// <summary>
    /// Stops the replay timer and end hook; final also forgets the alarm and sets the count to -1.
    /// </summary>
    void BreakReplaying(bool final)
    {
        if (!InReplayPlaying) return;
        if (final) { alarm = null; replayedCount = -1; }
        timerStop.Stop();
        mediaPlayer.StopPlaying -= Player_StopPlaying;
    }
    bool InReplayPlaying { get { return alarm != null && config.ReplayCount != 0; } }
    /// <summary>
    /// ReplayCount 0 means never and -1 means without limit. With 3, counts 0, 1 and 2 allow a
    /// replay and 3 ends it.
    /// </summary>
    bool ToReplayPlaying
    {
        get
        {
            int count = config.ReplayCount;
            return count != 0 && (count == -1 || (count - replayedCount) > 0);
        }
    }
    /// <summary>
    /// Plays the sound for an alarm and returns the player used, or null. Nothing plays while
    /// sounds are off or in sleep time. An alarm with its own file plays it, in a prior alert only
    /// with PlayInPrior; one without plays the configured alarm sound. When a replay is allowed the
    /// first play records the alarm and arms the end detection.
    /// </summary>
    PlayerControl PlayAlarm(AlarmInfo alarm, bool prior, bool replay)
    {
        ClockConfig cfg = config;
        if (alarm == null || !cfg.PlaySounds || IsSleepTime(true)) return null;
        PlayerControl player = MainForm.mediaPlayer;
        PlayerControl player0 = soundPlayer;
        bool empty = alarm.IsEmpty;
        bool first = false;
        // A replay needs an alarm that is not one-off, replay turned on globally or for the alarm,
        // remaining replays, and either a replay call or no replay running; prior alerts also need
        // ReplayPrior.
        bool replayFlag = !alarm.ForOne && (cfg.ReplaySound || alarm.Replay) && ToReplayPlaying && (replay || this.alarm == null) && (!prior ? true : cfg.ReplayPrior);
        bool hasSound = alarm.HasSound;
        if (hasSound)
        {
            if (!prior || cfg.PlayInPrior)
            {
                string sound = alarm.Sound;
                bool isList = Common.IsPlayList(sound);
                // Playlists never replay, and neither do empty alarms unless ReplayShown.
                // Playlists, and empty alarms while the media player is idle, play on the media
                // player; other files use the sound player, and playing music is paused first.
                if (isList || (empty && !cfg.ReplayShown)) replayFlag = false;
                if (isList || (empty && !player.IsPlaying)) player0 = player;
                if (player.InPlaying) MediaPlayer_Pause();
                first = PlaySound(player0, sound, SoundPart.Music);
            }
        }
        else first = PlaySound(SoundPart.Alarm);
        if (first)
        {
            if (replayFlag)
            {
                if (!replay) { replayedCount = 0; this.alarm = alarm; }
                // The media player has an end event; for the sound player its Duration becomes the
                // timer interval, 100 when not positive.
                if (ReferenceEquals(player0, player)) player.StopPlaying += Player_StopPlaying;
                else
                {
                    int duration = soundPlayer.Duration;
                    if (duration <= 0) duration = 100;
                    timerStop.Interval = duration;
                    timerStop.Start();
                }
            }
        }
        return first ? player0 : null;
    }
    /// <summary>
    /// Shows a due alarm. Expired usage exits, and a prior alert skips the usage count check. While
    /// alarms are on and the group is not muted, the sound plays and, for a non-empty alarm, a
    /// modal message appears. Afterwards the window position is saved, the clock colours are
    /// restored, and playback goes back as it was unless Ctrl or Shift was held when the message
    /// closed. OK opens that alarm's form.
    /// </summary>
    void ShowAlarm(AlarmInfo alarm, bool prior)
    {
        if (!Program.ContinueRunning() || !prior && !Program.CheckUsageCount())
        {
            TestStartUp(true);
            Exit(false);
        }
        ClockConfig cfg = config;
        if (cfg.ShowAlarms && !cfg.GetDontShowAlarm(AlarmManager.GetGroup(alarm)))
        {
            AlarmMessageForm form = null;
            PlayerControl player = null;
            bool ok = false;
            bool stopPlaying = false;
            try
            {
                player = PlayAlarm(alarm, prior, false);
                bool empty = alarm.IsEmpty;
                if (!empty)
                {
                    CloseFullScreen();
                    form = new AlarmMessageForm(alarm, true, false);
                    if (ReferenceEquals(this.alarm, alarm)) form.InfoClicked += Info_StopReplay;
                    SetAlarmAnimation(form, cfg.AlarmAnimate);
                    SetAlarmLocation(form);
                    SetAlarmBack();
                    form.Player = player;
                    ok = form.ShowDialog() == DialogResult.OK;
                    stopPlaying = Common.IsControl || Common.IsShift;
                    if (ReferenceEquals(this.alarm, alarm)) BreakReplaying(true);
                }
                // The alarm's file is opened for main alerts only, and not when the message was
                // confirmed or sound was kept.
                if (!prior && alarm.HasToOpen && !ok && !stopPlaying) Program.StartProcess(alarm.OpenF);
            }
            catch
            {
            }
            if (form != null)
            {
                if (form.DontShowInTime) alarm.DontUseIt();
                GetAlarmLocation(form);
                form.Dispose();
                SetClockBack(0);
                if (!stopPlaying)
                {
                    // Resumes music that was paused for the alarm, and closes the sound player if
                    // it was used.
                    if (ReferenceEquals(player, CurrentPlayer)) PauseResume();
                    if (ReferenceEquals(player, soundPlayer)) soundPlayer.Close();
                }
                if (ok) AlarmManager.ShowForm(alarm);
            }
        }
        if (!Program.IsToShow) Exit(false);
    }

    static void Media_NextPlaying(object sender, EventArgs ea)
    {
        notifyIcon.SetToolTip(true, true);
    }
    /// <summary>
    /// Tray tooltip text: the playing title with the shown text in parentheses, or null when not
    /// playing.
    /// </summary>
    string NotifyIcon_ToolTipText()
    {
        PlayerControl player = mediaPlayer;
        string playedTitle = player.IsPlaying ? player.PlayedTitle : null;
        if (!Common.IsEmpty(playedTitle))
        {
            string shownText = player.ShownText;
            if (!Common.IsEmpty(shownText)) playedTitle += " (" + shownText + ')';
        }
        return playedTitle;
    }
    static bool InfoFormIsCreated { get { return Common.IsValid(infoForm); } }
    /// <summary>
    /// Rebuilds the info preview so new static styles take effect, first noting whether the old one
    /// was visible.
    /// </summary>
    static void CreateInfoForDesign()
    {
        if (InfoFormIsCreated) { infoFormVisible = infoForm.Visible; infoForm.Visible = false; infoForm.Dispose(); }
        infoForm = new InfoForm("Нет данных для сохранения", " Инфо ", MessageBoxButtons.OK);
    }
    /// <summary>
    /// Shows the info preview at its saved place and out from under the preferences window, or
    /// hides it and stores its place.
    /// </summary>
    static void ShowInfoForDesign(bool show)
    {
        InfoForm form = infoForm;
        if (show)
        {
            if (!form.Visible) form.Location = config.InfoLocation;
        }
        else config.InfoLocation = form.Location;
        if (show) TestForPreferencesBounds(form);
        form.Visible = show;
    }

    static bool AlarmFormIsCreated { get { return Common.IsValid(forDesign); } }
    /// <summary>
    /// Rebuilds the alarm preview with a sample alarm five minutes ahead, first noting whether the
    /// old one was visible.
    /// </summary>
    static void CreateAlarmForDesign()
    {
        if (AlarmFormIsCreated) { alarmFormVisible = forDesign.Visible; forDesign.Visible = false; forDesign.Dispose(); }
        forDesign = new AlarmMessageForm(new AlarmInfo(Common.Now + TimeSpan.FromMinutes(5), AlarmInfo.PriorTime, "Сообщение"), false, true);
    }

    /// <summary>
    /// Stores where alarm messages should reappear. The still preview records its place as the
    /// design position. Centred messages keep the stored point. For a message that slides in from a
    /// side, the coordinate fixed to that side keeps the stored value, since SetAlarmLocation
    /// forces it to the edge anyway.
    /// </summary>
    static void GetAlarmLocation(AlarmMessageForm form)
    {
        ClockConfig cfg = config;
        Point point = cfg.AlarmLocation;
        Point next = form.LastBounds.Location;
        Point last = next;
        if (ReferenceEquals(form, forDesign) && !form.AnimateIt) cfg.AlarmInDesign = next;
        else if (form.Centered) last = point;
        if (form.FromSide)
        {
            byte align = Convert.ToByte(form.ShowFrom);
            if ((align & Convert.ToByte(AlignBits.Top)) != 0) last.Y = point.Y;
            if ((align & Convert.ToByte(AlignBits.Left)) != 0) last.X = point.X;
            if ((align & Convert.ToByte(AlignBits.Right)) != 0) last.X = point.X;
            if ((align & Convert.ToByte(AlignBits.Bottom)) != 0) last.Y = point.Y;
        }
        cfg.AlarmLocation = last;
    }
    /// <summary>
    /// Places an alarm message. The still preview uses the design position; other messages are
    /// centred or use the stored point. Sliding from a side then snaps to that edge of the working
    /// area: from the right with width 300 on an area ending at 1920 gives X 1620.
    /// </summary>
    static void SetAlarmLocation(AlarmMessageForm form)
    {
        ClockConfig cfg = config;
        Point point = cfg.AlarmInDesign;
        if (!ReferenceEquals(form, forDesign) || form.AnimateIt)
        {
            Rectangle bounds = form.Bounds;
            point = form.Centered ? Common.CenterToScreen(bounds) : cfg.AlarmLocation;
            if (form.AnimateIt && form.FromSide)
            {
                byte align = Convert.ToByte(form.ShowFrom);
                Rectangle desk = SystemInformation.WorkingArea;
                if ((align & Convert.ToByte(AlignBits.Top)) != 0) point.Y = 0;
                if ((align & Convert.ToByte(AlignBits.Left)) != 0) point.X = 0;
                if ((align & Convert.ToByte(AlignBits.Right)) != 0) point.X = desk.Right - bounds.Width;
                if ((align & Convert.ToByte(AlignBits.Bottom)) != 0) point.Y = desk.Bottom - bounds.Height;
            }
        }
        form.Location = point;
    }

    static void SetAlarmAnimation(AlarmMessageForm form, bool animate)
    {
        ClockConfig cfg = config;
        form.AnimateIt = animate;
        form.ShowHide = cfg.AlarmHide;
        form.ShowSlide = cfg.AlarmSlide;
        form.HideBack = cfg.AlarmHideBack;
        form.FromSide = cfg.AlarmFromSide;
        form.Centered = cfg.AlarmCentered;
        form.ShowFrom = cfg.AlarmShowFrom;
        form.Animation = cfg.AlarmAnimation;
        form.AnimationTime = cfg.AnimationTime;
    }
    static void ShowAlarmForDesign(bool show)
    {
        ShowAlarmForDesign(show, false);
    }
    static void ShowAlarmForDesign(bool show, bool animate)
    {
        AlarmMessageForm form = forDesign;
        SetAlarmAnimation(form, animate);
        if (show)
        {
            if (!form.Visible || animate) SetAlarmLocation(form);
        }
        else GetAlarmLocation(form);
        if (show) TestForPreferencesBounds(form);
        form.Visible = show;
    }

    /// <summary>
    /// Places the player from the PlayerPlace bits: Left wins over Right and Top over Bottom, and
    /// no bit on an axis centres it.
    /// </summary>
    static void PlacePlayer()
    {
        ClockConfig cfg = config;
        byte align = Convert.ToByte(cfg.PlayerPlace);
        StringAlignment ha = (align & Convert.ToByte(AlignBits.Left)) != 0 ? StringAlignment.Near : (align & Convert.ToByte(AlignBits.Right)) != 0 ? StringAlignment.Far : StringAlignment.Center;
        StringAlignment va = (align & Convert.ToByte(AlignBits.Top)) != 0 ? StringAlignment.Near : (align & Convert.ToByte(AlignBits.Bottom)) != 0 ? StringAlignment.Far : StringAlignment.Center;
        mediaPlayer.BoundSize = cfg.PlayerSize;
        mediaPlayer.PlaceIn(clock, ha, va, cfg.PlayerShiftX, cfg.PlayerShiftY);
    }

    static void ShowMessage(bool data) { if (config.ShowValues) ShowMessage(Preferences.GetYesNo(data)); }
    static void ShowMessage(object data) { mediaPlayer.ShowMessage(data); }
    /// <summary>
    /// Sorting and shuffling act only when the player reports a list to sort.
    /// </summary>
    static void SortTheList()
    {
        if (mediaPlayer.HasToSort)
        {
            mediaPlayer.SortTheList();
            clock.SetToolTip(true);
            ShowMessage("сортирован");
        }
    }
    static void ShuffleList()
    {
        if (mediaPlayer.HasToSort)
        {
            mediaPlayer.ShuffleList();
            clock.SetToolTip(true);
            ShowMessage("перемешан");
        }
    }
    /// <summary>
    /// True while either player plays, or while the media player has a list it can play.
    /// </summary>
    static bool PlayingMedia { get { return soundPlayer.IsPlaying || mediaPlayer.IsPlaying || mediaPlayer.CanToPlay; } }
    /// <summary>
    /// The sound player comes first while playing, then the media player while playing or holding a
    /// list, else null. Reading this closes the sound player when the media player is chosen.
    /// </summary>
    static PlayerControl CurrentPlayer
    {
        get
        {
            PlayerControl controlMedia = mediaPlayer;
            PlayerControl controlSound = soundPlayer;
            PlayerControl current = controlSound.IsPlaying ? controlSound : (controlMedia.IsPlaying || controlMedia.HasToPlay) ? controlMedia : null;
            if (ReferenceEquals(current, controlMedia)) controlSound.Close();
            return current;
        }
    }
    /// <summary>
    /// Changes the current volume. A media change is saved as MusicVolume when GetMusicVolume is
    /// set; a sound player change is shown on the media display. The tooltip shows the value
    /// divided by ten.
    /// </summary>
    static void NewVolume(int delta)
    {
        PlayerControl current = CurrentPlayer;
        if (current == null) return;
        int value = current.NewVolume(delta);
        if (ReferenceEquals(current, mediaPlayer)) GetMusicVolume(true);
        else mediaPlayer.ShowVolume(value);
        SetClockToolTip(value / 10);
    }
    /// <summary>
    /// Config keeps a tenth of the player scale: MusicVolume 50 sets 500.
    /// </summary>
    static void SetMusicVolume()
    {
        if (config.SetMusicVolume) mediaPlayer.Volume = config.MusicVolume * 10;
    }
    static void GetMusicVolume(bool reset)
    {
        int volume = mediaPlayer.NextVolume;
        if (config.GetMusicVolume && volume > 0)
        {
            config.MusicVolume = volume;
            if (reset) ResetPreferences();
        }
    }
    /// <summary>
    /// Fades and stops the media player before clearing its list.
    /// </summary>
    static void ClearMediaList()
    {
        PlayerControl controlMedia = mediaPlayer;
        if (controlMedia.HasToPlay) { StopPlayer(true); controlMedia.ClearList(); }
    }
    /// <summary>
    /// Middle-button action when something is active: Ctrl+Shift while media plays stops it; no
    /// modifier, or media not playing, pauses or resumes the current player; otherwise Ctrl goes to
    /// the next item and Shift to the previous one.
    /// </summary>
    static void PlayPause()
    {
        bool shift = Common.IsShift;
        bool ctrl = Common.IsControl;
        bool inPlay = mediaPlayer.IsPlaying;
        if (inPlay || soundPlayer.IsPlaying || mediaPlayer.HasToPlay) if (inPlay && ctrl && shift) StopPlaying(false);
            else if (!inPlay || !shift && !ctrl) PauseResume(); else PlayInPause(ctrl ? 2 : 1);
    }
    static void PauseResume()
    {
        PauseResume(CurrentPlayer, false);
    }
    static void MediaPlayer_Pause()
    {
        PauseResume(mediaPlayer, false);
    }
    static void StopPlayer(bool media)
    {
        PauseResume(media ? mediaPlayer : CurrentPlayer, true);
    }
    /// <summary>
    /// Pauses, resumes or stops with a volume fade, ignoring calls less than a second apart.
    /// Pausing from 500 steps down until 2 or less or until the deadline, then sets 1 and pauses.
    /// Resuming starts at 0 and steps up to the old level. The old volume is always put back so the
    /// next play starts at the right level. Stopping a paused player skips the fade.
    /// </summary>
    public static void PauseResume(PlayerControl player, bool stop)
    {
        TimeSpan delta = DateTime.Now - prevIn;
        prevIn = DateTime.Now;
        if (player == null || delta < TimeSpan.FromSeconds(1)) return;
        bool inPause = player.InPause;
        int newVolume, oldVolume = newVolume = player.Volume;
        if (!stop || !inPause)
        {
            if (inPause) { newVolume = 0; player.Volume = newVolume; player.PauseResume(); }
            // Volume messages are off during the fade; only the media player gets them back.
            player.Messages = false;
            // The fade may last 900 ms below 40, 1200 ms below 80, and 1500 ms otherwise; each
            // step sleeps 16 ms plus half the current level.
            DateTime dtStepInOut = Common.GetInTime(oldVolume < 40 ? 900 : oldVolume < 80 ? 1200 : 1500);
            while (DateTime.Now < dtStepInOut && (!inPause && newVolume > 2 || inPause && newVolume < oldVolume))
            {
                newVolume = player.NewVolume(inPause ? 1 : -1);
                Thread.Sleep(16 + newVolume / 2);
            }
            if (!inPause && newVolume > 1) player.Volume = 1;
            if (ReferenceEquals(player, mediaPlayer)) player.Messages = true;
        }
        if (stop) player.Stop();
        else if (!inPause) player.PauseResume();
        else SetClockToolTip(oldVolume / 10);
        player.Volume = oldVolume;
    }
    static void StopPlaying(bool close) { StopPlaying(close, Common.IsShift); }
    /// <summary>
    /// Stop action on the current player. Without next an open, unpaused player is faded first.
    /// close closes the player. next stops after the current item when open, or else plays the next
    /// one; otherwise an open item is stopped and a closed player plays its current item.
    /// </summary>
    static void StopPlaying(bool close, bool next)
    {
        PlayerControl player = CurrentPlayer;
        if (player == null) return;
        bool isOpen = player.IsOpen;
        if (!next && isOpen && !player.InPause) PauseResume(player, close);
        if (close) player.Close();
        else
            if (next)
            {
                if (isOpen) { player.StopFromItem("остановить"); clock.SetToolTip(); }
                else if (player.HasToPlay) { player.PlayNext(); }
            }
            else
                if (isOpen) player.StopItem();
                else player.PlayThis();
    }
    /// <summary>
    /// Fades the current player, then jumps: 0 first, 1 previous, 2 next, 3 last, 4 current, 5 and
    /// up the item at inCase - 5. Negative cases do nothing.
    /// </summary>
    static void PlayInPause(int inCase)
    {
        if (inCase < 0) return;
        StopPlayer(false);
        PlayerControl player = mediaPlayer;
        switch (inCase)
        {
            case 0: player.PlayZero(); break;
            case 1: player.PlayPrev(); break;
            case 2: player.PlayNext(); break;
            case 3: player.PlayLast(); break;
            case 4: player.PlayThis(); break;
            default: player.PlayNext(inCase - 5); break;
        }
    }

    static void ListShuffledSorted(object sender, EventArgs ea)
    {
        // Reports only the media player's own list; a null argument means sorted, anything else
        // shuffled.
        if (ReferenceEquals(mediaPlayer.Player, sender)) ShowMessage(ea == null ? "сортирован" : "перемешан");
    }

    /// <summary>
    /// Order matters: PlaySoundPart falls back from NewHour to NewHalf to Quarter by adding one.
    /// </summary>
    enum SoundPart { Alarm, Music, Clock, NewHour, NewHalf, Quarter }

    /// <summary>
    /// Copies player display and list options. setup is true only on the first call from
    /// SetupClock, because it adds event handlers that must not be added twice, restores show state
    /// and volume, and may load the saved playlist.
    /// </summary>
    static void SetPlayerPreferences(bool setup)
    {
        ClockConfig cfg = config;
        PlayerControl player = mediaPlayer;
        player.Paused = cfg.Paused;
        player.TimeOut = cfg.TimeOut;
        player.FormatIndex = cfg.FormatIndex;
        player.FormatCount = cfg.FormatCount;
        player.FormatPosRem = cfg.FormatPosRem;
        player.FormatPosPld = cfg.FormatPosPld;
        player.FormatLength = cfg.FormatLength;
        player.FormatSingle = cfg.FormatSingle;
        player.FormatPosLength = cfg.FormatPosLength;
        player.FormatIndexCount = cfg.FormatIndexCount;
        player.Remained = cfg.Remained;
        player.ShowCount = cfg.ShowCount;
        player.ShowPaused = cfg.ShowPaused;
        player.SmoothFont = cfg.SmoothFont;
        player.DrawBounds = cfg.DrawBounds;
        player.HideBounds = cfg.HideBounds;
        player.ColorCommon = cfg.ColorCommon;
        player.ColorBounds = cfg.ColorBounds;
        player.FontCommon = cfg.PlayerFont;
        player.Repeated = cfg.RepeatedList;
        player.SortList = cfg.SortPlayList;
        player.Shuffled = cfg.ShuffledList;
        player.CountInTitle = cfg.TipMaxCount;
        clock.PlayListInTitle = cfg.ShowPlayList;
        if (setup)
        {
            player.ShowPlayer = cfg.ShowPlayer;
            player.ShowMode = cfg.PlayerShowMode;
            player.NextPlaying += Media_NextPlaying;
            player.FromPlaying += Media_NextPlaying;
            player.InvalidateRect = false;
            player.InvalidateAll = false;
            SetMusicVolume();
            if (cfg.LoadSaveList) LoadPlayList(false);
        }
    }
    /// <summary>
    /// Loads the configured playing folder as if it had been dropped with Move.
    /// </summary>
    void LoadFromFolder()
    {
        string path = config.GetPlayingFolder();
        if (path != null) LoadPaths(new string[] { path }, true, false, false);
    }

    static void SavePlayList(bool show)
    {
        if (mediaPlayer.SavePlayList(config.GetPlayListPath())) if (show) ShowMessage("сохранён");
    }
    /// <summary>
    /// Loads the default playlist when it exists and no dialog was asked for, shuffling it if
    /// ShuffleDefault is set without ShuffledList; otherwise a dialog is shown and cancelling ends
    /// here. Playback starts when PlayOnLoadList is set and nothing plays.
    /// </summary>
    static void LoadPlayList(bool openList)
    {
        PlayerControl player = mediaPlayer;
        ClockConfig cfg = config;
        string listName = cfg.GetPlayListPath();
        if (!openList && File.Exists(listName))
        {
            player.LoadPlayList(listName);
            if (!cfg.ShuffledList && cfg.ShuffleDefault && !player.WithOrder) ShuffleList();
            clock.SetToolTip(true);
        }
        else
            if (!SaveLoadPlayList(true)) return;
        if (cfg.PlayOnLoadList && !PlayingMedia) player.PlayNext();
    }
    /// <summary>
    /// Load or save dialog for playlists; saving suggests the name from the last dropped folder,
    /// then clears it.
    /// </summary>
    static bool SaveLoadPlayList(bool load)
    {
        ClockConfig cfg = config;
        string initDir = cfg.GetPlaylistsFolder();
        string initFile = !load && !Common.IsEmpty(nextPlaylist) ? nextPlaylist : cfg.Playlist;
        if (Common.OpenSaveFile(load, ref initDir, Common.GetFilter("Списки проигрывания|*.m3u;*.pls", "Всё что есть|*.*"), ref initFile, "Выберите список проигрывания"))
        {
            if (load) mediaPlayer.LoadPlayList(initFile);
            else mediaPlayer.SavePlayList(initFile);
            cfg.SetPlaylistsFolder(initFile);
            clock.SetToolTip(true);
            nextPlaylist = null;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Name from the last two folder levels: "D:\Music\Artist\Album" gives "Artist. Album"; a
    /// parent shorter than three letters, or starting with "musi" as in "D:\Music\Album", gives
    /// just "Album".
    /// </summary>
    static void SetPlaylistName(string folder)
    {
        string title = Path.GetFileName(folder);
        string root = Path.GetFileName(Path.GetDirectoryName(folder));
        nextPlaylist = Common.IsEmpty(root) || root.Length < 3 || root.ToLower().StartsWith("musi") ? title : root + ". " + title;
    }
    /// <summary>
    /// Sets the next volume by kind: music, alarm or clock volume when its Set option is on; 0
    /// keeps the player's own volume.
    /// </summary>
    static bool PlaySound(PlayerControl player, string fileName, SoundPart soundPart)
    {
        ClockConfig cfg = config;
        int volume = soundPart == SoundPart.Music && cfg.SetMusicVolume ? cfg.MusicVolume : soundPart == SoundPart.Alarm && cfg.SetAlarmVolume ? cfg.AlarmVolume : cfg.SetClockVolume ? cfg.ClockVolume : 0;
        if (volume != 0) player.NextVolume = volume;
        return player.PlaySound(fileName);
    }
    /// <summary>
    /// Plays a named sound on whichever player is free, the sound player first. System sounds are
    /// looked up in MediaFolder and then in the fixed Windows media folder; user sounds in
    /// SoundsFolder and then in the user sounds folder. Returns false for an empty name, no free
    /// player or no file.
    /// </summary>
    static bool PlaySound(string fileName, SoundPart soundPart, bool system)
    {
        PlayerControl player = !soundPlayer.InPlaying ? soundPlayer : !mediaPlayer.InPlaying ? mediaPlayer : null;
        if (Common.IsEmpty(fileName) || player == null) return false;
        ClockConfig cfg = config;
        string sound = Common.GetSoundFileName(fileName, system ? cfg.MediaFolder : cfg.SoundsFolder);
        if (Common.IsEmpty(sound))
            if (system && "C:\\Windows\\Media" != cfg.MediaFolder) sound = Common.GetSoundFileName(fileName, "C:\\Windows\\Media");
            else if (!system) sound = Common.GetSoundFileName(fileName, cfg.GetUserSoundsFolder(!cfg.UseSoundsDir));
        return !Common.IsEmpty(sound) ? PlaySound(player, sound, soundPart) : false;
    }
    /// <summary>
    /// Plays the configured sound for a kind if enabled: the system file first when SystemSounds is
    /// set, then the user file from the user folders, then the user name in the system folders.
    /// </summary>
    static bool PlaySound(SoundPart soundPart)
    {
        ClockConfig cfg = config;
        if (!cfg.PlaySounds) return false;
        string sysSound = null;
        string usrSound = null;
        switch (soundPart)
        {
            case SoundPart.Alarm:
                if (cfg.PlayAlarm) { sysSound = cfg.SysAlarm; usrSound = cfg.UsrAlarm; }
                break;
            case SoundPart.NewHour:
                if (cfg.PlayNewHour) { sysSound = cfg.SysNewHour; usrSound = cfg.UsrNewHour; }
                break;
            case SoundPart.NewHalf:
                if (cfg.PlayNewHalf) { sysSound = cfg.SysNewHalf; usrSound = cfg.UsrNewHalf; }
                break;
            case SoundPart.Quarter:
                if (cfg.PlayQuarter) { sysSound = cfg.SysQuarter; usrSound = cfg.UsrQuarter; }
                break;
        }
        return cfg.SystemSounds && PlaySound(sysSound, soundPart, true) ? true : PlaySound(usrSound, soundPart, false) ? true : PlaySound(usrSound, soundPart, true);
    }

    /// <summary>
    /// Daily work: alarms refresh and the rotating scheme is checked. When the scheme changed,
    /// loading it already applied images, so the images rotate only when it did not.
    /// </summary>
    void EveryDay(object sender, EventArgs ea)
    {
        ClockConfig cfg = config;
        UpdateAlarms();
        if (!SetRotateScheme(true))
        {
            if (cfg.RotateImage) if (!cfg.DesktopImage) SetClockBackImage();
            if (cfg.IconRotateImage) if (!cfg.IconSameImage) SetIconBackImage();
        }
    }
    /// <summary>
    /// Rebuilds the digits each minute without the colon and leaves the alarm check to the next
    /// idle pass.
    /// </summary>
    void EveryMinute(object sender, EventArgs ea)
    {
        ClockConfig cfg = config;
        if (cfg.DigitalClock) CreateDigitalRegions(false);
        if (cfg.TestBoundsEveryMinute) SetBounds(true);
        lookForAlarm = true;
    }
    void EverySecond(object sender, EventArgs ea)
    {
        // Blinks the colon by XOR into the kept region, skipped while it is being rebuilt.
        if (!create && config.DigitalClock && config.TickingColon) if (region != null) { region.Xor(path2); this.Region = region.Clone(); }
        if (resetTooltip < DateTime.Now) { resetTooltip = DateTime.MaxValue; clock.SetToolTip(); }
    }

    /// <summary>
    /// doSomeWork holds one queued action from key and hotkey handlers; inDoingWork stops it from
    /// running again while already running.
    /// </summary>
    static bool inDoingWork;
    static ThreadStart doSomeWork = null;
    /// <summary>
    /// Runs on each idle pass: queued work, Caps Lock recolouring, system colour changes, wallpaper
    /// changes and alarm checks. Nothing runs once exiting is set.
    /// </summary>
    void Application_Idle(object sender, EventArgs ea)
    {
        if (exiting) return;
        ClockConfig cfg = config;
        if (!inDoingWork && doSomeWork != null) { inDoingWork = true; doSomeWork(); inDoingWork = false; doSomeWork = null; }
        if (capsLock != Console.CapsLock) { capsLock = Console.CapsLock; SetClockBack(0); clock.SetToolTip(); }
        // When system colours are used and have just changed, they are applied again 888 ms later,
        // then all forms repaint; that pass ends there.
        if (waitForSystem == DateTime.MinValue)
        {
            if (cfg.ColorScheme && cfg.SystemColor && cfg.ActiveColor)
                if (ExtendedForm.SetSystemColors()) waitForSystem = DateTime.Now + TimeSpan.FromMilliseconds(888);
        }
        else if (DateTime.Now > waitForSystem)
        {
            waitForSystem = DateTime.MinValue;
            SetColoring();
            ExtendedForm.RefreshAll();
            return;
        }
        // A new wallpaper copy (see SetWallpaper) becomes the clock image at once when
        // ResetDesktop is set.
        if (cfg.ResetDesktop && SetWallpaper())
        {
            SetClockBackImage(wallPath, false);
            return;
        }
        if (lookForAlarm)
        {
            lookForAlarm = false;
            AlarmManager.LookForAlarm();
        }
    }

    /// <summary>
    /// Sleep time for alarms or chimes, depending on alarm. A window may cross midnight: from 23:00
    /// to 07:00 matches 23:30 or 06:00, while 13:00 to 15:00 needs both ends.
    /// </summary>
    static bool IsSleepTime(bool alarm)
    {
        ClockConfig cfg = config;
        if (alarm && !cfg.SleepAlarm || !alarm && !cfg.SleepClock) return false;
        TimeSpan now = Common.Now.TimeOfDay;
        TimeSpan from = cfg.SleepFrom;
        TimeSpan wake = cfg.SleepWake;
        bool day = from < wake, afterFrom = now >= from, beforeWake = now <= wake;
        return day ? afterFrom && beforeWake : afterFrom || beforeWake;
    }

    /// <summary>
    /// Hourly chime; when usage has run out, playback stops, the startup shortcut is removed and
    /// the application exits.
    /// </summary>
    static void EveryHour(object sender, EventArgs ea)
    {
        PlaySoundPart(SoundPart.NewHour);
        if (!Program.ContinueRunning() || !Program.CheckUsageCount())
        {
            StopPlayer(false);
            TestStartUp(true);
            Forms.Application.Exit();
        }
    }
    static void EveryHalf(object sender, EventArgs ea)
    {
        PlaySoundPart(SoundPart.NewHalf);
    }
    static void EveryQuarter(object sender, EventArgs ea)
    {
        PlaySoundPart(SoundPart.Quarter);
    }
    /// <summary>
    /// Chimes unless in sleep time; a missing hour sound falls back to the half-hour one, then to
    /// the quarter one, which is the last.
    /// </summary>
    static void PlaySoundPart(SoundPart part)
    {
        if (!IsSleepTime(false) && !PlaySound(part)) if (part != SoundPart.Quarter) PlaySoundPart(part + 1);
    }
    /// <summary>
    /// Order matters: bounds first, then isInitiated so later handlers may save bounds, then the
    /// size and shape passes, then the idle handler.
    /// </summary>
    protected override void OnLoad(EventArgs ea)
    {
        base.OnLoad(ea);
        GetBounds(true);
        isInitiated = true;
        AdjustSize();
        SetClockRegion();
        Activate();
        Forms.Application.Idle += Application_Idle;
    }
    static bool visibleIsSet;
    /// <summary>
    /// The first time the form becomes visible, visibility is set again from ShowClock, so a clock
    /// set to start hidden stays hidden.
    /// </summary>
    protected override void SetVisibleCore(bool visible)
    {
        base.SetVisibleCore(visible);
        if (visible && !visibleIsSet)
        {
            visibleIsSet = true;
            this.Visible = config.ShowClock;
        }
    }
    void Exit(bool restart)
    {
        SaveBeforeExit();
        if (restart) Forms.Application.Restart(); else Forms.Application.Exit();
    }
    /// <summary>
    /// Saves once: players stop and close, alarms and their bounds are saved, config is saved
    /// through PropertyForm_Closing, the playlist when LoadSaveList is set, and the schemes config
    /// unless a command-line scheme was used. Then the old wallpaper copy is deleted. Errors are
    /// ignored so exit goes on.
    /// </summary>
    public void SaveBeforeExit()
    {
        if (!isInitiated || exiting) return;
        try
        {
            Program.IsClosing = true;
            exiting = true;
            StopPlaying(true);
            soundPlayer.Close();
            mediaPlayer.Close();
            AlarmManager.SaveAlarms();
            AlarmManager.SaveBounds();
            PropertyForm_Closing(null, null);
            string clean = prevPath;
            if (config.LoadSaveList) SavePlayList(false);
            if (notifyIcon != null) notifyIcon.Visible = false;
            if (!localScheme) SaveScheme(Config.SetSchemesPath);
            if (clean != null) if (File.Exists(clean)) File.Delete(clean);
        }
        catch
        {
        }
    }
    protected override void OnFormClosing(FormClosingEventArgs ea)
    {
        SaveBeforeExit();
        base.OnFormClosing(ea);
    }
    protected override void OnMove(EventArgs ea)
    {
        base.OnMove(ea);
        SetBounds(false);
    }
    /// <summary>
    /// Digital mode with AdjustSize sizes itself in CreateDigitalRegions, so the ratio and shape
    /// pass is skipped; the image base still follows the client area.
    /// </summary>
    protected override void OnResize(EventArgs ea)
    {
        base.OnResize(ea);
        if (isInitiated)
        {
            ClockConfig cfg = config;
            if (!cfg.DigitalClock || !cfg.AdjustSize)
            {
                AdjustSize();
                SetBounds(false);
                SetClockRegion();
            }
            imageDrawer.SetBaseRectangle(this.ClientRectangle);
        }
    }
    static void ResetPreferences()
    {
        if (Common.IsValid(formPreferences)) formPreferences.ResetData();
    }
    /// <summary>
    /// Shift opens the user data folder instead. The preferences object and the AcceptChanges hook
    /// are created only once, while the form is rebuilt whenever it was disposed. Expired usage
    /// exits.
    /// </summary>
    void ShowPreferences(bool show)
    {
        CloseFullScreen();
        if (show && Common.IsShift) { Program.StartProcess(Config.UserAppDataPath); return; }
        if (!Program.ContinueRunning() || !Program.CheckUsageCount())
        {
            TestStartUp(true);
            Exit(false);
        }
        PreferencesForm propForm = formPreferences;
        if (propForm == null)
        {
            PreferencesBase.AcceptChanges += AcceptChanges;
            ClockPreferences.schemesConfig = schemes;
            preferences = new ClockPreferences();
        }
        if (!Common.IsValid(propForm))
        {
            propForm = new PreferencesForm("Clock.NET", config, preferences);
            propForm.Closing += PropertyForm_Closing;
            propForm.VisibleChanged += PropertyForm_VisibleChanged;
            propForm.SelectedGridItemChanged += PropertyForm_SelectedGridItemChanged;
            Rectangle bounds = config.PreferencesBounds;
            TestPreferencesBounds(ref bounds);
            propForm.Bounds = bounds;
            propForm.ContextMenu = menuSettings;
            Program.PrefForm = formPreferences = propForm;
        }
        if (show)
        {
            propForm.Visible = true;
            propForm.Activate();
        }
        if (!Program.IsToShow) Exit(false);
    }

    /// <summary>
    /// Hiding preferences hides the previews and notes which were shown, restores the clock look
    /// and closes the sound player; showing preferences shows the previews again.
    /// </summary>
    void PropertyForm_VisibleChanged(object sender, EventArgs ea)
    {
        if (formPreferences.Visible)
        {
            if (alarmFormVisible) ShowAlarmForDesign(true);
            if (infoFormVisible) ShowInfoForDesign(true);
        }
        else
        {
            SetClockBack(0);
            soundPlayer.Close();
            bool hasIt = InfoFormIsCreated && infoForm.Visible;
            infoFormVisible = hasIt;
            if (hasIt) ShowInfoForDesign(false);
            hasIt = AlarmFormIsCreated && forDesign.Visible;
            alarmFormVisible = hasIt;
            if (hasIt) ShowAlarmForDesign(false);
        }
    }
    void PropertyForm_Closing(object sender, CancelEventArgs ea)
    {
        GetPreferences();
        SaveConfig(Config.PreferencesPath);
    }


    static bool ListHasProperties { get { return listProperties.Count > 0; } }
    static string GetProprsPath(string name, bool setFolder)
    {
        string folder = schemes.PropersFolder;
        Common.TestForDirectory(folder);
        if (setFolder) Directory.SetCurrentDirectory(folder);
        return Path.Combine(folder, Common.TestPropertiesExt(name));
    }
    /// <summary>
    /// listName suggests a file name; listProperties holds picked property names and category
    /// headers; listNameValues holds "name: value" lines for saving and loading.
    /// </summary>
    static string listName;
    static StringCollection listProperties = new StringCollection();
    static StringCollection listNameValues = new StringCollection();

    static void ClearProperties()
    {
        listName = null;
        listProperties.Clear();
    }
    /// <summary>
    /// Makes a file name from a category: "Main. Colors" gives "Main_Colors".
    /// </summary>
    static string GetListName(string name)
    {
        return name.Replace('.', '_').Replace(" ", "");
    }
    static void AddToProperties(string name)
    {
        if (!listProperties.Contains(name)) listProperties.Add(name);
    }
    /// <summary>
    /// Adds the selected grid item to the property list and copies it to the clipboard. A property
    /// adds its name and copies "name: value", or just the name with Caps Lock on. A category drops
    /// its four-character number, so "3a. Календарь" gives "Календарь", and adds "[Календарь]" plus
    /// every child. Only the first category picked names the list; later picks clear the name.
    /// </summary>
    static void AddToProperties()
    {
        if (gridItem.GridItemType == GridItemType.Property)
        {
            listName = "";
            string name = gridItem.Label;
            AddToProperties(name);
            Clipboard.SetText(Console.CapsLock ? name : BuildProperty(name));
        }
        else
        {
            if (gridItem.GridItemType == GridItemType.Category)
            {
                string category = gridItem.Label.Substring(4);
                if (category[0] == ' ') category = Common.Substring(category);
                listName = listName == null ? GetListName(category) : "";
                string catName = '[' + category + ']';
                AddToProperties(catName);
                string ofCat = catName + "\r\n";
                IEnumerator enumerator = gridItem.GridItems.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    string name = ((GridItem)enumerator.Current).Label;
                    AddToProperties(name);
                    ofCat += BuildProperty(name) + "\r\n";
                }
                Clipboard.SetText(ofCat);
            }
        }
    }

    /// <summary>
    /// Builds "name: value" lines; an empty result only shows a message.
    /// </summary>
    static void SaveProperties(string filePath)
    {
        BuildProperties();
        if (listNameValues.Count == 0) { InfoForm.Show("Нет данных для сохранения"); return; }
        Common.SaveStrings(config.LastProperties = GetProprsPath(filePath, false), listNameValues, true, true);
    }

    /// <summary>
    /// Loads lines and applies them; the path is also remembered as the last properties file.
    /// </summary>
    static bool LoadProperties(string filePath)
    {
        if (Common.LoadStrings(config.LastProperties = GetProprsPath(filePath, false), listNameValues, true)) { AssignProperties(); return true; }
        return false;
    }
    void LoadProperties()
    {
        SaveLoadProperties(true, true);
    }
    void SaveProperties()
    {
        SaveLoadProperties(false, true);
    }
    /// <summary>
    /// Saving needs picked properties. As with schemes, the folder-choice menu may come first. The
    /// dialog suggests the load name, or for saving the list name or else the save name.
    /// </summary>
    void SaveLoadProperties(bool load, bool showMenu)
    {
        SchemesConfig schCfg = schemes;
        if (!load && !ListHasProperties) { InfoForm.Show("Нет данных для сохранения"); return; }
        if (showMenu && schCfg.SecondMenu && this.Visible) { scheme = false; this.load = load; menuSchemes.Show(this, new Point(0, this.Height)); return; }
        string initDir = schCfg.PropersFolder;
        string initFile = GetProprsPath(load ? schCfg.LoadProprs : Common.IsEmpty(listName) ? schCfg.SaveProprs : listName, true);
        if (Common.OpenSaveFile(load, ref initDir, Common.GetFilter("Свойства|*.prs", "Всё что есть|*.*"), ref initFile, "Выберите свойства"))
        {
            schCfg.PropersFolder = initDir;
            config.LastProperties = initFile;
            if (load) PreferencesBase.SetFileName(ref schCfg.LoadProprs, initFile, "Selected", initDir, "prs", true, ClockReason.LoadProprs);
            else PreferencesBase.SetFileName(ref schCfg.SaveProprs, initFile, "Selected", initDir, "prs", false, ClockReason.SaveProprs);
        }
    }

    static void OpenTextFile(string filePath)
    {
        if (!Common.IsEmpty(filePath) && File.Exists(filePath)) Process.Start(config.TextEditorPath, '"' + filePath + '"');
    }
    static void ShowControlPanel(string panel) { Process.Start("control.exe", panel); }

    /// <summary>
    /// Headers pass unchanged; a property that cannot be read gives null and is skipped by
    /// BuildProperties.
    /// </summary>
    static string BuildProperty(string name)
    {
        if (name[0] == '[') return name;
        string value = Common.GetPropertyAsString(preferences, name);
        if (value == null) return null;
        return name + ": " + value;
    }
    static void BuildProperties()
    {
        listNameValues.Clear();
        StringEnumerator enumerator = listProperties.GetEnumerator();
        while (enumerator.MoveNext())
        {
            string item = BuildProperty(enumerator.Current);
            if (item != null) listNameValues.Add(item);
        }
    }

    /// <summary>
    /// Applies "name: value" lines split at the first colon; lines without a colon or ending in one
    /// are skipped. The clock look is reset afterwards since colours may have changed.
    /// </summary>
    static void AssignProperties()
    {
        if (listNameValues.Count == 0) { InfoForm.Show("Нет данных для загрузки"); return; }
        Common.TestValueForSpace = true;
        StringEnumerator enumerator = listNameValues.GetEnumerator();
        while (enumerator.MoveNext())
        {
            string item = enumerator.Current;
            int i = item.IndexOf(':');
            if (i >= 0 && i < item.Length - 1) Common.SetProperty(preferences, Common.Substring(item, i), item.Substring(i + 1));
        }
        SetClockBack(0);
    }

    /// <summary>
    /// Prepares the editor of the selected grid item: its folder, dialog title and filter, or
    /// folder picker text. Leaving a file-type item pops back to the directory saved before it;
    /// each change of folder pushes the old one.
    /// </summary>
    static void SetupCurrentDirectory(string newName, bool resetFolder)
    {
        ClockConfig cfg = config;
        string folder = null;
        string type = null;
        string title = null;
        string description = null;
        if (Local.IsUserSounds(newName))
        {
            description = string.Format("Выберите каталог пользовательских мелодий, текущий:\n{0}", cfg.SoundsFolder);
            folder = cfg.SoundsFolder;
        }
        else if (Local.IsSystemMedia(newName))
        {
            description = string.Format("Выберите каталог системных мелодий, текущий:\n{0}", cfg.SysSoundsDir);
            folder = cfg.SysSoundsDir;
        }
        else if (Local.IsIconFile(newName))
        {
            title = "Выберите изображение"; type = Common.ImgsFilter; folder = cfg.IconFolder;
        }
        else if (Local.IsImageFile(newName))
        {
            title = "Выберите изображение"; type = Common.ImgsFilter; folder = cfg.ImageFolder;
        }
        else if (LocalBase.IsUserSoundsItem(newName))
        {
            title = "Мелодия …"; type = Common.SndsFilter; folder = cfg.SoundsFolder;
        }
        else if (LocalBase.IsSystemMediaItem(newName))
        {
            title = "Мелодия …"; type = Common.SndsFilter; folder = cfg.SysSoundsDir;
        }
        else if (Local.IsSchemesFile(newName))
        {
            type = "Схемы|*.cfg"; title = "Выберите схему"; folder = schemes.SchemesFolder;
        }
        else if (Local.IsEditorFile(newName))
        {
            type = "Программы|*.exe;*.lnk"; title = "Выберите программу"; folder = cfg.TextEditorFolder; if (Common.IsEmpty(folder)) folder = Config.ApplicationPath;
        }
        else if (Local.IsPlayListFile(newName))
        {
            type = "Списки проигрывания|*.m3u;*.pls"; title = "Выберите список проигрывания"; folder = cfg.GetPlaylistsFolder();
        }
        if (resetFolder && prevDirs.Count != 0)
            Directory.SetCurrentDirectory((string)prevDirs.Pop());
        if (!Common.IsEmpty(folder))
        {
            string oldFolder = Directory.GetCurrentDirectory();
            if (oldFolder != folder) prevDirs.Push(oldFolder);
            Directory.SetCurrentDirectory(Common.TestForDirectory(folder));
            if (title != null) FilePathEditor.SetDialogValues(title, Common.GetFilter(type, "Всё что есть|*.*"), folder);
            if (description != null) { FolderPathEditor.Description = description; FolderPathEditor.SelectedPath = folder; }
        }
    }

    /// <summary>
    /// Directories to return to when leaving file-type grid items, most recent on top.
    /// </summary>
    static Stack prevDirs = new Stack();

    /// <summary>
    /// Follows the grid selection to show live previews. The old item decides folder reset, hidden
    /// culture pickers and hidden previews; the new one decides folders, culture pickers, clock
    /// looks, calendar, previews, opacity and sound samples. Focus goes back to the preferences
    /// form at the end.
    /// </summary>
    void PropertyForm_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs ea)
    {
        GridItem oldItem = ea.OldSelection;
        GridItem newItem = gridItem = ea.NewSelection;
        if (oldItem == null || newItem == null || ReferenceEquals(oldItem, newItem)) return;
        ClockConfig cfg = config;
        string oldName = oldItem.Label;
        GridItem oldParent = oldItem.Parent;
        string oldCategory = oldParent != null ? oldParent.Label : null;
        soundPlayer.Close();
        bool resetFolder = LocalBase.IsUserSoundsItem(oldName) || LocalBase.IsSystemMediaItem(oldName) || Local.IsEditorFile(oldName) || Local.IsIconFile(oldName) || Local.IsImageFile(oldName) || Local.IsPlayListFile(oldName) || Local.IsSchemesFile(oldName);
        if (Local.IsCurrentCulture(oldName)) currCulture.Visible = false;
        else if (Local.IsSpecificCulture(oldName)) specCulture.Visible = false;
        string newName = newItem.Label;
        GridItem newParent = newItem.Parent;
        string newCategory = newParent != null ? newParent.Label : null;
        SetupCurrentDirectory(newName, resetFolder);
        if (Local.IsCurrentCulture(newName)) SetCurrCulture(true);
        else if (Local.IsSpecificCulture(newName)) SetSpecCulture(true);
        if (LocalBase.IsForAlarm(newName)) SetAlarmBack();
        else if (LocalBase.IsForAlarm(oldName)) SetClockBack(0);
        if (LocalBase.ForCapsLock(newName)) SetClockBack(2);
        else if (LocalBase.ForCapsLock(oldName)) SetClockBack(0);
        if (newName == "3a. Календарь" || newCategory == "3a. Календарь") ShowCalendar(true);
        if (LocalBase.IsInfoPart(newName, newCategory)) ShowInfoForDesign(true);
        else if (LocalBase.IsInfoPart(oldName, oldCategory)) ShowInfoForDesign(false);
        bool toAnimation = newName == "5c. Напоминалка. Анимация";
        bool fromAnimation = oldName == "5c. Напоминалка. Анимация";
        bool toAlarm = LocalBase.IsAlarmPart(newName, newCategory);
        bool fromAlarm = LocalBase.IsAlarmPart(oldName, oldCategory);
        // The alarm preview hides when leaving alarm items and shows when entering them; the
        // animation item replays the animated show when AlarmAnimate is set.
        if (fromAlarm && !toAlarm || fromAnimation) ShowAlarmForDesign(false, fromAnimation && cfg.AlarmAnimate);
        if (toAlarm && !fromAlarm || toAnimation) ShowAlarmForDesign(true, toAnimation && cfg.AlarmAnimate);
        if (Local.IsOpacityNoneActive(newName)) Opacity = cfg.OpacityNA;
        else if (Local.IsOpacityActive(newName) || Local.IsOpacityNoneActive(oldName)) Opacity = cfg.Opacity;
        if (Local.IsPlayAlarm(newName)) PlaySound(SoundPart.Alarm);
        else if (Local.IsPlayNewHour(newName)) PlaySound(SoundPart.NewHour);
        else if (Local.IsPlayNewHalf(newName)) PlaySound(SoundPart.NewHalf);
        else if (Local.IsPlayQuarter(newName)) PlaySound(SoundPart.Quarter);
        else if (Local.IsSysAlarm(newName)) PlaySound(cfg.SysAlarm, SoundPart.Alarm, true);
        else if (Local.IsSysNewHour(newName)) PlaySound(cfg.SysNewHour, SoundPart.Clock, true);
        else if (Local.IsSysNewHalf(newName)) PlaySound(cfg.SysNewHalf, SoundPart.Clock, true);
        else if (Local.IsSysQuarter(newName)) PlaySound(cfg.SysQuarter, SoundPart.Clock, true);
        else if (Local.IsUserAlarm(newName)) PlaySound(cfg.UsrAlarm, SoundPart.Alarm, false);
        else if (Local.IsUserNewHour(newName)) PlaySound(cfg.UsrNewHour, SoundPart.Clock, false);
        else if (Local.IsUserNewHalf(newName)) PlaySound(cfg.UsrNewHalf, SoundPart.Clock, false);
        else if (Local.IsUserQuarter(newName)) PlaySound(cfg.UsrQuarter, SoundPart.Clock, false);
        else if (LocalBase.IsDayName(newName)) ShowAlarmForm(Common.GetSpacedString(newName));
        else if (AlarmManager.ShownForm == null && cfg.DrawAlarms)
        {
            if (Local.IsToShowAlarms(newName) || Local.IsAllAlarms(newName) && cfg.AlarmOneColor) ShowAlarmForm(1, false);
        }
        if (!formPreferences.ContainsFocus) formPreferences.Focus();
    }

    /// <summary>
    /// Applies one changed setting, named by reason, to the object that uses it. Calendar reasons
    /// show the calendar first. Alarm colour reasons are ignored while DrawAlarms is off. reset
    /// refreshes the grid when a change altered other settings, and refresh repaints all forms.
    /// </summary>
    void AcceptChanges(byte reason)
    {
        Clock clock = MainForm.clock;
        PlayerControl player = mediaPlayer;
        ClockConfig cfg = config;
        InfoForm info = infoForm;
        SchemesConfig schCfg = schemes;
        ImageDrawer drawer = imageDrawer;
        AlarmMessageForm design = forDesign;
        ClockNotifyIcon icon = notifyIcon;
        MonthCalendarForm calendar = monthCalendar;
        if (reason >= ClockReason.CalendarFirst && reason <= ClockReason.CalendarLast) ShowCalendar(true);
        if (reason >= ClockReason.AlarmColorsF && reason <= ClockReason.AlarmColorsL && !cfg.DrawAlarms) return;
        bool reset = false;
        bool refresh = false;
        switch (reason)
        {
            case ClockReason.ShowTips: clock.ShowTips = cfg.ShowTips; break;
            case ClockReason.ShowTime: clock.ShowTime = cfg.ShowTime; break;
            case ClockReason.ShowDate: clock.ShowDate = cfg.ShowDate; break;
            case ClockReason.Localized: clock.Localized = cfg.Localized; break;
            case ClockReason.DrawBigs: clock.DrawBigs = cfg.DrawBigs; break;
            case ClockReason.DrawSmalls: clock.DrawSmalls = cfg.DrawSmalls; break;
            case ClockReason.DrawHands: clock.DrawHands = cfg.DrawHands; break;
            case ClockReason.DotsOnRound: clock.DotsOnRound = cfg.DotsOnRound; break;
            case ClockReason.ShiftByX: clock.ShiftByX = cfg.ShiftByX; break;
            case ClockReason.ShiftByY: clock.ShiftByY = cfg.ShiftByY; break;
            case ClockReason.ShiftDots: clock.ShiftDots = cfg.ShiftDots; break;
            case ClockReason.AllBack: clock.AllBack = cfg.AllBack; break;
            case ClockReason.OneBack: clock.OneBack = cfg.OneBack; break;
            case ClockReason.HourBack: clock.HourBack = cfg.HourBack; break;
            case ClockReason.SecondBack: clock.SecondBack = cfg.SecondBack; break;
            case ClockReason.MinuteBack: clock.MinuteBack = cfg.MinuteBack; break;
            case ClockReason.SmallCircle: clock.SmallCircle = cfg.SmallCircle; break;
            case ClockReason.DeltaHands: clock.DeltaHands = cfg.DeltaHands; break;
            case ClockReason.SmoothDots: clock.SmoothDots = cfg.SmoothDots; break;
            case ClockReason.SmoothEdge: clock.SmoothEdge = cfg.SmoothEdge; break;
            case ClockReason.SmoothName: clock.SmoothName = cfg.SmoothName; break;
            case ClockReason.SmoothHand: clock.SmoothHand = cfg.SmoothHand; break;
            case ClockReason.DrawBorder: clock.DrawBorder = cfg.DrawBorder; break;
            case ClockReason.EdgesWidth: clock.EdgesWidth = cfg.EdgesWidth; break;
            case ClockReason.BorderWidth: clock.BorderWidth = cfg.BorderWidth; break;
            case ClockReason.DrawSecHand: clock.DrawSecHand = cfg.DrawSecHand; break;
            case ClockReason.DotsColor: clock.DotsColor = cfg.DotsColor; break;
            case ClockReason.BigsColor: clock.BigsColor = cfg.BigsColor; break;
            case ClockReason.Opacity: Opacity = cfg.Opacity; break;
            case ClockReason.OpacityNA: Opacity = cfg.OpacityNA; break;
            case ClockReason.Transparent:
                Color transparent = cfg.Transparent;
                TransparencyKey = transparent != Color.Transparent ? transparent : Color.Empty;
                break;
            case ClockReason.BackColor:
                clock.BackColor = cfg.BackColor;
                // Reads the colour back so config keeps what the clock accepted.
                cfg.BackColor = clock.BackColor;
                break;
            case ClockReason.HourColor: clock.HourColor = cfg.HourColor; break;
            case ClockReason.MinuteColor: clock.MinuteColor = cfg.MinuteColor; break;
            case ClockReason.SecondColor: clock.SecondColor = cfg.SecondColor; break;
            case ClockReason.BorderColor: clock.BorderColor = cfg.BorderColor; break;
            case ClockReason.BorderAlpha: clock.BorderAlpha = cfg.BorderAlpha; break;
            case ClockReason.BackAlarm: SetAlarmBack(); break;
            case ClockReason.CapsLock: SetClockBack(2); break;
            case ClockReason.CommonTips: SetClockTips(); break;
            case ClockReason.ShowClock: ShowClock(); break;
            case ClockReason.OnStartUp: TestStartUp(false); break;
            case ClockReason.RoundEdge: SetClockRegion(); break;
            case ClockReason.KeepRatio:
                if (cfg.KeepRatio) SaveProportion(ClientSize);
                break;
            case ClockReason.KeepSquare:
                AdjustSize();
                reset = true;
                break;
            case ClockReason.CalTitleBack: calendar.TitleBack = cfg.CalTitleBack; break;
            case ClockReason.CalTitleFore: calendar.TitleFore = cfg.CalTitleFore; break;
            case ClockReason.CalTrailFore: calendar.TrailFore = cfg.CalTrailFore; break;
            case ClockReason.CalBackColor: calendar.Background = cfg.CalBackColor; break;
            case ClockReason.CalForeColor: calendar.Foreground = cfg.CalForeColor; break;
            case ClockReason.CalLeftWeeks: calendar.WeekNumber = cfg.CalLeftWeeks; break;
            case ClockReason.BoldNextDays: calendar.BoldedDays = cfg.BoldNextDays; break;
            case ClockReason.PCloseButton: calendar.ShowButton = cfg.PCloseButton; break;
            case ClockReason.MonthBounds: calendar.EdgesColor = cfg.MonthBounds; break;
            case ClockReason.MonthOpacity: calendar.Opacity = cfg.MonthOpacity; break;
            case ClockReason.LeadCalendar: calendar.LeadIt = cfg.LeadCalendar; break;
            case ClockReason.AlignCalendar: calendar.CaptureIt = cfg.AlignCalendar; break;
            case ClockReason.LeadCaptured: AlwaysLeadingForm.LeadThem = cfg.LeadCaptured; break;
            case ClockReason.LeadAllForms: AlwaysLeadingForm.LeadAlways = cfg.LeadAllForms; break;
            case ClockReason.CaptureForms: CapturedForm.CaptureThem = cfg.CaptureForms; break;
            case ClockReason.DeltaCapture: CapturedForm.DeltaCapture = cfg.DeltaCapture; break;
            case ClockReason.DeltaGrid: CapturedForm.DeltaGrid = cfg.DeltaGrid; break;
            case ClockReason.CaptureClock: CaptureIt = cfg.CaptureClock; break;
            case ClockReason.ClockToLines: AlignToGrid = cfg.ClockToLines; break;
            case ClockReason.ClockToScreen: AlignToScreen = cfg.ClockToScreen; break;
            case ClockReason.AlignByGrid: CapturedForm.AlignByGrid = cfg.AlignByGrid; break;
            case ClockReason.AlignByClock: CapturedForm.AlignByMain = cfg.AlignByClock; break;
            case ClockReason.AlignByForms: CapturedForm.AlignByForms = cfg.AlignByForms; break;
            case ClockReason.AlignByScreen: CapturedForm.AlignByScreen = cfg.AlignByScreen; break;
            case ClockReason.AlarmOneBounds: AlarmManager.SameBounds = cfg.AlarmOneBounds; break;
            case ClockReason.AlarmCheckType: AlarmManager.AlarmCheckType = Common.ToFlatStyle(cfg.AlarmCheckType); break;
            case ClockReason.AlarmBoxType: AlarmManager.AlarmBoxType = Common.ToBorderStyle(cfg.AlarmBoxType); break;
            case ClockReason.ShowSigns: AlarmManager.ShowSigns = cfg.ShowSigns; break;
            case ClockReason.OpenSign: AlarmManager.OpenSign = cfg.OpenSign; break;
            case ClockReason.SoundSign: AlarmManager.SoundSign = cfg.SoundSign; break;
            case ClockReason.AnywaySign: AlarmManager.AnywaySign = cfg.AnywaySign; break;
            case ClockReason.LeadAlarms: AlarmManager.LeadAlarms = cfg.LeadAlarms; break;
            case ClockReason.AlarmColors: SetAlarmFormsColors(); break;
            case ClockReason.AlarmText: SetAlarmMessageParts(); break;
            case ClockReason.CalendarColor: SetAlarmCalendarColors(); break;
            case ClockReason.AlarmTimeOver: AlarmMessageForm.TimeOver = cfg.AlarmTimeOver; break;
            case ClockReason.PriorTime: AlarmInfo.PriorTime = cfg.PriorTime; break;
            case ClockReason.RoundTime: AlarmInfo.RoundTime = cfg.RoundTime; break;
            case ClockReason.TimePlusA: AlarmInfo.TimePlusA = cfg.TimePlusA; break;
            case ClockReason.TimePlusB: AlarmInfo.TimePlusB = cfg.TimePlusB; break;
            case ClockReason.TimePlusC: AlarmInfo.TimePlusC = cfg.TimePlusC; break;
            case ClockReason.TimePlusD: AlarmInfo.TimePlusD = cfg.TimePlusD; break;
            case ClockReason.AlarmInfoBack: design._InfoBack = cfg.AlarmInfoBack; break;
            case ClockReason.AlarmInfoText: design._InfoText = cfg.AlarmInfoText; break;
            case ClockReason.AlarmInfoFont: design._InfoFont = cfg.AlarmInfoFont; break;
            // The base font is read when an alarm form is built, so the preview is hidden, rebuilt
            // and shown again.
            case ClockReason.AlarmBaseFont:
                AlarmMessageForm.BaseFont = cfg.AlarmBaseFont;
                ShowAlarmForDesign(false);
                CreateAlarmForDesign();
                ShowAlarmForDesign(true);
                break;
            case ClockReason.AlarmBack: design._Background = cfg.AlarmBack; break;
            case ClockReason.AlarmFore: design._Foreground = cfg.AlarmFore; break;
            case ClockReason.AlarmNowText: design._NowText = cfg.AlarmNowText; break;
            case ClockReason.AlarmForText: design._ForText = cfg.AlarmForText; break;
            case ClockReason.AlarmMinText: design._MinText = cfg.AlarmMinText; break;
            case ClockReason.AlarmOpacity: design._Opacity = cfg.AlarmOpacity; break;
            case ClockReason.AlarmBounds: design._EdgesColor = cfg.AlarmBounds; break;
            case ClockReason.AlarmCheck: design._CheckStyle = Common.ToFlatStyle(cfg.AlarmCheck); break;
            case ClockReason.AlarmButton: design._ButtonStyle = Common.ToFlatStyle(cfg.AlarmButton); break;
            case ClockReason.TextBorder: design._TextBorder = Common.ToBorderStyle(cfg.TextBorder); break;
            case ClockReason.AlarmBorder: design._FormBorder = Common.ToFormBorderStyle(cfg.AlarmBorder); break;
            case ClockReason.BackColors:
                SetColoring();
                refresh = true;
                break;
            case ClockReason.MonthBorder: calendar.FormBorder = Common.ToFormBorderStyle(cfg.MonthBorder); break;
            case ClockReason.SwapButtons:
                AlarmManager.SwapButtons = cfg.SwapButtons;
                design.PlaceButtons(cfg.SwapButtons);
                break;
            case ClockReason.CommonAlarm: design._FromCommon = cfg.CommonAlarm; break;
            case ClockReason.SystemAlarm: design._FromSystem = cfg.SystemAlarm; break;
            case ClockReason.GradientAlarm: design._InGradient = cfg.GradientAlarm; break;
            case ClockReason.Gradiented: AlarmManager.GradientBack = cfg.Gradiented; break;
            case ClockReason.SystemDays: AlarmManager.ColorsSystem = cfg.SystemDays; break;
            case ClockReason.CommonDays: AlarmManager.ColorsCommon = cfg.CommonDays; break;
            case ClockReason.ClearPast: AlarmManager.ClearPast = cfg.ClearPast; break;
            case ClockReason.KeepAlarms: AlarmManager.KeepAlarms = cfg.KeepAlarms; break;
            case ClockReason.AlarmTips: AlarmManager.ToolTips = cfg.AlarmTips; break;
            case ClockReason.TimeFormat: AlarmManager.TimeFormat = cfg.TimeFormat; break;
            case ClockReason.NameInAlarm: AlarmManager.NameInAlarm = cfg.NameInAlarm; break;
            case ClockReason.AnywayCheck: AlarmManager.AnywayCheck = cfg.AnywayCheck; break;
            case ClockReason.AnywayText: AlarmManager.AnywayText = cfg.AnywayText; break;
            case ClockReason.BeginInText: AlarmManager.BeginInText = cfg.BeginInText; break;
            case ClockReason.ThickBorder: AlarmManager.ThickBorder = cfg.ThickBorder; break;
            case ClockReason.MaximumAlarms: AlarmManager.MaximumAlarms = cfg.MaximumAlarms; break;
            case ClockReason.MinimumAlarms: AlarmManager.MinimumAlarms = cfg.MinimumAlarms; break;
            case ClockReason.ThisDaysBack: AlarmManager.ThisDaysBack = cfg.ThisDaysBack; break;
            case ClockReason.TomorrowBack: AlarmManager.TomorrowBack = cfg.TomorrowBack; break;
            case ClockReason.EveryDayBack: AlarmManager.EveryDayBack = cfg.EveryDayBack; break;
            case ClockReason.PastDaysBack: AlarmManager.PastDaysBack = cfg.PastDaysBack; break;
            case ClockReason.SomeDaysBack: AlarmManager.SomeDaysBack = cfg.SomeDaysBack; break;
            case ClockReason.HoliDaysBack: AlarmManager.HoliDaysBack = cfg.HoliDaysBack; break;
            case ClockReason.WorkDaysBack: AlarmManager.WorkDaysBack = cfg.WorkDaysBack; break;
            case ClockReason.MessagesBack: AlarmManager.MessagesBack = cfg.MessagesBack; break;
            case ClockReason.MessagesText: AlarmManager.MessagesText = cfg.MessagesText; break;
            case ClockReason.PriorMinText: AlarmManager.PriorMinText = cfg.PriorMinText; break;
            case ClockReason.InfoGradient: info._InGradient = cfg.InfoGradient; break;
            case ClockReason.CommonInfo: info._FromCommon = cfg.CommonInfo; break;
            case ClockReason.SystemInfo: info._FromSystem = cfg.SystemInfo; break;
            case ClockReason.InfoFont:
                info._InfoFont = cfg.InfoFont;
                if (cfg.SameTextFont) AlarmManager.SetTextsFont();
                break;
            // Own and same text font exclude each other in AlarmManager, so the other flag is read
            // back and the grid refreshed.
            case ClockReason.OwnTextFont:
                AlarmManager.OwnTextFont = cfg.OwnTextFont;
                cfg.SameTextFont = AlarmManager.SameTextFont;
                reset = true;
                break;
            case ClockReason.SameTextFont:
                AlarmManager.SameTextFont = cfg.SameTextFont;
                cfg.OwnTextFont = AlarmManager.OwnTextFont;
                reset = true;
                break;
            case ClockReason.AlarmsTextFont: AlarmManager.AlarmsTextFont = cfg.AlarmsTextFont; break;
            case ClockReason.InfoMsgBack: info._InfoBack = cfg.InfoMsgBack; break;
            case ClockReason.InfoMsgText: info._InfoText = cfg.InfoMsgText; break;
            case ClockReason.InfoBounds: info._EdgesColor = cfg.InfoBounds; break;
            case ClockReason.InfoDlgBack: info._Background = cfg.InfoDlgBack; break;
            case ClockReason.InfoDlgText: info._Foreground = cfg.InfoDlgText; break;
            case ClockReason.InfoCommon:
                info._FormBorder = Common.ToFormBorderStyle(cfg.InfoBorder);
                info._TextBorder = Common.ToBorderStyle(cfg.MessageEdge);
                info._ButtonStyle = Common.ToFlatStyle(cfg.InfoButton);
                info._Opacity = cfg.InfoOpacity;
                break;
            case ClockReason.PlayAlarm: PlaySound(SoundPart.Alarm); break;
            case ClockReason.PlayNewHour: PlaySound(SoundPart.NewHour); break;
            case ClockReason.PlayNewHalf: PlaySound(SoundPart.NewHalf); break;
            case ClockReason.PlayQuarter: PlaySound(SoundPart.Quarter); break;
            case ClockReason.SysAlarm: PlaySound(cfg.SysAlarm, SoundPart.Alarm, true); break;
            case ClockReason.SysNewHour: PlaySound(cfg.SysNewHour, SoundPart.Clock, true); break;
            case ClockReason.SysNewHalf: PlaySound(cfg.SysNewHalf, SoundPart.Clock, true); break;
            case ClockReason.SysQuarter: PlaySound(cfg.SysQuarter, SoundPart.Clock, true); break;
            case ClockReason.UsrAlarm: PlaySound(cfg.UsrAlarm, SoundPart.Alarm, false); break;
            case ClockReason.UsrNewHour: PlaySound(cfg.UsrNewHour, SoundPart.Clock, false); break;
            case ClockReason.UsrNewHalf: PlaySound(cfg.UsrNewHalf, SoundPart.Clock, false); break;
            case ClockReason.UsrQuarter: PlaySound(cfg.UsrQuarter, SoundPart.Clock, false); break;
            case ClockReason.RotateSchemes:
                if (SetRotateScheme(true)) reset = true;
                break;
            case ClockReason.SaveScheme:
                GetPreferences();
                SaveConfig(schCfg.SaveScheme);
                break;
            case ClockReason.LoadScheme:
                if (LoadConfig(schCfg.LoadScheme))
                {
                    GetPreferences();
                    SetPreferences();
                    reset = true;
                }
                break;
            case ClockReason.SaveProprs: SaveProperties(schCfg.SaveProprs); break;
            case ClockReason.LoadProprs:
                LoadProperties(schCfg.LoadProprs);
                reset = true;
                break;
            case ClockReason.ClipTop:
                drawer.ClipTop = cfg.ClipTop;
                SetFitRectangle();
                break;
            case ClockReason.ClipLeft:
                drawer.ClipLeft = cfg.ClipLeft;
                SetFitRectangle();
                break;
            case ClockReason.ClipRight:
                drawer.ClipRight = cfg.ClipRight;
                SetFitRectangle();
                break;
            case ClockReason.ClipSides:
                drawer.ClipSides = cfg.ClipSides;
                SetFitRectangle();
                break;
            case ClockReason.ClipBottom:
                drawer.ClipBottom = cfg.ClipBottom;
                SetFitRectangle();
                break;
            case ClockReason.DrawImage: drawer.UseIt = cfg.DrawImage; break;
            case ClockReason.DrawType:
                drawer.FillType = cfg.DrawType;
                SetIconDrawType();
                AdjustSize();
                break;
            case ClockReason.ImageFile: SetClockBackImage(); break;
            case ClockReason.SysTrayIcon: ShowSysTrayIcon(); break;
            case ClockReason.IconBack: icon.BackColor = cfg.IconBack; break;
            case ClockReason.IconBorder: icon.BorderColor = cfg.IconBorder; break;
            case ClockReason.IconHour: icon.HourColor = cfg.IconHour; break;
            case ClockReason.IconMinute: icon.MinuteColor = cfg.IconMinute; break;
            case ClockReason.IconSecond: icon.SecondColor = cfg.IconSecond; break;
            case ClockReason.NameInIcon: icon.NameInIcon = cfg.NameInIcon; break;
            case ClockReason.IconTime: icon.ShowTime = cfg.IconTime; break;
            case ClockReason.IconDate: icon.ShowDate = cfg.IconDate; break;
            case ClockReason.IconLocalized: icon.Localized = cfg.IconLocalized; break;
            case ClockReason.IconFillShape: icon.FillShape = cfg.IconFillShape; break;
            case ClockReason.IconSmoothing: icon.Smoothing = cfg.IconSmoothing; break;
            case ClockReason.IconDrawBorder: icon.DrawBorder = cfg.IconDrawBorder; break;
            case ClockReason.IconDrawSecond: icon.DrawSecond = cfg.IconDrawSecond; break;
            case ClockReason.IconDrawHands: icon.DrawHands = cfg.IconDrawHands; break;
            case ClockReason.IconDrawCentre: icon.DrawCentre = cfg.IconDrawCentre; break;
            case ClockReason.IconDraw: icon.BackType = Common.ToBackType(cfg.IconDraw); break;
            case ClockReason.IconDrawImage: icon.DrawImage = cfg.IconDrawImage; break;
            case ClockReason.IconLineColor: icon.LineColor = cfg.IconLineColor; break;
            case ClockReason.DigitsInIcon: SetDigitsInIcon(); break;
            case ClockReason.IconTextFont: icon.TextFont = cfg.IconTFont; break;
            case ClockReason.IconTextColor: icon.TextColor = cfg.IconTColor; break;
            case ClockReason.IconHourColor: icon.HourBrush = cfg.IconHColor; break;
            case ClockReason.IconImage:
                if (!cfg.IconSameImage) SetIconBackImage();
                break;
            case ClockReason.IconDrawType: SetIconDrawType(); break;
            case ClockReason.IconSameImage: SetIconBackImage(); break;
            case ClockReason.CurrCulture: SetCurrentCulture(); break;
            case ClockReason.SpecCulture: SetSpecificCulture(); break;
            case ClockReason.WhatCulture: clock.WhatCulture = cfg.WhatCulture; break;
            case ClockReason.DrawName: clock.DrawName = cfg.DrawName; break;
            case ClockReason.UseStamps: clock.UseStamps = cfg.UseStamps; break;
            case ClockReason.TimeStamp: clock.TimeStamp = cfg.TimeStamp; break;
            case ClockReason.DateStamp: clock.DateStamp = cfg.DateStamp; break;
            case ClockReason.GapForNameX: clock.GapForNameX = cfg.GapForNameX; break;
            case ClockReason.GapForNameY: clock.GapForNameY = cfg.GapForNameY; break;
            case ClockReason.WhatTheName: clock.WhatTheName = cfg.WhatTheName; break;
            case ClockReason.NameFont: clock.NameFont = cfg.NameFont; break;
            case ClockReason.NameInTip: clock.NameInTip = cfg.NameInTip; break;
            case ClockReason.ShadowX: clock.ShadowX = cfg.ShadowX; break;
            case ClockReason.ShadowY: clock.ShadowY = cfg.ShadowY; break;
            case ClockReason.DrawShadow: clock.DrawShadow = cfg.DrawShadow; break;
            case ClockReason.NameOnGlass: clock.NameOnGlass = cfg.NameOnGlass; break;
            case ClockReason.NameAlignment: clock.NameAlignment = cfg.NameAlignment; break;
            case ClockReason.NameColorFore: clock.NameColorFore = cfg.NameColorFore; break;
            case ClockReason.NameColorBack: clock.NameColorBack = cfg.NameColorBack; break;
            case ClockReason.ShiftHour: SetNewAlarms(); break;
            case ClockReason.ClockName:
                Common.ClockName = cfg.ClockName;
                clock.SetToolTip();
                break;
            case ClockReason.ShiftedAlarms: AlarmInfo.ShiftedAlarms = cfg.ShiftedAlarms; break;
            case ClockReason.FillDigits: clock.FillDigits = cfg.FillDigits; break;
            case ClockReason.DigitColor: clock.DigitColor = cfg.DigitColor; break;
            case ClockReason.ColonColor: clock.ColonColor = cfg.ColonColor; break;
            case ClockReason.GradColor1: clock.GradColor1 = cfg.GradColor1; break;
            case ClockReason.GradColor2: clock.GradColor2 = cfg.GradColor2; break;
            case ClockReason.EdgesColor: clock.EdgesColor = cfg.EdgesColor; break;
            case ClockReason.EdgesAlpha: clock.EdgesAlpha = cfg.EdgesAlpha; break;
            case ClockReason.DigitsBorder: clock.DigitsBorder = cfg.DigitsBorder; break;
            case ClockReason.VerticalGrad: clock.VerticalGrad = cfg.VerticalGrad; break;
            case ClockReason.FullSizeGrad: clock.FullSizeGrad = cfg.FullSizeGrad; break;
            case ClockReason.DigitalPath:
                if (cfg.DigitalClock) CreateDigitalRegions(true);
                break;
            case ClockReason.DigitalClock: SwitchDigital(true); break;
            case ClockReason.PlayerPlace: PlacePlayer(); break;
            case ClockReason.MusicVolume: SetMusicVolume(); break;
            case ClockReason.PlayerFormat:
                SetPlayerPreferences(false);
                player.Invalidate();
                break;
            case ClockReason.RepeatedList: player.Repeated = cfg.RepeatedList; break;
            case ClockReason.SortPlayList: player.SortList = cfg.SortPlayList; break;
            case ClockReason.ShuffledList: player.Shuffled = cfg.ShuffledList; break;
            case ClockReason.ShowPlayList: clock.PlayListInTitle = cfg.ShowPlayList; break;
            case ClockReason.TipMaxCount: player.CountInTitle = cfg.TipMaxCount; break;
            case ClockReason.SortSongNames:
                if (cfg.SortSongNames) SortTheList();
                break;
            case ClockReason.ShuffledNames:
                if (cfg.ShuffledNames) ShuffleList();
                break;
            case ClockReason.SelfDrawnMenu: SetupSelfDrawnMenu(false); break;
            case ClockReason.WatchHotKey: RegisterWatchHotKey(); break;
            case ClockReason.CDRomHotKey: RegisterCDRomHotKey(); break;
            case ClockReason.PauseHotKey: RegisterPauseHotKey(); break;
        }
        if (reset) ResetPreferences();
        if (refresh) ExtendedForm.RefreshAll();
    }

    /// <summary>
    /// Item height, self-drawn mode and system font are set only at startup, before any menu
    /// exists; colours and font can change at any time.
    /// </summary>
    static void SetupSelfDrawnMenu(bool init)
    {
        ClockConfig cfg = config;
        if (init)
        {
            MenuItemEx.ItemHeight = cfg.MenuItemHeight;
            MenuItemEx.SelfDrawnMenu = cfg.SelfDrawnMenu;
            MenuItemEx.SystemMenuFont = cfg.SystemMenuFont;
        }
        MenuItemEx.SystemColor = cfg.SystemMenu;
        MenuItemEx.CommonColor = cfg.CommonMenu;
        MenuItemEx.GradientSet = cfg.MenuIsGrad;
        MenuItemEx.MenuBlack = cfg.MenuBlackPlus;
        MenuItemEx.MenuLight = cfg.MenuLightPlus;
        MenuItemEx.BlackGrad = cfg.MenuBlackGrad;
        MenuItemEx.LightGrad = cfg.MenuLightGrad;
        MenuItemEx.MenuColor = cfg.MenuBaseColor;
        MenuItemEx.ItemsFont = cfg.SelfDrawnFont;
    }

    /// <summary>
    /// Moves a form that overlaps the visible preferences window to its right when it fits within
    /// the working area width, else to its left, else leaves it. With preferences ending at 700 and
    /// a form 300 wide on a 1920-wide area, X becomes 700.
    /// </summary>
    public static void TestForPreferencesBounds(Form form)
    {
        if (formPreferences.Visible)
        {
            Rectangle bounds = form.Bounds;
            Rectangle prefBounds = formPreferences.Bounds;
            Rectangle cross = Rectangle.Intersect(prefBounds, bounds);
            if (!Common.IsEmpty(cross))
            {
                int width = bounds.Width;
                Rectangle area = SystemInformation.WorkingArea;
                if (prefBounds.Right + width <= area.Width) bounds.X = prefBounds.Right;
                else if (prefBounds.Left - width > 0) bounds.X = prefBounds.Left - width;
                else return;
                form.Bounds = bounds;
            }
        }
    }

    static CulturesForm currCulture;
    static CulturesForm specCulture;
    void SpecCultureSelected(object sender, EventArgs ea)
    {
        PreferencesBase.SetCultureInfo(ref config.SpecCulture, specCulture.CultureInfo, ClockReason.SpecCulture);
        ResetPreferences();
    }

    void CurrCultureSelected(object sender, EventArgs ea)
    {
        PreferencesBase.SetCultureInfo(ref config.CurrCulture, currCulture.CultureInfo, ClockReason.CurrCulture);
        ResetPreferences();
    }

    /// <summary>
    /// Creates the label culture picker once, hidden; showing it hides the general picker so only
    /// one is open.
    /// </summary>
    void SetSpecCulture(bool show)
    {
        ClockConfig cfg = config;
        if (!Common.IsValid(specCulture))
        {
            specCulture = new CulturesForm(this, "Язык надписи", cfg.RectSpecCulture);
            specCulture.InfoSelected += SpecCultureSelected;
            if (cfg.specCultureWidth != 0) specCulture.LastColumnWidth = cfg.specCultureWidth;
        }
        if (show)
        {
            specCulture.CultureInfo = cfg.SpecCulture;
            TestForPreferencesBounds(specCulture);
            if (specCulture.Visible) specCulture.Activate();
            else { specCulture.Visible = true; currCulture.Visible = false; }
        }
    }

    /// <summary>
    /// Creates the general culture picker once, hidden; showing it hides the label picker.
    /// </summary>
    void SetCurrCulture(bool show)
    {
        ClockConfig cfg = config;
        if (!Common.IsValid(currCulture))
        {
            currCulture = new CulturesForm(this, "Общий язык", cfg.RectCurrCulture);
            currCulture.InfoSelected += CurrCultureSelected;
            if (cfg.currCultureWidth != 0) currCulture.LastColumnWidth = cfg.currCultureWidth;
        }
        if (show)
        {
            currCulture.CultureInfo = cfg.CurrCulture;
            TestForPreferencesBounds(currCulture);
            if (currCulture.Visible) currCulture.Activate();
            else { currCulture.Visible = true; specCulture.Visible = false; }
        }
    }

    /// <summary>
    /// Applies the label culture and sets WhatCulture to the specific choice, with the clock's
    /// IsInitiated flag off meanwhile.
    /// </summary>
    static void SetSpecificCulture()
    {
        ClockConfig cfg = config;
        Clock clock = MainForm.clock;
        clock.IsInitiated = false;
        clock.SpecCulture = cfg.SpecCulture;
        PreferencesBase.SetCulture(ref cfg.WhatCulture, Culture.Некоторый, ClockReason.WhatCulture);
        specCulture.CultureInfo = cfg.SpecCulture;
        clock.IsInitiated = true;
    }

    /// <summary>
    /// Sets formatting and UI culture of the UI thread.
    /// </summary>
    static void SetCurrentCulture()
    {
        ClockConfig cfg = config;
        Thread.CurrentThread.CurrentCulture = cfg.CurrCulture;
        Thread.CurrentThread.CurrentUICulture = cfg.CurrCulture;
        currCulture.CultureInfo = cfg.CurrCulture;
        clock.SetToolTip();
    }
    /// <summary>
    /// Marks future, non-empty, enabled alarm dates in the calendar.
    /// </summary>
    static void SetCalendarDays(ArrayList alarms)
    {
        IEnumerator enumerator = alarms.GetEnumerator();
        ArrayList dates = new ArrayList();
        while (enumerator.MoveNext())
        {
            AlarmInfo alarm = (AlarmInfo)enumerator.Current;
            if (!alarm.IsEmpty && alarm.IsInFuture && alarm.UseIt) dates.Add(alarm.DTime);
        }
        monthCalendar.CalendarDays = dates;
    }
    void ShowCalendar(bool show) { ShowCalendar(show, false); }
    /// <summary>
    /// Creates the calendar once. Showing a hidden calendar fills its dates, sizes it and moves it
    /// clear of preferences; activate only matters when it is already visible.
    /// </summary>
    void ShowCalendar(bool show, bool activate)
    {
        CloseFullScreen();
        if (!Common.IsValid(monthCalendar))
        {
            monthCalendar = new MonthCalendarForm("Clock.NET", config.CalenLocation);
            SetCalendarColors();
            monthCalendar.ContextMenu = menuHelpMini;
        }
        if (show)
        {
            if (!monthCalendar.Visible)
            {
                SetCalendarDays(AlarmManager.Alarms);
                monthCalendar.AdjustSize();
                TestForPreferencesBounds(monthCalendar);
                monthCalendar.Visible = true;
                monthCalendar.Activate();
            }
            else
                if (activate) monthCalendar.Activate();
        }
    }

    static HelpAbout helpAbout;
    /// <summary>
    /// Creates the help window once, centred unless bounds were saved.
    /// </summary>
    void ShowHelpAbout(bool show)
    {
        CloseFullScreen();
        if (!Common.IsValid(helpAbout))
        {
            helpAbout = new HelpAbout("Clock.NET", "Clock Russian XP. v. 2.1.3.4\nCopyright © Иван Петров\nСтрана. Город. 01.2016");
            if (Common.IsEmpty(config.HelpBounds)) Common.CenterToScreen(helpAbout);
            else helpAbout.Bounds = config.HelpBounds;
        }
        if (show)
        {
            if (helpAbout.Visible) helpAbout.Activate(); else helpAbout.Show();
        }
    }

    /// <summary>
    /// Parameterless form for ThreadStart; it always opens the playlist dialog.
    /// </summary>
    static void LoadPlayList() { LoadPlayList(true); }

    /// <summary>
    /// Global hotkeys: the watch and CD keys are queued for the idle pass. The pause key acts at
    /// once: with Caps Lock it stops after the current item, otherwise it pauses or resumes; with
    /// no media active it queues a playlist load.
    /// </summary>
    protected override void WndProc(ref Message msg)
    {
        if (msg.Msg == WM_HOTKEY)
        {
            int wp = msg.WParam.ToInt32();
            if (wp == HOTKEY_WATCH) doSomeWork = new ThreadStart(ActivateWatch);
            else
                if (wp == HOTKEY_CDROM) doSomeWork = new ThreadStart(CDRomPlayer.TurnDoors);
                else
                    if (PlayingMedia) if (Console.CapsLock) StopPlaying(false, true); else PauseResume();
                    else doSomeWork = new ThreadStart(LoadPlayList);
        }
        base.WndProc(ref msg);
    }
    const int WM_SYSCOMMAND = 274;
    const int SC_SCREENSAVE = 61760;
    [DllImport("user32.dll")] public static extern int PostMessage(IntPtr hWnd, int nMsg, IntPtr wParam, IntPtr lParam);
    /// <summary>
    /// Posts a WM_SYSCOMMAND with SC_SCREENSAVE to start the screen saver.
    /// </summary>
    public static void RunScreenSaver()
    {
        PostMessage(new IntPtr(65535), WM_SYSCOMMAND, new IntPtr(SC_SCREENSAVE), IntPtr.Zero);
    }

    const int WM_HOTKEY = 786;
    const int HOTKEY_WATCH = 0;
    const int HOTKEY_CDROM = 1;
    const int HOTKEY_PAUSE = 2;
    const int MOD_ALT = 0x1;
    const int MOD_CONTROL = 0x2;
    const int MOD_SHIFT = 0x4;
    const int MOD_WIN = 0x8;
    const int MOD_NOREPEAT = 0x4000;
    /// <summary>
    /// The key and state actually registered for each hotkey id, compared against config to skip
    /// needless re-registration.
    /// </summary>
    static Keys CDRomHotKey;
    static Keys WatchHotKey;
    static Keys PauseHotKey;
    static bool CDRomUseKey;
    static bool WatchUseKey;
    static bool PauseUseKey;
    void RegisterWatchHotKey()
    {
        RegisterHotKey(HOTKEY_WATCH, ref config.WatchHotKey, ref config.WatchUseKey, ref WatchHotKey, ref WatchUseKey);
    }
    void RegisterCDRomHotKey()
    {
        RegisterHotKey(HOTKEY_CDROM, ref config.CDRomHotKey, ref config.CDRomUseKey, ref CDRomHotKey, ref CDRomUseKey);
    }
    void RegisterPauseHotKey()
    {
        RegisterHotKey(HOTKEY_PAUSE, ref config.PauseHotKey, ref config.PauseUseKey, ref PauseHotKey, ref PauseUseKey);
    }
    /// <summary>
    /// Acts only when config differs from what is registered: the old key is unregistered, then the
    /// new one is registered if enabled and set. Config's use flag is set to the real result, so a
    /// failed registration shows as off in the grid.
    /// </summary>
    void RegisterHotKey(int keyID, ref Keys hotKey, ref bool useKey, ref Keys registeredKey, ref bool registered)
    {
        bool sameKey = hotKey == registeredKey, sameUse = useKey == registered;
        if (!sameKey || !sameUse)
        {
            if (registered) if (UnregisterHotKey(this.Handle, keyID)) { registered = false; registeredKey = Keys.None; }
            if (useKey) if (hotKey != 0) if (RegisterHotKey(keyID, hotKey)) { registered = true; registeredKey = hotKey; }
            useKey = registered;
            ResetPreferences();
        }
    }
    [DllImport("User32.dll")] public static extern bool RegisterHotKey(IntPtr hWnd, int keyID, int mods, Keys vKey);
    [DllImport("User32.dll")] public static extern bool UnregisterHotKey(IntPtr hWnd, int keyID);
    /// <summary>
    /// HotKeyPrefx picks modifiers: 1 Win+Ctrl, 2 Win+Alt, 3 Win+Shift, 4 Win alone, any other
    /// Ctrl+Alt. MOD_NOREPEAT stops repeated WM_HOTKEY messages while the key is held.
    /// </summary>
    bool RegisterHotKey(int keyID, Keys key)
    {
        int ctrlAlt = (byte)config.HotKeyPrefx;
        return RegisterHotKey(this.Handle, keyID, ctrlAlt == 4 ? MOD_NOREPEAT | MOD_WIN : ctrlAlt == 3 ? MOD_NOREPEAT | MOD_WIN | MOD_SHIFT : ctrlAlt == 2 ? MOD_NOREPEAT | MOD_WIN | MOD_ALT : ctrlAlt == 1 ? MOD_NOREPEAT | MOD_WIN | MOD_CONTROL : MOD_NOREPEAT | MOD_CONTROL | MOD_ALT, key);
    }
}
