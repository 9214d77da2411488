/*
 * Builds and shows the alarm notification window. Static setters hold shared text, colour, font
 * and style settings, and each new form copies them when it is built. The constructor stacks value
 * labels, the description label, an optional check box and two buttons from top to bottom. It
 * tracks the widest of them in wholeWidth, then sizes the client area from that width and the
 * button row, and may start an auto-close timer. The underscore instance setters change an open
 * form and also update the shared statics, so later forms inherit the change. ValueLabel and
 * Delimiter are small composite panels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

// display alarm message form

class AlarmMessageForm : AnimatedForm
{
	/// <summary>
	/// Each caption setter falls back to its built-in Russian default when Common.IsEmpty reports
	/// the value empty; prefix and suffix have no fallback, so an empty one simply leaves that
	/// label out of the minutes line.
	/// </summary>
	static public string BeforeNow   { set { SetString( ref strNow,   value, "Сейчас:" ); } }
	static public string BeforeFor   { set { SetString( ref strFor,   value, "Для:"   ); } }
	static public string ButtonExit  { set { SetString( ref strExit,  value, "&Закрыть" ); } }
	static public string ButtonShow  { set { SetString( ref strShow,  value, "&Сообщения" ); } }
	static public string DontShow    { set { SetString( ref strCheck, value, "Не показывать вовремя" ); } }
	static public string AlarmTitle  { set { SetString( ref strTitle, value, "Сообщение" ); } }
	static public string PriorPrefix { set { strPrefix = value; } }
	static public string PriorSuffix { set { strSuffix = value; } }

	static public double AlarmOpacity { set { opacity = value; } }

	static public Color Background    { set { dlgBack = value; } }
	static public Color Foreground    { set { dlgFore = value; } }
	static public Color BoundsColor   { set { dlgEdge = value; } }
	static public Color InfoBack      { set { txtBack = value; } }
	static public Color InfoText      { set { txtFore = value; } }
	static public Color NowText       { set { txtNow  = value; } }
	static public Color ForText       { set { txtFor  = value; } }
	static public Color MinText       { set { txtMin  = value; } }

	/// <summary>
	/// Seconds before the form closes itself (multiplied by 1000 for the timer); 0 or less disables
	/// the auto-close timer.
	/// </summary>
	static public int   TimeOver      { set { timeOver = value; } }

	static public Font  InfoFont      {
		get { return textFont;  }
		set { Common.SetFont( ref textFont, value ); }
	}

	static public Font  BaseFont      {
		get { return baseFont;  }
		set { Common.SetFont( ref baseFont, value ); }
	}

	static public bool  ColorsSystem  { set { systemColors = value; } }	
	static public bool  ColorsCommon  { set { commonColors = value; } }	
	static public bool  GradientBack  { set { gradientBack = value; } }


	override public Color BackColor   { set { base.BackColor = value; } }

	static public FlatStyle ButtonStyle      { set { buttonStyle = value; } }
	static public FlatStyle CheckStyle       { set { checkStyle  = value; } }
	static public BorderStyle  TextBorder    { set { textBorder  = value; } }
	static public FormBorderStyle FormBorder { set { formBorder  = value; } }


	/// <summary>
	/// Each underscore setter writes the shared static as well as the live control, so a change
	/// made on an open form also becomes the default for forms created afterwards.
	/// </summary>
	public Color _EdgesColor {
		set {
			EdgesColor = dlgEdge = value;
			this.Invalidate();
		}
	}

	public Color _Background     {set{dlgBack = value; ResetColors();}}
	public Color _Foreground     {set{dlgFore = value; ResetColors();}}
	public Color _InfoText       {set{txtFore = value; ResetColors();}}
	public Color _InfoBack       {set{txtBack = value; ResetColors();}}
	/// <summary>
	/// The static is updated even when this form has no such label, so later forms still pick up
	/// the colour.
	/// </summary>
	public Color _ForText { set{
		txtFor = value; if( lblFor != null ) ResetColors();
	} }
	public Color _NowText { set{
		txtNow = value; if( lblNow != null ) ResetColors();
	} }
	public Color _MinText { set{
		txtMin = value; if( lblMin != null ) ResetColors();
	} }

	public bool _FromCommon       { set{ FromCommon  = commonColors = value; ResetColors(); } }
	public bool _FromSystem       { set{ FromSystem  = systemColors = value; ResetColors(); } }
	public bool _InGradient       {set{ Gradiented  = gradientBack = value; this.Invalidate(); } }
	public double _Opacity        {set{opacity = value;
		Opacity = value;
	} }
	/// <summary>
	/// A null font is ignored and the previous font is kept.
	/// </summary>
	public Font _InfoFont        { set{ if( value != null) { InfoFont = value; lblText.Font = textFont; } } }
	public FlatStyle _CheckStyle { set{ checkBox.FlatStyle = checkStyle = value; } }
	public BorderStyle  _TextBorder { set{ lblText.BorderStyle = textBorder = value; } }
	public FlatStyle _ButtonStyle  { set{ buttonExit.FlatStyle = buttonShow.FlatStyle = buttonStyle = value; } }
	public FormBorderStyle _FormBorder { set{
		SetFormBorder( formBorder = value );
		OnMove( null );
	} }


	
	/// <summary>
	/// The icon is loaded once and shared by every instance.
	/// </summary>
	static AlarmMessageForm()
	{
		icon = ExtendedForm.GetIcon( "Alarm" );
	}
	
	/// <summary>
	/// Layout runs top-down in LineHeight units. lblNow goes first and the description label is
	/// placed under it; the check box, when present, pushes lblNow below itself; lblMin goes under
	/// lblNow and the description is moved again below lblMin; lblFor shares lblNow's row to its
	/// right; the buttons go under the description.
	/// </summary>
	public AlarmMessageForm( AlarmInfo alarm, bool topMost, bool design )
	{
		this.Icon = icon;
		this.Text = strTitle;

		// Snapshot of the shared colour flags for this instance; later changes to the statics do
		// not affect an open form unless made through the underscore setters.
		fromSystem = systemColors;
		fromCommon = commonColors;
		gradiented = gradientBack;

		if( AlarmManager.NameInAlarm && ( ! Common.IsEmpty( Common.ClockName ) ) )
			this.Text += " (" + Common.ClockName + ")"; // + имя часов

		if( baseFont != null )
			this.Font = baseFont;

		Font FontStd = this.Font;
		// Example: FontHeight 13 gives FontHalf 6, LineX2 26, and RtglWidth equal to the default
		// client width minus 26; the anchors stretch the controls once the real size is set.
		int LineHeight = this.FontHeight;
		int FontHalf   = LineHeight / 2;
		int LineX2     = LineHeight * 2;
		int RtglWidth  = this.ClientSize.Width - LineX2;

		DateTime dtCrnt = AlarmInfo.Now;
		DateTime dtAlrm = alarm.DTime;

		lblNow = new ValueLabel( strNow, dtCrnt.ToShortTimeString(), null, FontStd );
		Control c = lblNow;
		c.Parent   = this;
		c.Top      = c.Left = LineHeight;
	
		Label lbl = new Label();
		lblText  = lbl;
		lbl.Parent   = this;
		lbl.Text     = alarm.Descr;
		lbl.TextAlign = ContentAlignment.MiddleCenter;
		if( textFont != null )
			lbl.Font = textFont;
		Graphics g = CreateGraphics();
		SizeF sz = g.MeasureString( alarm.Descr, lbl.Font );
		// Measured text width plus one line of padding on each side, for example 120.3 rounded up
		// to 121, plus 26, gives 147; this only seeds wholeWidth.
		int LabelW = (int)Math.Ceiling( sz.Width ) + LineX2;
		
		lbl.Height = (int)Math.Ceiling( sz.Height ) + LineX2;
		lbl.Top    = c.Bottom + FontHalf;
		lbl.Left   = LineHeight;
		lbl.Width  = RtglWidth;
		lbl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

		wholeWidth = LabelW;
		// CheckBox
		if( design || alarm.IsBefore )
		{
			// The check box takes the top row and lblNow is pushed to its bottom; the description
			// is placed again in the next block, which uses the same condition.
			CheckBox cb = checkBox = new CheckBox();
			cb.Parent    = this;
			cb.Text      = strCheck;
			cb.FlatStyle = checkStyle;
			cb.Top       = LineHeight;
			cb.Left      = LineHeight;
			cb.Width     = RtglWidth + FontHalf;
			cb.Height    = LineX2;
			cb.Anchor    = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			
			wholeWidth = Math.Max( wholeWidth, Common.GetLegendWidth( strCheck, g, FontStd ) + 10 );
			
			c = lblNow;
			c.Top      = cb.Bottom;
		}

		if( design || alarm.IsBefore )
		{
			// In design mode the configured lead time is shown; otherwise it is the minutes left
			// until the alarm, counted on time of day only for special alarms. Example: alarm
			// 10:30, now 10:15 gives 15; the cast truncates, so 14.9 minutes shows 14.
			int iPrior = design ? alarm.Prior
				              : (int)( alarm.IsSpecial ? dtAlrm.TimeOfDay - dtCrnt.TimeOfDay : dtAlrm - dtCrnt ).TotalMinutes;
			
			ValueLabel vl = lblMin = new ValueLabel( strPrefix, iPrior.ToString(), strSuffix, FontStd );
			c = vl;
			c.Parent   = this;
			c.Top      = lblNow.Bottom;
			c.Left     = LineHeight;
			lbl.Top    = c.Bottom + FontHalf;

			wholeWidth = Math.Max( wholeWidth, vl.Width);
		}

		if( design || alarm.IsBefore || alarm.HasIsUsed)
		{
			string time = dtAlrm.ToShortTimeString();
			// A day suffix is added when an alarm with HasIsUsed falls in the first 30 seconds of
			// its day, or when today is later than the alarm date; for example, a 23:00 alarm from
			// yesterday shows as "23:00 (weekday or date)".
			if( ( alarm.HasIsUsed && ( dtAlrm.TimeOfDay.TotalSeconds < 30 ) ) ||
				( dtCrnt.Date > dtAlrm.Date ) )
			{
				string day = null;
				if( alarm.IsEveryDay )
					day = Local.strDays[(int)AlarmItem.Everyday];
				else if( alarm.IsWorkDays )
					day = Local.strDays[(int)AlarmItem.WorkDays];
				else if( alarm.IsHoliDays )
					day = Local.strDays[(int)AlarmItem.Weekends];
				else if( alarm.IsDayOfWeek )
					day = Local.strDays[(int)AlarmItem.Sunday + alarm.DayOfWeek];
				else
					day = dtAlrm.ToShortDateString();
					
				if( day != null )
					time += " (" + day + ')';
			}
			
			ValueLabel vl = lblFor = new ValueLabel( strFor,   time, null, FontStd );
			c = vl;
			c.Parent   = this;
			c.Top      = lblNow.Top;
			c.Left     = lblNow.Right + FontHalf;
			// Right edge minus the left margin, so it measures content width on the same basis as
			// the other wholeWidth candidates.
			wholeWidth = Math.Max( wholeWidth, c.Right - LineHeight );
		}
		
		// OK & Cancel buttons
		int WdthShow = Common.GetLegendWidth( strShow, g, FontStd ) + LineHeight;
		int WdthExit = Common.GetLegendWidth( strExit, g, FontStd ) + LineHeight;
		g.Dispose();

		Button	btnExit = buttonExit = new Button();
		Button	btnShow = buttonShow = new Button();
		// A button keeps its default width unless its caption needs more.
		WdthShow = btnShow.Width = Math.Max( btnShow.Width, WdthShow );
		WdthExit = btnExit.Width = Math.Max( btnExit.Width, WdthExit );

		btnExit.Parent     = this;
		btnShow.Parent     = this;
		
		btnShow.Text       = strShow;
		btnExit.Text       = strExit;
		
		btnShow.Top        = btnExit.Top = lbl.Bottom + LineHeight;

		btnShow.DialogResult = DialogResult.OK;
		btnExit.DialogResult = DialogResult.Cancel;

		btnShow.FlatStyle    = btnExit.FlatStyle = buttonStyle;
		
		this.AcceptButton  = btnShow;
		this.CancelButton  = btnExit;

		// Ensures the row can hold both buttons with one line of gap between them.
		wholeWidth = Math.Max( wholeWidth, btnShow.Width + btnExit.Width + LineHeight );

		// move buttons to right corner
		PlaceButtons( AlarmManager.SwapButtons );
		lbl.Click  += new EventHandler( Label_Click );

		// resizing and positioning
		this.ClientSize   = new Size( wholeWidth + LineX2, btnExit.Bottom + LineHeight );
		// Manual start: the form keeps the Location it is given and is not centred automatically.
		this.StartPosition = FormStartPosition.Manual;
		if( topMost )
			this.TopMost = true;
		
		SetFormBorder( formBorder );

		Opacity = opacity;

		// timer to automatic hiding
		if( !design && timeOver > 0 && ( ! alarm.HasSound ) )
		{
			// Auto-close applies only outside design mode, with a positive timeOver, and for
			// alarms without sound; for example, timeOver 30 gives an interval of 30000 ms.
			timer = new Timer();
			timer.Tick     += new EventHandler( Timer_Tick );
			timer.Interval = timeOver * 1000;
			timer.Start();
		}

		// Must run after all labels exist, because it colours lblText unconditionally.
		ResetColors();
		EdgesColor = dlgEdge;
		lbl.BorderStyle = textBorder;

		// mouse dragging events		
		mcsForm  = new MoveControlService( this );
		// The label gets its own drag service, so Label_Click can tell a drag from a real click.
		mcsLabel = new MoveControlService( lbl );
	}

	/// <summary>
	/// Each stored colour passes through the base-class conversions; the value labels are
	/// recoloured only if this alarm created them.
	/// </summary>
	public override void ResetColors()
	{
		BackColor       = GetBackColor( dlgBack );
		ForeColor       = GetTextColor( dlgFore );
		lblText.ForeColor = GetBlackColor( txtFore );
		lblText.BackColor = GetLightColor( txtBack );
		if( lblFor != null )
			lblFor.TextColor = GetTextColor( txtFor );
		if( lblNow != null )
			lblNow.TextColor = GetTextColor( txtNow );
		if( lblMin != null )
			lblMin.TextColor = GetTextColor( txtMin );
	}
	
	/// <summary>
	/// Called from the constructor before the final client size is set. Right-anchored buttons then
	/// keep their distance from the right edge when the form grows.
	/// </summary>
	public void PlaceButtons( bool swapThem )
	{
		int LineHeight   = this.FontHeight;
		Button btnRight = swapThem ? buttonShow : buttonExit;	
		Button btnLeft  = swapThem ? buttonExit : buttonShow;
		// When the two buttons plus four lines of spacing reach wholeWidth, the left button moves
		// to the left margin and anchors left. Example: widths 75 and 75 with LineHeight 13 give
		// 202, so a wholeWidth of 180 splits them.
		bool Vertical = btnLeft.Width + btnRight.Width + LineHeight * 4 >= wholeWidth;

		btnRight.Left    = this.ClientSize.Width - btnRight.Width - LineHeight;
		btnLeft.Left     = Vertical ? LineHeight : btnRight.Left - btnLeft.Width - LineHeight;
		btnRight.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		btnLeft.Anchor  = Vertical ? AnchorStyles.Top | AnchorStyles.Left
		                           : AnchorStyles.Top | AnchorStyles.Right;
	}
	
	private void Timer_Tick( object sender, EventArgs ea )
	{
		// Stopping first prevents a second tick while the form is closing.
		timer.Stop();
		this.Close();
	}
	
	private void Label_Click( object sender, EventArgs ea )
	{
		// A click that ends a drag of the label is ignored.
		if( ! mcsLabel.WasMoving )
		{
			if( Player != null )
			{
				// A click on the description pauses or resumes the attached player before
				// notifying InfoClicked subscribers.
				MainForm.PauseResume( Player, false );
			}
		
			if( this.InfoClicked != null )
				this.InfoClicked( sender, ea );
		}
	}

	protected override void OnClosed( EventArgs ea )
	{
		base.OnClosed( ea );
		if( timer != null ) // без этого иногда бывают сбои
			timer.Dispose();
	}

	// DELEGATES

	public EventHandler InfoClicked;

	// PROPERTIES

	public bool DontShowInTime
	{
	  get {
		// Without a check box (neither design mode nor a lead-time alarm) the answer is always
		// false.
		if( checkBox == null )
			return false;
		else
			return checkBox.Checked;
	  }
	}

	/// <summary>
	/// Optional player controlled by clicks on the description; null means clicks only raise
	/// InfoClicked.
	/// </summary>
	public PlayerControl Player;
	
	// PRIVATE DATA

	static private void  SetString( ref string strToSet, string strValue, string strDefault )
	{ strToSet = ! Common.IsEmpty( strValue ) ? strValue : strDefault; }

	static private string strNow;
	static private string strFor;
	static private string strExit;
	static private string strShow;
	static private string strCheck;
	static private string strTitle;
	static private string strPrefix;
	static private string strSuffix;
	
	static private Icon	 icon;
	static private Font	 textFont;
	static private Font	 baseFont;
	
	static private Color dlgEdge;
	static private Color dlgBack = SystemColors.Control;
	static private Color dlgFore = SystemColors.ControlText;
	static private Color txtNow  = SystemColors.ControlText;
	static private Color txtFor  = SystemColors.ControlText;
	static private Color txtMin  = SystemColors.ControlText;
	static private Color txtFore = SystemColors.ControlText;
	static private Color txtBack = SystemColors.ControlLightLight;
	
	static private int    timeOver = 0;
	static private double opacity  = 1.0;

	static private bool   gradientBack;
	static private bool   commonColors;
	static private bool   systemColors;

	static private FlatStyle checkStyle     = FlatStyle.Flat;	
	static private FlatStyle buttonStyle    = FlatStyle.Popup;	
	static private BorderStyle textBorder   = BorderStyle.FixedSingle;	
	static private FormBorderStyle formBorder = FormBorderStyle.FixedSingle;	

	private CheckBox    checkBox;
	private ValueLabel  lblNow;
	private ValueLabel  lblFor;
	private ValueLabel  lblMin;
	private Label       lblText;
	private Button 		buttonExit;
	private Button 		buttonShow;
	/// <summary>
	/// Content width without the side margins; the client width is wholeWidth plus two line
	/// heights.
	/// </summary>
	private int         wholeWidth;
	
	private Timer       timer;

	private MoveControlService mcsForm;
	private MoveControlService mcsLabel;
}

/// <summary>
/// A thin docked separator: transparent side panels of width gap inset the sunken 3D label, so the
/// line stops gap pixels short of each edge.
/// </summary>
class Delimiter : Panel
{
	public Delimiter( int gap, DockStyle dock )
	{
		Panel pnlLeft  = new Panel();
		pnlLeft.Parent = this;
		pnlLeft.BackColor = Color.Transparent;
		Panel pnlRight = new Panel();
		pnlRight.Parent = this;
		pnlRight.BackColor = Color.Transparent;

		// common	
		this.Height = 2;
		this.Dock   = dock;
		this.TabStop = false;

		// left & right panels
		pnlLeft.Width   = pnlRight.Width = gap;
		pnlLeft.Dock  = DockStyle.Left;
		pnlRight.Dock = DockStyle.Right;
		
		Label lbl  = new Label();
		lbl.Parent = this;
		lbl.Dock   = DockStyle.Fill;
		lbl.BorderStyle = BorderStyle.Fixed3D;
	}
}

/// <summary>
/// Shows an optional prefix, a bold value and an optional suffix side by side, each as wide as its
/// measured text plus a quarter line, in a panel two lines tall.
/// </summary>
class ValueLabel : Panel
{
	public ValueLabel( string prefix, string text, string suffix, Font font )
	{
		bool HasPrefix = ! Common.IsEmpty( prefix );
		bool HasSuffix = ! Common.IsEmpty( suffix );

		Graphics g  = CreateGraphics();
		int LineHeight   = font.Height;
		int FontQuarter  = LineHeight / 4;
		int PanelWidth;
		
		// The value label is added first, so it is Controls[0], which TextColor relies on to
		// colour only the value.
		Label lbl2  = new Label();
		lbl2.Parent = this;
		lbl2.Text   = text;
		lbl2.TextAlign = ContentAlignment.MiddleLeft;

		// The bold font is cached in a static shared by all instances and rebuilt only when the
		// requested font's name or size differs.
		if( fontBolded == null || fontBolded.Name != font.Name || fontBolded.Size != font.Size )
			fontBolded = new Font( font, FontStyle.Bold );
		lbl2.Font = fontBolded;
		int LegndWidth  = Common.GetLegendWidth( text, g, fontBolded ) + FontQuarter;

		PanelWidth = lbl2.Width = LegndWidth;

		if( HasPrefix )
		{
			Label lbl1  = new Label();
			lbl1.Parent = this;
			lbl1.Text   = prefix;
			lbl1.TextAlign = ContentAlignment.MiddleLeft;
			LegndWidth  = Common.GetLegendWidth( prefix, g, font ) + FontQuarter;
			
			PanelWidth += lbl1.Width = LegndWidth;
			// The prefix sits at the left edge and the value shifts to its right; the suffix then
			// follows the value.
			lbl2.Left = lbl1.Right;
		}

		if( HasSuffix )
		{
			Label lbl3  = new Label();
			lbl3.Parent = this;
			lbl3.Text   = suffix;
			lbl3.TextAlign = ContentAlignment.MiddleLeft;
			LegndWidth  = Common.GetLegendWidth( suffix, g, font ) + FontQuarter;
			
			PanelWidth += lbl3.Width = LegndWidth;
			lbl3.Left = lbl2.Right;
		}
		g.Dispose();
	
		this.Width  = PanelWidth;
		this.Height = LineHeight * 2;
	}

	public Color TextColor { set { this.Controls[0].ForeColor = value; } }

	static Font   fontBolded;
}
