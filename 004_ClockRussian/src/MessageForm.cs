/*
 * Builds the alarm message window and the helper that lets a window be dragged by any of its
 * controls. Static strings, fonts, colors and styles are set once through the static setters and
 * shared by every message window. Each constructor copies those settings, lays out its labels,
 * optional checkbox and two buttons, and sizes the client area to the widest piece. The instance
 * setters prefixed with an underscore change both the shared setting and the open window, then
 * repaint or recolor it so edits show at once. An optional timer closes the window after a set
 * number of seconds.
 */
namespace DeskScape;

using System;
using System.Drawing;
using SWF = System.Windows.Forms;

////////////

internal class MessageForm : AnimForm
{
    /// <summary>
    /// Shared captions for every message window; most are filled through SetString, so an empty
    /// value falls back to a built-in default.
    /// </summary>
    private static string strNow, strFor, strExit, strShow, strTitle;
    private static string strPrefix, strSuffix, strCheck;
    private static Icon icon;
    private static Font textFont, baseFont;

    private static Color dlgEdge;
    private static Color dlgBack = SystemColors.Control;
    private static Color dlgFore = SystemColors.ControlText;
    private static Color txtNow = SystemColors.ControlText;
    private static Color txtFor = SystemColors.ControlText;
    private static Color txtMin = SystemColors.ControlText;
    private static Color txtFore = SystemColors.ControlText;
    private static Color txtBack = SystemColors.ControlLightLight;
    /// <summary>
    /// Applied to each new window in the constructor; 1 means fully opaque.
    /// </summary>
    private static double opacity = 1;

    /// <summary>
    /// Seconds before an eligible window closes itself; zero or less means no timer is created.
    /// </summary>
    internal static int timeOver;
    /// <summary>
    /// Copied into each new window's own flags in the constructor; the matching underscore setters
    /// update both copies.
    /// </summary>
    internal static bool gradientBack, commonColors, systemColors;
    internal static SWF.FlatStyle checkStyle = SWF.FlatStyle.Flat;
    internal static SWF.FlatStyle buttonStyle = SWF.FlatStyle.Popup;
    internal static SWF.BorderStyle textBorder = SWF.BorderStyle.FixedSingle;
    internal static SWF.FormBorderStyle formBorder = SWF.FormBorderStyle.FixedSingle;

    private SWF.CheckBox checkBox;
    private ValueLabel lblNow, lblFor, lblMin;
    private SWF.Label lblText;
    private SWF.Button buttonExit, buttonShow;
    /// <summary>
    /// Widest content width, without the outer margins; PlaceButtons compares the buttons against
    /// it.
    /// </summary>
    private int wholeWidth;
    private MoveControlService mcsForm, mcsLabel;
    /// <summary>
    /// Raised by a click on the description label, but only when no Player is attached.
    /// </summary>
    public EventHandler InfoClicked;
    private SWF.Timer timer;
    public PlayerControl Player;

    ////////////

    static MessageForm()
    {
        // Loaded once and reused by every message window.
        icon = GetIcon("Alarm");
    }

