/*
 * Shows a single-date month calendar in its own window, with a small close button that appears
 * only when the window has no border. Setters for border, week numbers and colors push values to
 * the calendar, and where the calendar's size may change they call AdjustSize to refit the window
 * and lock it to that size. Bolded dates are kept separately so they can be switched off and back
 * on without losing them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

internal class MonthCalendarForm : EscapeForm
	{
	private NextButton closeButton;
	private MonthCalendar monthCalendar;
	private MoveControlService mcsForm;
	/// <summary>
	/// Holds the last dates set through CalendarDays, so BoldedDays can restore them.
	/// </summary>
	private DateTime[] boldedDates = new DateTime[0];
	private bool showButton = true;
	private bool boldedDays = true;

	public MonthCalendarForm(string product, Point location)
		{
		gradiented = false;
		CaptureBySize = false;
		Text = "Календарь";
		Icon = GetIcon("Calendar");
		NextButton ccb =
			closeButton = new NextButton(false);
		MonthCalendar mc =
			monthCalendar = new MonthCalendar();

		ccb.Parent = this;
		ccb.BackColor = mc.BackColor;
		ccb.ForeColor = mc.ForeColor;
		ccb.Size = Program.GetScaledSize(new Size(12, 12));
		// Placed 3 pixels in from the bottom-right corner and anchored there, so it follows that
		// corner when AdjustSize resizes the form.
		ccb.Top  = ClientSize.Height - ccb.Height - 3;
		ccb.Left = ClientSize.Width - ccb.Width - 3;
		ccb.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		ccb.Click += new EventHandler(Close_Click);

		mc.Parent = this;
		mc.MaxSelectionCount = 1;

		// An empty location means none was given, so the form is centered on screen instead.
		if (!location.IsEmpty)
			{
			Location = location;
			StartPosition = FormStartPosition.Manual;
			}
		else
			StartPosition = FormStartPosition.CenterScreen;

		mcsForm = new MoveControlService(mc);
		ActiveControl = mc;
		}
	/// <summary>
	/// Clears the size limits so ClientSize can change, fits the client area to the calendar, then
	/// sets minimum and maximum to the new size so the window can't be resized. Without a border, 2
	/// pixels are added and the calendar moves to (1, 1), leaving a one-pixel frame; a 227 by 162
	/// calendar gives a 229 by 164 client area. CaptureIt is off during the resize and restored
	/// afterwards.
	/// </summary>
	public void AdjustSize()
		{
		bool wasCapturable = CaptureIt;
		CaptureIt = false;

		bool noBorder = (FormBorderStyle == FormBorderStyle.None);
		MaximumSize = MinimumSize = Size.Empty;
		Size size = monthCalendar.Size;

		if (noBorder)
			size += new Size(2, 2);

		ClientSize = size;
		monthCalendar.Location =
			noBorder ? new Point(1, 1) : Point.Empty;
		MaximumSize = MinimumSize = Size;
		CaptureIt = wasCapturable;
		OnMove(null);
		SetButtonVisibility();
		}
	private void SetButtonVisibility()
		{
		closeButton.Visible = showButton &&
			(FormBorderStyle == FormBorderStyle.None);
		}
	/// <summary>
	/// Replaces all bolded dates, keeps the calendar's resulting list, then reapplies the current
	/// BoldedDays setting so the dates stay hidden if bolding is off.
	/// </summary>
	public IList CalendarDays
		{
		set
			{
			monthCalendar.RemoveAllBoldedDates();
			IEnumerator enr = value.GetEnumerator();

			while (enr.MoveNext())
				monthCalendar.AddBoldedDate((DateTime)enr.Current);

			monthCalendar.UpdateBoldedDates();
			boldedDates = monthCalendar.BoldedDates;
			BoldedDays = boldedDays;
			}
		}
	private void Close_Click(object sender, EventArgs ea)
		{
		Close();
		}
	protected override void OnLoad(EventArgs ea)
		{
		base.OnLoad(ea);
		AdjustSize();
		}
	public FormBorderStyle FormBorder
		{
		set
			{
			SetFormBorder(value);
			AdjustSize();
			}
		}
	public bool ShowButton
		{
		set
			{
			showButton = value;
			SetButtonVisibility();
			}
		}
	public bool WeekNumber
		{
		set
			{
			monthCalendar.ShowWeekNumbers = value;
			AdjustSize();
			}
		}
	/// <summary>
	/// Turning this off shows no bolded dates but keeps the stored list, so turning it back on
	/// restores them.
	/// </summary>
	public bool BoldedDays
		{
		set { monthCalendar.BoldedDates =
			(boldedDays = value) ? boldedDates : new DateTime[0]; }
		}
	public Color TrailFore
		{
		set { monthCalendar.TrailingForeColor = value; }
		}
	public Color TitleBack
		{
		set { monthCalendar.TitleBackColor = value; }
		}
	public Color TitleFore
		{
		set { monthCalendar.TitleForeColor = value; }
		}
	public Color Foreground
		{
		set {
			monthCalendar.ForeColor =
				closeButton.ForeColor = value;
			}
		}
	public Color Background
		{
		set {
			monthCalendar.BackColor =
				closeButton.BackColor = value;
			}
		}
	public MonthCalendar MonthCalendar
		{
		get { return monthCalendar; }
		}
	}
