/*
 * A small calendar window that sizes itself exactly to its MonthCalendar. When borderless it adds
 * a one-pixel frame and a close button. LocalLink is a label whose whole text is a single link
 * that opens a help address or a mail message.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

internal class CalendarForm : EscapeForm {
    private MoveControlService mcsForm;
    private NextButton closeButton;
    internal MonthCalendar monthCalendar;
    private DateTime[] boldedDates;
    private bool showButton = true;
    private bool boldedDays = true;

    /// <summary>
    /// An empty location centres the window on screen; any other location places it there.
    /// </summary>
    public CalendarForm(string product, Point location) {
        gradiented = false;
        CaptureBySize = false;
        this.Text = "Calendar";
        this.Icon = GetIcon("Calendar");

        NextButton cbButton;
        this.closeButton = cbButton = new NextButton(false);

        MonthCalendar calCalendar;
        this.monthCalendar = calCalendar = new MonthCalendar();

        cbButton.Parent = this;
        cbButton.BackColor = calCalendar.BackColor;
        cbButton.ForeColor = calCalendar.ForeColor;
        cbButton.Size = Program.GetScaledSize(new Size(12, 12));
        cbButton.Top = ClientSize.Height - cbButton.Height - 3;
        cbButton.Left = ClientSize.Width - cbButton.Width - 3;
        cbButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cbButton.Click += new EventHandler(Close_Click);

        calCalendar.Parent = this;
        calCalendar.MaxSelectionCount = 1;
        calCalendar.DateSelected += new DateRangeEventHandler(DateSelected);
        if (!location.IsEmpty) {
            this.Location = location;
            this.StartPosition = FormStartPosition.Manual;
        } else {
            this.StartPosition = FormStartPosition.CenterScreen;
        }
        this.mcsForm = new MoveControlService(calCalendar);
        this.ActiveControl = calCalendar;
    }

    /// <summary>
    /// The chosen date is passed to Common.SetDate only when Common.IsControl is true.
    /// </summary>
    private void DateSelected(object sender, DateRangeEventArgs ea) {
        if (Common.IsControl)
            Common.SetDate(ea.End);
    }

    /// <summary>
    /// Capture is turned off while resizing so that the size changes do not trigger it. Minimum and
    /// maximum sizes are released, the client area is set to the calendar size (plus 2 pixels when
    /// borderless), and then both limits are locked to the new size.
    /// </summary>
    public void AdjustSize() {
        bool save = this.CaptureIt;
        this.CaptureIt = false;
        bool noBorder = this.FormBorderStyle == FormBorderStyle.None;
        this.MaximumSize = this.MinimumSize = Size.Empty;
        Size frmSize = this.monthCalendar.Size;
        if (noBorder)
            frmSize += new Size(2, 2);
        this.ClientSize = frmSize;
        this.monthCalendar.Location = !noBorder? Point.Empty : new Point(1, 1);
        this.MaximumSize = this.MinimumSize = this.Size;
        this.CaptureIt = save;
        this.OnMove(null);
        this.SetButtonVisibility();
    }

    private void SetButtonVisibility() {
        this.closeButton.Visible = this.FormBorderStyle == FormBorderStyle.None && this.showButton;
    }

    /// <summary>
    /// Replaces the bolded dates and keeps a copy, so BoldedDays can switch the bold marks off and
    /// back on without losing them.
    /// </summary>
    public IList CalendarDays {
        set {
            MonthCalendar calendar = this.monthCalendar;
            calendar.RemoveAllBoldedDates();
            IEnumerator e = value.GetEnumerator(); 
            while (e.MoveNext()) {
                calendar.AddBoldedDate((DateTime)e.Current);
            }
            calendar.UpdateBoldedDates();
            this.boldedDates = calendar.BoldedDates;
            this.BoldedDays = this.boldedDays;
        }
    }

    private void Close_Click(object sender, EventArgs ea) {
        this.Close();
    }

    protected override void OnLoad(EventArgs ea) {
        base.OnLoad(ea);
        this.AdjustSize();
    }

    public FormBorderStyle FormBorder { set { this.SetFormBorder(value); this.AdjustSize(); } }
    public bool ShowButton { set { this.showButton = value; this.SetButtonVisibility(); } }

    public bool WeekNumber { set { this.monthCalendar.ShowWeekNumbers = value; this.AdjustSize(); } }
    public bool BoldedDays { set { this.monthCalendar.BoldedDates = (this.boldedDays = value) ? this.boldedDates : null; } }
    public Color TrailFore  { set { this.monthCalendar.TrailingForeColor = value; } }
    public Color TitleBack  { set { this.monthCalendar.TitleBackColor = value; } }
    public Color TitleFore  { set { this.monthCalendar.TitleForeColor = value; } }
    public Color Foreground { set { this.monthCalendar.ForeColor = value; this.closeButton.ForeColor = value; } }
    public Color Background { set { this.monthCalendar.BackColor = value; this.closeButton.BackColor = value; } }
}

internal class LocalLink : LinkLabel {
    public LocalLink(string name, string text) {
        this.Name = name;
        this.Text = text;
        this.Font = new Font("Comic Sans MS", 9.0f);
        this.LinkBehavior = LinkBehavior.HoverUnderline;
    }

    /// <summary>
    /// Each new text becomes one link covering the whole string.
    /// </summary>
    public override string Text {
        set {
            base.Text = value;
            this.Links.Clear();
            this.Links.Add(0, value.Length);
        }
    }

    protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs ea) {
        base.OnLinkClicked(ea);
        if (this.Name == "HelpSite")
            Program.OpenAddress(0);
        else {
            // Prefixes mailto: only when the address does not already start with it.
            string str = Program.GetAddress(1) + "?subject=Clock";
            if (!str.StartsWith("mailto:"))
                str = "mailto:" + str;
            Program.StartProcess(str);
        }
    }
}