    public MessageForm(AlarmInfo alarm, bool topMost, bool design)
    {
        Icon = icon;
        Text = strTitle;
        // These per-window flags must be set before ResetColors runs at the end of the
        // constructor, because it picks colors from them.
        fromSystem = systemColors;
        fromCommon = commonColors;
        gradiented = gradientBack;
        if (InAlarms.NameInAlarm && !Common.IsEmpty(Common.ClockName))
        {
            Text += " (" + Common.ClockName + ')';
        }

        // The font is set before FontHeight is read, so every gap below scales with it.
        if (baseFont != null)
        {
            this.Font = baseFont;
        }

        // fh is the layout unit: f2 is a half gap, ff is the margin pair, and fd is the inner
        // width. For example, fh = 13 and a client width of 300 give f2 = 6, ff = 26 and fd = 274.
        int fh = FontHeight;
        DateTime dtAlarm = alarm.DTime;
        Font fontNorm = this.Font;
        int f2 = fh / 2;
        int ff = fh * 2;
        int fd = ClientSize.Width - ff;

        // Now label is allways here
        DateTime dtNow = AlarmInfo.Now;
        lblNow = new ValueLabel(strNow, dtNow.ToShortTimeString(), null, fontNorm);
        lblNow.Parent = this;
        lblNow.Top = lblNow.Left = fh;

        // Create text label
        SWF.Label lbl;
        Graphics gr;
        lbl = lblText = new SWF.Label();
        lbl.Parent = this;
        lbl.TextAlign = ContentAlignment.MiddleCenter;
        if (textFont != null)
        {
            lbl.Font = textFont;
        }

        // One Graphics is used for all text measuring and is disposed only after the button
        // legends are measured.
        gr = this.CreateGraphics();
        // This assigns the description and measures it in one step; ff is added as padding. For
        // example, a measured size of 120.3 by 15.2 with fh = 13 gives a minimum width of 147 and
        // a height of 42.
        SizeF size = gr.MeasureString(lbl.Text = alarm.Descr, lbl.Font);
        int labelHeight = (int)Math.Ceiling(size.Height) + ff;
        int minW = (int)Math.Ceiling(size.Width) + ff;
        lbl.Top = lblNow.Bottom + f2;
        lbl.Left = fh;
        lbl.Width = fd;
        lbl.Height = labelHeight;
        lbl.Anchor = SWF.AnchorStyles.Left | SWF.AnchorStyles.Top | SWF.AnchorStyles.Right;

        // Design mode always builds the before-alarm controls, so their styles can be previewed.
        bool isBefore = design || alarm.IsBefore;
        if (isBefore)
        {
            // Create Don't show in time checkbox
            SWF.CheckBox cb;
            checkBox = cb = new SWF.CheckBox();
            cb.Parent = this;
            cb.Text = strCheck;
            cb.FlatStyle = checkStyle;
            // The checkbox takes the top slot, and the later lines push the Now label, then the
            // minutes label, then the description below it.
            cb.Top = fh;
            cb.Left = fh;
            cb.Width = fd + f2;
            cb.Height = ff;
            cb.Anchor = SWF.AnchorStyles.Left | SWF.AnchorStyles.Top | SWF.AnchorStyles.Right;
            minW = Math.Max(minW, Common.GetLegendWidth(strCheck, gr, fontNorm) + 10);
            lblNow.Top = cb.Bottom;

            // Create priority label
            ValueLabel lv;
            // In design mode the alarm's Prior value is shown. Otherwise the minutes left are
            // truncated toward zero, and special alarms compare only the time of day. For example,
            // an alarm at 10:30 and a current time of 10:05:30 give 24.5 minutes, shown as 24.
            lv = lblMin = new ValueLabel(strPrefix, (design ? alarm.Prior : (int)(alarm.IsSpecial ? dtAlarm.TimeOfDay - dtNow.TimeOfDay : dtAlarm - dtNow).TotalMinutes).ToString(), strSuffix, fontNorm);
            lv.Parent = this;
            lv.Top = lblNow.Bottom;
            lv.Left = fh;
            lbl.Top = lv.Bottom + f2;
            minW = Math.Max(minW, lv.Width);
        }

        // The For label sits on the same row as Now, to its right; minW grows to its right edge
        // minus the left margin.
        if (isBefore || alarm.HasIsUsed)
        {
            // Create For info label
            ValueLabel lv;
            string strAbout = dtAlarm.ToShortTimeString();
            // Because && binds tighter than ||, a day is appended when a used alarm falls in the
            // first 30 seconds of its day, or when the current date is past the alarm's date.
            if (alarm.HasIsUsed && dtAlarm.TimeOfDay.TotalSeconds < 30 || dtNow.Date > dtAlarm.Date)
            {
                string day = null;
                if (alarm.IsEveryDay)
                {
                    day = Local.strDays[2];
                }
                else if (alarm.IsWorkDays)
                {
                    day = Local.strDays[3];
                }
                else if (alarm.IsHoliDays)
                {
                    day = Local.strDays[4];
                }
                else if (alarm.IsDayOfWeek)
                {
                    // Weekday names sit in strDays from index 7, offset by the alarm's DayOfWeek.
                    day = Local.strDays[7 + alarm.DayOfWeek];
                }
                else
                {
                    day = dtAlarm.ToShortDateString();
                }

                if (day != null)
                {
                    strAbout += " (" + day + ')';
                }
            }

            lblFor = lv = new ValueLabel(strFor, strAbout, null, fontNorm);
            lv.Parent = this;
            lv.Top = lblNow.Top;
            lv.Left = lblNow.Right + f2;
            minW = Math.Max(minW, lv.Right - fh);
        }

        // Each legend gets fh of padding; a button keeps its default width when that is wider.
        int showWidth = Common.GetLegendWidth(strShow, gr, fontNorm) + fh;
        int exitWidth = Common.GetLegendWidth(strExit, gr, fontNorm) + fh;
        gr.Dispose();
        SWF.Button exitButton, showButton;
        buttonExit = exitButton = new SWF.Button();
        buttonShow = showButton = new SWF.Button();
        showButton.Width = Math.Max(showButton.Width, showWidth);
        exitButton.Width = Math.Max(exitButton.Width, exitWidth);
        exitButton.Parent = this;
        showButton.Parent = this;
        showButton.Text = strShow;
        exitButton.Text = strExit;
        showButton.Top = exitButton.Top = lbl.Bottom + fh;
        // These results, together with AcceptButton and CancelButton, map Enter to Show and Esc to
        // Exit.
        showButton.DialogResult = SWF.DialogResult.OK;
        exitButton.DialogResult = SWF.DialogResult.Cancel;
        showButton.FlatStyle = exitButton.FlatStyle = buttonStyle;
        this.AcceptButton = showButton;
        this.CancelButton = exitButton;

        // Guarantees that both buttons plus one gap fit inside the content width.
        minW = Math.Max(minW, showButton.Width + exitButton.Width + fh);
        wholeWidth = minW;
        // Buttons are placed against the old client width; the right anchors then carry them along
        // when the ClientSize below widens the form.
        PlaceButtons(InAlarms.SwapButtons);
        // ff adds one fh margin on each side, and the bottom leaves fh of space below the buttons.
        ClientSize = new Size(wholeWidth + ff, exitButton.Bottom + fh);

        this.StartPosition = SWF.FormStartPosition.Manual;
        if (topMost)
        {
            TopMost = true;
        }

        SetFormBorder(formBorder);

        Opacity = opacity;
        // A self-closing timer is used only outside design mode with a positive timeOver. It
        // applies to before-alarm notices, or to silent alarms that are not Anyway or are less
        // than a minute past their time.
        if (!design && timeOver > 0 && (alarm.IsBefore || (!alarm.HasSound && (!alarm.Anyway || dtNow - dtAlarm < TimeSpan.FromMinutes(1)))))
        {
            timer = new SWF.Timer();
            timer.Tick += new EventHandler(Timer_Tick);
            // timeOver is in seconds and Interval is in milliseconds, so 30 becomes 30000.
            timer.Interval = timeOver * 1000;
            timer.Start();
        }

        // This must run after every label exists, because ResetColors touches lblText without a
        // null check.
        ResetColors();
        EdgesColor = dlgEdge;

        lbl.BorderStyle = textBorder;

        // Both the form and the description label can drag the window; the label's service is also
        // asked by Label_Click whether a drag took place.
        mcsForm = new MoveControlService(this);
        mcsLabel = new MoveControlService(lbl);
        lbl.Click += new EventHandler(Label_Click);
    }

