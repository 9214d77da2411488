/*
 * Shows and edits one alarm as a row of controls. The constructor builds the child controls and a
 * context menu, and OnLayout places them left to right, with the text box taking whatever width is
 * left. UpdateInfo copies the assigned AlarmInfo into the controls, and ReturnInfo writes the
 * edited values back into it. Info must be set before UpdateInfo, ReturnInfo or reading DTime in a
 * row without a date, because they all dereference it. The melody and the file to open are held in
 * fields and shown as coloured squares in the signs panel.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

/// <summary>
/// Одна строка напоминалки в AlarmForm: галочка, время (и дата), минуты предупреждения,
/// 'в любом случае', текст; мелодия и файл для открытия - из меню
/// </summary>
class AlarmControl : UserControl
{
	/// <summary>
	/// OnLayout uses half of xGap as the gap between controls and a quarter of yGap as the top and
	/// bottom margin.
	/// </summary>
	public static int xGap = 13, yGap = 13;
	/// <summary>
	/// These folders are passed by ref to the file dialog helper, so whatever it stores in them is
	/// shared by every row.
	/// </summary>
	public static string OpensFolder = "", SoundsFolder = "";
	/// <summary>
	/// anywayCheck keeps the wanted visibility of anywayBox so layout does not depend on the box's
	/// own Visible state.
	/// </summary>
	private bool setDate, anywayCheck, showSigns = true;
	private string sound = "", openF = "";
	private Color anywaySign = Color.Aqua, soundSign = Color.Lime, openSign = Color.Gold;
	private AlarmInfo info;
	private CheckBox checkBox = new CheckBox(), anywayBox = new CheckBox();
	private DateTimePicker picker = new DateTimePicker();
	private NumericUpDown priorBox = new NumericUpDown();
	private TextBox textBox = new TextBox();
	private Panel signs = new Panel();
	private ToolTip toolTip = new ToolTip();
	private MenuItem anywayItem;

	public AlarmControl(string caption, bool setDate)
	{
		this.setDate = setDate;
		checkBox.Text = caption;
		checkBox.AutoSize = anywayBox.AutoSize = true;
		checkBox.Click += new EventHandler(Check_Click);
		anywayBox.Text = "!";
		anywayBox.Visible = false;
		anywayBox.CheckedChanged += new EventHandler(Signs_Changed);
		picker.Format = DateTimePickerFormat.Custom;
		// Without a date the picker gets spin buttons instead of a drop-down calendar.
		picker.ShowUpDown = !setDate;
		// The limit of 255 keeps the value within the byte cast in Prior.
		priorBox.Maximum = byte.MaxValue;
		// The width fits three digits plus the spin buttons.
		priorBox.Width = TextRenderer.MeasureText("000", Font).Width + SystemInformation.VerticalScrollBarWidth + 8;
		signs.Width = 27;
		signs.Paint += new PaintEventHandler(Signs_Paint);
		foreach(Control control in new Control[] {checkBox, picker, priorBox, anywayBox, textBox, signs})
		{
			control.Parent = this;
		}
		// The TimeFormat setter reads setDate and sizes the picker, so it has to run after setDate
		// is assigned.
		TimeFormat = "H:mm";
		toolTip.ShowAlways = true;
		Common.SetToolTip(toolTip, priorBox, "За сколько минут предупредить");
		Common.SetToolTip(toolTip, anywayBox, "Показать в любом случае");
		Common.SetToolTip(toolTip, textBox, "Текст сообщения. Мелодия и файл - в меню");
		ContextMenu menu = new ContextMenu();
		menu.MenuItems.Add("Мелодия …", new EventHandler(Sound_Click));
		menu.MenuItems.Add("Открыть …", new EventHandler(Open_Click));
		anywayItem = menu.MenuItems.Add("В любом случае", new EventHandler(Anyway_Click));
		menu.MenuItems.Add("Очистить", new EventHandler(Clear_Click));
		menu.Popup += new EventHandler(Menu_Popup);
		ContextMenu = menu;
	}

	protected override void OnLayout(LayoutEventArgs ea)
	{
		base.OnLayout(ea);
		// Row height is the taller of the picker and the text box plus a margin above and below.
		// For example, with yGap 13 the margin is 3, and a 20-pixel control gives a Height of 26.
		// The value is compared first, so an unchanged height is not assigned again.
		int gap = xGap / 2, top = yGap / 4, height = Math.Max(picker.Height, textBox.Height);
		if(Height != height + top * 2) Height = height + top * 2;
		int x = xGap, right = Width - xGap;
		foreach(Control control in new Control[] {checkBox, picker, priorBox, anywayBox})
		{
			// A hidden anywayBox is skipped so that no gap is left for it.
			if(control == anywayBox && !anywayCheck) continue;
			control.Location = new Point(x, top + (height - control.Height) / 2);
			x = control.Right + gap;
		}
		if(showSigns)
		{
			signs.SetBounds(right - signs.Width, top, signs.Width, height);
			right = signs.Left - gap;
		}
		// Math.Max stops a row narrower than its fixed controls from giving the text box a
		// negative width.
		textBox.SetBounds(x, top + (height - textBox.Height) / 2, Math.Max(right - x, 0), textBox.Height);
	}

	//--- AlarmInfo ---------------------------------------------------------------

	public AlarmInfo Info
	{
		get {return info;}
		set {info = value;}
	}

	public void UpdateInfo()
	{
		checkBox.Checked = info.UseIt;
		picker.Value = info.DTime;
		priorBox.Value = info.Prior;
		anywayBox.Checked = info.Anyway;
		textBox.Text = info.Descr;
		sound = info.Sound;
		openF = info.OpenF;
		signs.Invalidate();
	}

	public void ReturnInfo()
	{
		// ClearShown is called only when the edited time differs from the stored one.
		DateTime time = info.DTime;
		info.DTime = DTime;
		if(info.DTime != time) info.ClearShown();
		info.UseIt = UseIt;
		info.Prior = Prior;
		info.Anyway = anywayBox.Checked;
		info.Descr = textBox.Text.Trim();
		info.Sound = sound;
		info.OpenF = openF;
	}

	/// <summary>
	/// Без даты (setDate == false) дата остаётся от AlarmInfo: по ней определяется список
	/// </summary>
	public DateTime DTime
	{
		// Without a date the day comes from info. For example, info on 5 March and a picker
		// showing 7:30 give 5 March 7:30.
		get {return setDate ? picker.Value : info.DTime.Date + picker.Value.TimeOfDay;}
		set {picker.Value = value;}
	}

	public bool UseIt
	{
		get {return checkBox.Checked;}
		set {checkBox.Checked = value;}
	}

	public byte Prior
	{
		get {return (byte)priorBox.Value;}
		set {priorBox.Value = value;}
	}

	/// <summary>
	/// 0 - время 0:00, иначе сдвиг на mins минут в пределах суток
	/// </summary>
	public void ChangeTime(int mins)
	{
		DateTime time = DTime;
		// The date is kept and only the time of day wraps, and seconds are dropped. For example,
		// 23:50 plus 20 gives (1430 + 20 + 1440) % 1440 = 10, which is 0:10 on the same date.
		// Adding 1440 keeps the remainder positive for backward shifts: 0:10 minus 30 gives 1420,
		// which is 23:40.
		DTime = time.Date + TimeSpan.FromMinutes(mins == 0 ? 0 : ((int)time.TimeOfDay.TotalMinutes + mins + 1440) % 1440);
	}

	public bool CheckFocused()
	{
		// Returns true whenever the focus is anywhere outside the text box.
		return !textBox.ContainsFocus;
	}

	public bool Focus(bool inCheck)
	{
		return inCheck ? checkBox.Focus() : textBox.Focus();
	}

	//--- events ------------------------------------------------------------------

	/// <summary>
	/// Новое сообщение (или с Ctrl, Shift): текущее время плюс промежуток, минуты округлены вверх
	/// </summary>
	private void Check_Click(object sender, EventArgs ea)
	{
		bool ctrl = Common.IsControl, shift = Common.IsShift;
		// The method acts only when the box has just been checked, and it keeps an existing text
		// unless Ctrl or Shift is held.
		if(!checkBox.Checked || textBox.Text.Trim().Length > 0 && !ctrl && !shift) return;
		// Each Ctrl/Shift combination picks one of the four offsets.
		int plus = ctrl ? (shift ? AlarmInfo.TimePlusD : AlarmInfo.TimePlusB) : (shift ? AlarmInfo.TimePlusC : AlarmInfo.TimePlusA);
		DateTime time = AlarmInfo.Now.AddMinutes(plus);
		int round = AlarmInfo.RoundTime;
		// Rounds up to a multiple of RoundTime minutes. For example, 7:41:20 with a round of 5
		// gives a ceiling of 462, and (462 + 4) / 5 * 5 = 465, which is 7:45. If rounding reaches
		// 1440 minutes, the result falls on the next day at 0:00.
		time = time.Date + TimeSpan.FromMinutes(((int)Math.Ceiling(time.TimeOfDay.TotalMinutes) + round - 1) / round * round);
		// A row without a date keeps its own date and takes only the time of day.
		DTime = setDate ? time : DTime.Date + time.TimeOfDay;
	}

	private void Sound_Click(object sender, EventArgs ea)
	{
		// The signs are repainted only when the dialog reports a choice.
		if(Common.OpenSaveFile(true, ref SoundsFolder, Common.SndsFilter, ref sound, "Мелодия …")) signs.Invalidate();
	}

	private void Open_Click(object sender, EventArgs ea)
	{
		if(Common.OpenSaveFile(true, ref OpensFolder, Common.OpenFilter, ref openF, "Открыть …")) signs.Invalidate();
	}

	private void Anyway_Click(object sender, EventArgs ea)
	{
		// Toggling the box raises CheckedChanged, which repaints the signs.
		anywayBox.Checked = !anywayBox.Checked;
	}

	private void Clear_Click(object sender, EventArgs ea)
	{
		// Clears the text, melody, file and both checks, but leaves the time unchanged.
		textBox.Text = sound = openF = "";
		anywayBox.Checked = checkBox.Checked = false;
		signs.Invalidate();
	}

	private void Menu_Popup(object sender, EventArgs ea)
	{
		// The menu check mark is synced each time the menu opens, because the box can also be
		// toggled directly.
		anywayItem.Checked = anywayBox.Checked;
	}

	private void Signs_Changed(object sender, EventArgs ea)
	{
		signs.Invalidate();
	}

	private void Signs_Paint(object sender, PaintEventArgs ea)
	{
		// Draws three squares for anyway, melody and file, centred vertically. With a width of 27
		// the side is 7, and the squares start at x = 1, 10 and 19.
		int side = signs.Width / 3 - 2, top = (signs.Height - side) / 2;
		bool[] shown = {anywayBox.Checked, !Common.IsEmpty(sound), !Common.IsEmpty(openF)};
		Color[] colors = {anywaySign, soundSign, openSign};
		for(int i=0; i<3; i++)
		{
			if(shown[i]) using(Brush brush = new SolidBrush(colors[i])) ea.Graphics.FillRectangle(brush, i * (side + 2) + 1, top, side, side);
		}
	}

	//--- properties set by name from AlarmForm ------------------------------------

	public Font TextFont { set {Common.SetFont(textBox, value); PerformLayout();} }
	public bool ToolTips { set {toolTip.Active = value;} }
	public string AnywayText { set {anywayBox.Text = value;} }
	/// <summary>
	/// Sets both the visibility and the field OnLayout reads, then lays the row out again.
	/// </summary>
	public bool AnywayCheck { set {anywayBox.Visible = anywayCheck = value; PerformLayout();} }
	public FlatStyle CheckType { set {checkBox.FlatStyle = anywayBox.FlatStyle = value;} }
	public BorderStyle BoxType { set {textBox.BorderStyle = value; PerformLayout();} }
	public Color DescFore { set {textBox.ForeColor = value;} }
	public Color DescBack { set {textBox.BackColor = value;} }
	public Color UpDnFore { set {priorBox.ForeColor = value;} }
	/// <summary>
	/// Hiding the signs lets the text box extend to the right margin.
	/// </summary>
	public bool ShowSigns { set {signs.Visible = showSigns = value; PerformLayout();} }
	public Color AnywaySign { set {anywaySign = value; signs.Invalidate();} }
	public Color SoundSign { set {soundSign = value; signs.Invalidate();} }
	public Color OpenSign { set {openSign = value; signs.Invalidate();} }
	public Color CalendarForeColor { set {picker.CalendarForeColor = value;} }
	public Color CalendarBackColor { set {picker.CalendarMonthBackground = value;} }
	public Color CalendarTitleBackColor { set {picker.CalendarTitleBackColor = value;} }
	public Color CalendarTitleForeColor { set {picker.CalendarTitleForeColor = value;} }
	public Color CalendarTrailForeColor { set {picker.CalendarTrailingForeColor = value;} }

	public string TimeFormat
	{
		set
		{
			// With a date, the culture's short date pattern is put before the time format.
			picker.CustomFormat = setDate ? CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + value : value;
			// The picker width is measured from a fixed sample date in the current format, with
			// the spin-button width and 8 pixels added.
			picker.Width = TextRenderer.MeasureText(new DateTime(2000, 12, 28, 22, 58, 0).ToString(picker.CustomFormat), picker.Font).Width + SystemInformation.VerticalScrollBarWidth + 8;
			PerformLayout();
		}
	}
}