    ////////////

    protected override void OnMouseWheel(SWF.MouseEventArgs ea)
    {
        Program.MainForm.OnMouseWheel(this, ea);
    }

    protected override bool ProcessDialogKey(SWF.Keys keyData)
    {
        // The main form gets the first chance at each key; the normal dialog handling runs only if
        // it declines.
        return Program.MainForm.ProcessKey(keyData) || base.ProcessDialogKey(keyData);
    }

    public bool DontShowInTime
    {
        get
        {
            // This is false when there is no checkbox, as in a message that is not a before-alarm
            // notice.
            return checkBox != null && checkBox.Checked;
        }
    }

    public override void ResetColors()
    {
        // Recomputes every color from the current shared values; the optional labels are skipped
        // when they were not built.
        BackColor = GetBackColor(dlgBack);
        ForeColor = GetTextColor(dlgFore);
        lblText.ForeColor = GetBlackColor(txtFore);
        lblText.BackColor = GetLightColor(txtBack);
        if (lblFor != null)
        {
            lblFor.TextColor = GetTextColor(txtFor);
        }

        if (lblNow != null)
        {
            lblNow.TextColor = GetTextColor(txtNow);
        }

        if (lblMin != null)
        {
            lblMin.TextColor = GetTextColor(txtMin);
        }
    }

    public void PlaceButtons(bool swapThem)
    {
        int fh = FontHeight;
        SWF.Button firstButton = swapThem ? buttonShow : buttonExit;
        SWF.Button secondButton = swapThem ? buttonExit : buttonShow;
        // When the two buttons plus four font heights reach wholeWidth, the second button moves to
        // the left margin and anchors left. For example, with wholeWidth 200, two buttons of 75
        // and fh 13, the sum is 202, so they split. Otherwise it sits fh to the left of the first
        // button.
        bool vertical = secondButton.Width + firstButton.Width + fh * 4 >= wholeWidth;
        firstButton.Left = ClientSize.Width - firstButton.Width - fh;
        secondButton.Left = vertical ? fh : firstButton.Left - secondButton.Width - fh;
        secondButton.Anchor = vertical ? SWF.AnchorStyles.Left | SWF.AnchorStyles.Top : SWF.AnchorStyles.Right | SWF.AnchorStyles.Top;
        firstButton.Anchor = SWF.AnchorStyles.Right | SWF.AnchorStyles.Top;
    }

    ////////////

    private void Timer_Tick(Object sender, EventArgs ea)
    {
        // The timer is stopped first, so Close runs only once.
        timer.Stop();
        Close();
    }

    private void Label_Click(Object sender, EventArgs ea)
    {
        // WasMoving also clears the flag, so the click that ends a drag is ignored and the next
        // click is handled.
        if (!mcsLabel.WasMoving)
        {
            // With a modifier key held, the click activates the watch instead of the player or the
            // handler.
            if (Common.IsModifiers)
            {
                Program.MainForm.ActivateWatch();
            }
            else
            {
                // An attached player takes precedence; InfoClicked is raised only when there is
                // none.
                PlayerControl player = Player;
                if (player != null)
                {
                    MainForm.PauseResume(player, false);
                }
                else if (InfoClicked != null)
                {
                    InfoClicked(sender, ea);
                }
            }
        }
    }

    protected override void OnClosed(EventArgs ea)
    {
        base.OnClosed(ea);
        if (timer != null)
        {
            // The timer exists only when the constructor's conditions created it.
            timer.Dispose();
        }
    }

    ////////////

    private static void SetString(ref string strToSet, string strValue, string strDefault)
    {
        // An empty value, as judged by Common.IsEmpty, stores the default instead.
        strToSet = !Common.IsEmpty(strValue) ? strValue : strDefault;
    }

    public static string BeforeNow
    {
        set
        {
            SetString(ref strNow, value, "Now:");
        }
    }

    public static string BeforeFor
    {
        set
        {
            SetString(ref strFor, value, "For:");
        }
    }

    public static string ButtonExit
    {
        set
        {
            SetString(ref strExit, value, "&Close");
        }
    }

    public static string ButtonShow
    {
        set
        {
            SetString(ref strShow, value, "&Alarms");
        }
    }

    public static string DontShow
    {
        set
        {
            SetString(ref strCheck, value, "Don't show in time message");
        }
    }

    public static string AlarmTitle
    {
        set
        {
            SetString(ref strTitle, value, "Alarm");
        }
    }

    /// <summary>
    /// The prefix and suffix are stored as given, with no default, because they wrap the minutes
    /// value.
    /// </summary>
    public static string PriorPrefix
    {
        set
        {
            strPrefix = value;
        }
    }

    public static string PriorSuffix
    {
        set
        {
            strSuffix = value;
        }
    }

    ////////////

    public static double AlarmOpacity
    {
        set
        {
            opacity = value;
        }
    }

    public static Color Background
    {
        set
        {
            dlgBack = value;
        }
    }

    public static Color Foreground
    {
        set
        {
            dlgFore = value;
        }
    }

    public static Color BoundsColor
    {
        set
        {
            dlgEdge = value;
        }
    }

    public static Color InfoBack
    {
        set
        {
            txtBack = value;
        }
    }

    public static Color InfoText
    {
        set
        {
            txtFore = value;
        }
    }

    public static Color NowText
    {
        set
        {
            txtNow = value;
        }
    }

    public static Color ForText
    {
        set
        {
            txtFor = value;
        }
    }

    public static Color MinText
    {
        set
        {
            txtMin = value;
        }
    }

    public static Font InfoFont
    {
        get
        {
            return textFont;
        }
        set
        {
            Common.SetFont(ref textFont, value);
        }
    }

    public static Font BaseFont
    {
        get
        {
            return baseFont;
        }
        set
        {
            Common.SetFont(ref baseFont, value);
        }
    }

    ////////////

    public Color _EdgesColor
    {
        set
        {
            EdgesColor = dlgEdge = value;
            this.Invalidate();
        }
    }

    public Color _Background
    {
        set
        {
            dlgBack = value;
            ResetColors();
        }
    }

    public Color _Foreground
    {
        set
        {
            dlgFore = value;
            ResetColors();
        }
    }

    public Color _InfoText
    {
        set
        {
            txtFore = value;
            ResetColors();
        }
    }

    public Color _InfoBack
    {
        set
        {
            txtBack = value;
            ResetColors();
        }
    }

    /// <summary>
    /// Recolors only if this window built a For label; the shared value is stored either way.
    /// </summary>
    public Color _ForText
    {
        set
        {
            txtFor = value;
            if (lblFor != null)
            {
                ResetColors();
            }
        }
    }

    public Color _NowText
    {
        set
        {
            txtNow = value;
            if (lblNow != null)
            {
                ResetColors();
            }
        }
    }

    public Color _MinText
    {
        set
        {
            txtMin = value;
            if (lblMin != null)
            {
                ResetColors();
            }
        }
    }

    public bool _FromCommon
    {
        set
        {
            FromCommon = commonColors = value;
            ResetColors();
        }
    }

    public bool _FromSystem
    {
        set
        {
            FromSystem = systemColors = value;
            ResetColors();
        }
    }

    public bool _InGradient
    {
        set
        {
            Gradiented = gradientBack = value;
            this.Invalidate();
        }
    }

    public double _Opacity
    {
        set
        {
            Opacity = opacity = value;
        }
    }

    /// <summary>
    /// A null font is ignored. Otherwise it goes through the InfoFont setter, and the label takes
    /// the stored textFont.
    /// </summary>
    public Font _InfoFont
    {
        set
        {
            if (value != null)
            {
                InfoFont = value;
                lblText.Font = textFont;
            }
        }
    }

    /// <summary>
    /// Sets both the shared style and the checkbox that exists only in before-alarm windows.
    /// </summary>
    public SWF.FlatStyle _CheckStyle
    {
        set
        {
            checkBox.FlatStyle = checkStyle = value;
        }
    }

    public SWF.BorderStyle _TextBorder
    {
        set
        {
            lblText.BorderStyle = textBorder = value;
        }
    }

    public SWF.FlatStyle _ButtonStyle
    {
        set
        {
            buttonExit.FlatStyle = buttonShow.FlatStyle = buttonStyle = value;
        }
    }

    public SWF.FormBorderStyle _FormBorder
    {
        set
        {
            SetFormBorder(formBorder = value);
            OnMove(null);
        }
    }
}

/// <summary>
/// Moves the form that owns a control when the control is dragged with the left button. A drag
/// begins only once the cursor has moved 4 pixels on either axis, so small jitter still counts as a
/// click.
/// </summary>
internal class MoveControlService
{
    private Point pointMouse, pointForm;
    private bool isMoving, leftButton, moveControl;
    private SWF.Form parentForm;

    public MoveControlService(SWF.Control control)
    {
        // The owning form can change, so it is looked up again whenever the control's parent
        // changes.
        parentForm = control.FindForm();
        ResetData();
        control.MouseUp += new SWF.MouseEventHandler(OnMouseUp);
        control.MouseDown += new SWF.MouseEventHandler(OnMouseDown);
        control.MouseMove += new SWF.MouseEventHandler(OnMouseMove);
        control.ParentChanged += new EventHandler(OnParentChanged);
    }

    private void ResetData()
    {
        isMoving = leftButton = moveControl = false;
    }

    public bool IsMoving
    {
        get
        {
            return isMoving;
        }
    }

    public bool LeftButton
    {
        get
        {
            return leftButton;
        }
    }

    public SWF.Form ParentForm
    {
        get
        {
            return parentForm;
        }
    }

    /// <summary>
    /// Reads and clears the flag in one step, so each finished drag is reported only once.
    /// </summary>
    public bool WasMoving
    {
        get
        {
            bool was = isMoving;
            isMoving = false;
            return was;
        }
    }

    private void OnParentChanged(Object sender, EventArgs ea)
    {
        SWF.Control control = (SWF.Control)sender;
        parentForm = control.FindForm();
    }

    /// <summary>
    /// Every press clears the old state. Only a left press on a form in the normal window state
    /// arms a drag, and it records the form's location and the cursor's screen position.
    /// </summary>
    private void OnMouseDown(Object sender, SWF.MouseEventArgs ea)
    {
        ResetData();
        leftButton = ea.Button == SWF.MouseButtons.Left;
        if (leftButton && parentForm.WindowState == SWF.FormWindowState.Normal)
        {
            pointForm = parentForm.Location;
            pointMouse = SWF.Control.MousePosition;
            moveControl = true;
            isMoving = false;
        }
    }

    private void OnMouseUp(Object sender, SWF.MouseEventArgs ea)
    {
        // Only the drag is disarmed; isMoving is kept so that WasMoving can still report it.
        moveControl = false;
    }

    private void OnMouseMove(Object sender, SWF.MouseEventArgs ea)
    {
        // The live button state is checked again, so a release that was missed ends the drag.
        if (moveControl && SWF.Control.MouseButtons == SWF.MouseButtons.Left)
        {
            Point pointNow = SWF.Control.MousePosition;
            int xpos = pointNow.X - pointMouse.X, ypos = pointNow.Y - pointMouse.Y;
            // Offsets are measured from the press point, not the last move, so the form tracks the
            // cursor exactly. For example, after a press at (100,100), a cursor at (102,103) moves
            // nothing, while (104,101) moves the form by (4,1). Holding a modifier key blocks the
            // move.
            if (isMoving || Math.Abs(xpos) >= 4 || Math.Abs(ypos) >= 4)
            {
                if (!Common.IsModifiers)
                {
                    isMoving = true;
                    parentForm.Location = new Point(pointForm.X + xpos, pointForm.Y + ypos);
                }
            }
        }
    }
}
