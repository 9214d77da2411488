/*
 * Draws a 16×16 clock picture into a bitmap and installs it as the icon of a tray NotifyIcon,
 * refreshing it from a timer that ticks about once a second. Property setters store drawing
 * options, and most of them call ResetNotifyIcon, which forces SetNotifyIcon to redraw; the others
 * take effect at the next redraw. SetNotifyIcon reads the time and decides whether anything
 * visible changed. It then composes the background, optional image, hour or minute digits, hands,
 * border and mark line, and turns the bitmap into a new icon. Tooltip text is refreshed separately
 * by SetToolTip, throttled per caller.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

internal class ClockNotifyIcon
{
	#region Draw variables

	public NotifyIcon NotifyIcon
	{
		get
		{
			return notifyIcon;
		}
	}

	/// <summary>
	/// This setter and the others like it store the option and force a redraw through
	/// ResetNotifyIcon, which does nothing while LockRedraw is set or the icon is hidden.
	/// </summary>
	public bool DrawImage
	{
		set
		{
			drawImage = value;
			ResetNotifyIcon();
		}
	}

	public bool LockRedraw
	{
	set
	{
		lockRedraw = value;
		ResetNotifyIcon();
	}}

	public bool DrawBorder
	{
	set
	{
		drawBorder = value;
		ResetNotifyIcon();
	}}

	public bool FillShape
	{
	set
	{
		fillShape = value;
		ResetNotifyIcon();
	}}

	public bool ShowDate
	{
	set
	{
		showDate = value;
		ResetNotifyIcon();
	}}

	public bool ShowTime
	{
	set
	{
		showTime = value;
		ResetNotifyIcon();
	}}

	public bool Localized
	{
	set
	{
		localized = value;
		ResetNotifyIcon();
	}}

	public bool DrawSecond
	{
	set
	{
		drawSecond = value;
		ResetNotifyIcon();
	}}

	public bool DrawHands
	{
	set
	{
		drawHands = value;
		ResetNotifyIcon();
	}}

	public bool DrawCentre
	{
	set
	{
		drawCentre = value;
		ResetNotifyIcon();
	}}

	/// <summary>
	/// Unlike most setters here, this one does not force a redraw, so the new value appears at the
	/// next redraw caused by the timer or another setter.
	/// </summary>
	public bool Smoothing
	{
	set
	{
		smoothing = value;
	}}

	public bool NameInIcon
	{
	set
	{
		nameInIcon = value;
		ResetNotifyIcon();
	}}

	public Color LineColor
	{
	set
	{
		// Redraws only when Common.SetColor returns true for the replaced pen.
		if( Common.SetColor( ref penLine, value, 1 ) )
		{
			ResetNotifyIcon();
		}
	}}

	public Color HourColor
	{
	set
	{
		if( Common.SetColor( ref penHour, value, 1 ) )
		{
			ResetNotifyIcon();
		}
	}}

	public Color MinuteColor
	{
	set
	{
		if( Common.SetColor( ref penMinute, value, 1 ) )
		{
			ResetNotifyIcon();
		}
	}}

	public Color SecondColor
	{
	set
	{
		if( Common.SetColor( ref penSecond, value, 1 ) )
		{
			ResetNotifyIcon();
		}
	}}

	public Color BorderColor
	{
	set
	{
		if( Common.SetColor( ref penBorder, value, 1 ) )
		{
			ResetNotifyIcon();
		}
	}}

	public Color BackColor
	{
	set
	{
		if( Common.SetColor( ref brushBack, value ) )
		{
			ResetNotifyIcon();
		}
	}}

	public Font TextFont
	{
	set
	{
		if( Common.SetFont( ref textFont, value ) )
		{
			ResetNotifyIcon();
		}
	}}

	public Color TextColor
	{
	set
	{
		if( Common.SetColor( ref textBrush, value ) )
		{
			ResetNotifyIcon();
		}
	}}

	public Color HourBrush
	{
	set
	{
		if( Common.SetColor( ref hourBrush, value ) )
		{
			ResetNotifyIcon();
		}
	}}

	/// <summary>
	/// This setter and the ones after it, up to FillType, store the value without redrawing.
	/// </summary>
	public bool DrawDigits
	{
	set
	{
		drawDigits = value;
	}}

	public bool MarkByLine
	{
	set
	{
		markByLine = value;
	}}

	public bool MarkInEven
	{
	set
	{
		markInEven = value;
	}}

	public bool HourDigits
	{
	set
	{
		hourDigits = value;
	}}

	public string HourFormat
	{
	set
	{
		hourFormat = value;
	}}
	
	public DrawType FillType
	{
	set
	{
		// The two fit-to-image modes are replaced by ProportionalPlus, so ImageDrawer never
		// receives them from here.
		imageDrawer.FillType = ( ( value == DrawType.FitToImage ||
			value == DrawType.FitToImagePlus ) ? DrawType.ProportionalPlus : value );
	}}
	
	public BackType BackType
	{
	set
	{
		backType = value;
		ResetNotifyIcon();
	}}
	
	public ImageDrawer ImageDrawer
	{
		get
		{
			return imageDrawer;
		}
	}
	#endregion

	//========================================================

	public bool Visible
	{
	get
	{
		return notifyIcon.Visible;
	}
	set
	{
		if( notifyIcon.Visible != value )
		{
			// One value shows or hides the icon and starts or stops the timer together; a newly
			// shown icon is redrawn at once because SetNotifyIcon does nothing while the icon is
			// hidden.
			if( notifyIcon.Visible = ( timer.Enabled = value ) )
			{
				ResetNotifyIcon();
			}
		}
	}}

	/* local */

	private bool	  smoothing	  = true;
	private bool	  showTime	  = true;
	private bool	  showDate	  = true;
	private bool	  localized	  = true;
	private string    hourFormat  = "HH";

	private NotifyIcon notifyIcon = new NotifyIcon();

	[System.Runtime.InteropServices.DllImport( "user32.dll" )]
	private static extern bool DestroyIcon( IntPtr handle );
	private Timer timer = new Timer();

	private ImageDrawer imageDrawer = new ImageDrawer();

	/// <summary>
	/// Counts pending bitmap rebuilds. Starting at 1 makes the first SetNotifyIcon create the
	/// bitmap and Graphics before drawing into them.
	/// </summary>
	private int resetImage = 1;	// set true for graph

	private int hour;
	private int minute;
	private int second;
	/// <summary>
	/// While true, SetNotifyIcon installs only the cleared, transparent bitmap.
	/// </summary>
	private bool emptyIcon;
	/// <summary>
	/// Set through LockRedraw, and also held true by SetNotifyIcon while it draws, so calls that
	/// arrive during a redraw return at once.
	/// </summary>
	private bool lockRedraw;

	public ClockNotifyIcon()
	{
		notifyIcon.MouseMove += new MouseEventHandler( NotifyIcon_MouseMove );
		notifyIcon.MouseDown += new MouseEventHandler( NotifyIcon_MouseDown );

		timer.Tick += new EventHandler( Timer_Tick );
		// 990 ms is a little under a second, so ticks drift earlier rather than skip a wall-clock
		// second; a tick that sees the same second again is filtered by the skip test in
		// SetNotifyIcon.
		timer.Interval = 990;
	}
	//========================================================

	private void	NotifyIcon_MouseDown( object sender, MouseEventArgs ea )
	{
		if( ea.Button == MouseButtons.Right )
		{
			// Clearing the last mouse time lets the next mouse move rebuild the tip without the
			// 7-second wait.
			tipForMouse = DateTime.MinValue;
			notifyIcon.Text = "";
			System.Threading.Thread.Sleep( 100 );
		}
	}

	private void	NotifyIcon_MouseMove( object obj, MouseEventArgs ea )
	{
		SetToolTip( true, false );
	}

	private void	Timer_Tick( object obj, EventArgs ea )
	{
		SetNotifyIcon( false );
	}
	//========================================================

	private Rectangle ClientRectangle
	{
		get
		{
			return new Rectangle( 0, 0, 16, 16 );
		}
	}

	public void ResetGraphImage()
	{
		// While drawing is blocked, the request is only counted, so the next allowed SetNotifyIcon
		// rebuilds the bitmap itself.
		if( lockRedraw || !Visible )
		{
			resetImage++;
			return;
		}
		// The timer is stopped so that no tick draws between the steps: a transparent icon is
		// installed, the bitmap is rebuilt, then the real picture is drawn into the new bitmap.
		timer.Enabled = false;
		emptyIcon	  = true;

		ResetNotifyIcon();

		SetGraphImage();

		emptyIcon	  = false;
		ResetNotifyIcon();

		timer.Enabled = true;
	}

	private void	SetGraphImage()
	{
		Bitmap	 pix	= null;
		Graphics grfx	= null;
		try
		{
			resetImage--;

			pix  = new Bitmap( 16, 16, PixelFormat.Format32bppArgb );
			grfx = Graphics.FromImage( pix );

			// The previous bitmap and Graphics are disposed only after the new pair has been
			// created.
			if( this.grfx != null )
			{
				this.grfx.Dispose();
			}
			if( this.image != null )
			{
				this.image.Dispose();
			}
			this.image = pix;
			this.grfx = grfx;

			imageDrawer.SetBaseRectangle( this.ClientRectangle );
			resetImage = 0;
		}
		catch
		{
			if( grfx != null )
			{
				grfx.Dispose();
			}
			if( pix != null )
			{
				pix.Dispose();
			}
		}
	}

	private Bitmap	image;
	private Graphics grfx;
	
	private DateTime tipForMouse = DateTime.MinValue;
	private DateTime tipForTimer = DateTime.MinValue;
	
	public StringCallback ToolTipText;
	
	/// <summary>
	/// Each caller kind refreshes at most once per 7 seconds: mouse moves are timed by tipForMouse,
	/// timer ticks by tipForTimer, and force skips the wait. The mouse or forced path appends the
	/// ToolTipText result on a new line and passes the text to Common.Ellipses with 63. Every
	/// update also stamps tipForTimer, so a tick cannot replace that longer tip within 7 seconds.
	/// Exceptions are swallowed.
	/// </summary>
	public void	SetToolTip( bool forMouse, bool force )
	{
		DateTime now = DateTime.Now;
		TimeSpan timeSpan = TimeSpan.FromSeconds( 7 );
		
		if( force || ( forMouse &&  now - tipForMouse > timeSpan ||
					   !forMouse && now - tipForTimer > timeSpan ) )
		{
			NotifyIcon ni = notifyIcon;
			try
			{
				string text = Common.GetDateTime(
					showTime, showDate, nameInIcon, localized );
				
				if( forMouse || force )
				{
					string str = ( ToolTipText != null ) ? ToolTipText() : null;
					
					if( !Common.IsEmpty( str ) )
					{
						text = text.Trim() + "\n" + str;
					}

					text = Common.Ellipses( text, 63 );
					tipForMouse = now;
				}
				tipForTimer = now;

				
				if( ni.Text != text )
				{
					ni.BalloonTipText = ni.Text = text;
				}
			}
			catch
			{
			}
		}
	}

	public void ResetNotifyIcon()
	{
		SetNotifyIcon( true );
	}

	#region Icon redraw

	private bool nameInIcon;
	private bool drawImage;
	private bool fillShape;
	private bool drawSecond;
	private bool drawCentre;
	private bool drawHands;
	private bool drawBorder;

	private bool markByLine;
	private bool markInEven;

	private Pen   penLine;
	private Pen	  penHour;
	private Pen	  penMinute;
	private Pen	  penSecond;
	private Pen	  penBorder;

	private SolidBrush brushBack;
	private Font	   textFont;
	private SolidBrush textBrush;
	private SolidBrush hourBrush;

	private bool	drawDigits;
	private bool	hourDigits;
	private bool	switchDraw;
	private BackType backType;

	/// <summary>
	/// The attribute locks on this instance, so calls from different threads run one at a time;
	/// lockRedraw handles calls made again on the same thread.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void		SetNotifyIcon( bool redraw )
	{
		if( lockRedraw || !Visible )	// because timer change
		{
			return;
		}

		var dt = Common.Now;
		int
		newHour   = dt.Hour,
		newMinute = dt.Minute,
		newSecond = dt.Second;

		bool
		resetGraphImage =  ( resetImage != 0 ),
		hourChanged	= ( newHour != hour )   ,
		minuteChanged   = ( newMinute != minute ) ;

		// A change of minute forces the tooltip refresh past the 7-second wait.
		SetToolTip( false, minuteChanged );

		// During seconds 0–2 of each minute the digits swap. With hourDigits on, 10:25:01 shows
		// "25" and 10:25:03 shows "10"; with it off, the reverse happens.
		bool
		swapDraw = ( newSecond < 3 ),
		hourShow = hourDigits   && !swapDraw ||
			      !hourDigits &&  swapDraw ;

		bool skipDraw = false;

		// The redraw is skipped only when nothing forces it, the digits are off or stay in the
		// same swap phase, and the hands are off or neither the hour, the minute nor, with a
		// second hand, the second changed.
		if( !( redraw || resetGraphImage ) )
		if( !drawDigits || switchDraw == swapDraw )
		if( !drawHands  || !(   minuteChanged || hourChanged ||
			   ( drawSecond && newSecond != second ) ) )
		{
			skipDraw = true;
		}

		// The stored phase and time are updated even when drawing is skipped, so the next tick
		// compares against this one.
		switchDraw = swapDraw;

		second = newSecond;
		minute = newMinute;
		hour   = newHour  ;

		if( skipDraw )
		{
			return;
		}

		try
		{
			lockRedraw = true;

			const int
						size = 16,
			dsSize = 8, dmSize = 7, dhSize = 6;

			if( resetGraphImage )
			{
				SetGraphImage();
			}

			// intSize 17 overfills, so fills cover the last row and column; fltSize 15 is the
			// largest pixel coordinate, so outlines from 0 to 15 stay inside the bitmap.
			const int
			intSize = size + 1,
			fltSize = size - 1;
			
			const float
			halfSize = size * 0.5f;
			
			#region compose image

			var grfx = this.grfx;
			grfx.Clear( Color.Transparent );

			NotifyIcon ni = notifyIcon;
			
			if( !emptyIcon )
			{
			#region draw back

				if( fillShape )
				{
					switch( backType )
					{
						case BackType.Bar:
							{
								grfx.FillRectangle( brushBack,   0,   0,
									intSize, intSize );
								break;
							}
						case BackType.Ellipse:
							{
								// With a border, the fill matches the 0..15 outline; without one,
								// it spans -1 to 16 so the ellipse reaches the edges.
								if( drawBorder )
								{
									grfx.FillEllipse( brushBack,   0,   0,
										fltSize, fltSize );
								}
								else
								{
									grfx.FillEllipse( brushBack,  -1,  -1,
										intSize, intSize );
								}
								break;
							}
					}

				}
			#endregion
			
			#region draw image

				Rectangle imageRectangle = ClientRectangle;

				if( drawImage )
				{
					imageDrawer.PaintBackground( grfx, imageRectangle );
				}
			#endregion


			#region draw strings
				if( drawDigits )
				{
					if( !drawBorder )
					{
						imageRectangle.Offset( 0, -1 );
					}

					StringFormat sf = new StringFormat();
						sf.Trimming = StringTrimming.None;
					
						sf.Alignment = StringAlignment.Center ;
					sf.LineAlignment = StringAlignment.Center ;
						sf.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;

					grfx.TextRenderingHint = ( Program.LargeFonts ) ?
						System.Drawing.Text.TextRenderingHint.SystemDefault :
						System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

					string  text;
					if( hourShow )
					{
						try
						{
							// DateTime.ToString reads a one-letter format as a standard format, so
							// a lone "H" or "h" is doubled; a result with a leading zero, such as
							// "07", is then passed to Common.Substring. If formatting throws, the
							// hour is written as a plain number.
							bool isByTwo = ( hourFormat.ToUpper() == "H" );
							text = dt.ToString( isByTwo ? hourFormat + hourFormat : hourFormat );

							if( isByTwo && text[0] == '0' && text.Length > 1 )
							{
								text = Common.Substring( text );
							}
						}
						catch
						{
							text = newHour.ToString( "D" );
						}
					}
					else
					{
						text = newMinute.ToString( "D2" );
					}
					// A custom hourFormat can give more than two characters, which are then cut
					// through Common.Substring with 2.
					if( text.Length > 2 )
					{
						text = Common.Substring( text, 2 );
					}

					grfx.DrawString( text, textFont, hourShow ? hourBrush : textBrush,
						imageRectangle, sf );

					sf.Dispose();
				}
			
			#endregion

			#region draw hands

				if( drawHands )
				{
					Common.TransformGraphics( grfx, halfSize, halfSize );
					
					float
					radHour = ( 90 - ( 30 * newHour + newMinute / 2 ) ) / 180f * (float)Math.PI  ,
					radMin  = ( 90 - (  6 * newMinute + newSecond / 10 ) ) / 180f * (float)Math.PI;

					grfx.SmoothingMode = smoothing ? SmoothingMode.HighQuality :
														SmoothingMode.None;
					grfx.PixelOffsetMode = smoothing ? PixelOffsetMode.HighQuality :
														PixelOffsetMode.None;

					DrawHand( grfx, radHour, penHour, dhSize );
					DrawHand( grfx, radMin , penMinute, dmSize );

					if( drawSecond )
					{
						float
						radSec = ( 90 - ( 6 * newSecond ) ) / 180f * (float)Math.PI;

						DrawHand( grfx, radSec, penSecond, dsSize );

						if( drawCentre )
						{
							grfx.DrawRectangle( penSecond, -1, -1,
								1, 1 );
						}
					}

					// The transform is undone before the border and mark, which use plain bitmap
					// coordinates.
					Common.TransformGraphicsBack( grfx, halfSize, halfSize );
				}

			#endregion

			#region draw border

				if( drawBorder )
				{
					grfx.PixelOffsetMode = PixelOffsetMode.None;

					switch( backType )
					{
						case BackType.Bar:
							{
								grfx.DrawRectangle( penBorder, 0, 0, fltSize, fltSize );
								break;
							}
						case BackType.Ellipse:
							{
								grfx.SmoothingMode = SmoothingMode.None;
								grfx.DrawEllipse( penBorder, 0, 0, fltSize, fltSize );
								break;
							}
					}
				}

			#endregion

			#region draw mark

				if( markByLine )
				{
					// The mark is drawn whenever hour digits show; otherwise it appears in even
					// hours when markInEven is true and in odd hours when it is false.
					if( drawDigits && hourShow || markInEven == ( newHour % 2 == 0 ) )
					{
						grfx.SmoothingMode = SmoothingMode.None;
						grfx.PixelOffsetMode = PixelOffsetMode.None;
						
						// On the bottom row: while the hour shows, a format containing 'h' or 'H'
						// places the line from x 8 to 15, and any other format from 0 to 8; while
						// the minute shows, it spans 0 to 15.
						bool isBegin = ( hourFormat.ToLower().IndexOf( 'h' ) >= 0 );
						
						grfx.DrawLine( penLine,
							( hourShow && isBegin )  ? 8 : 0, fltSize,
							( hourShow && !isBegin ) ? 8 : fltSize, fltSize );
					}
				}

			#endregion
			}
			#endregion

			#region create icon graphic
			// A new icon handle is made on each redraw and installed before the old icon is
			// released.
			Icon newIcon = Icon.FromHandle( image.GetHicon() );
			if( newIcon != null )
			{
				Icon oldIcon = ni.Icon;
				ni.Icon = newIcon;
				if( oldIcon != null )
				{
					oldIcon.Dispose();
					DestroyIcon( oldIcon.Handle );	// made by GetHicon: the icon does not free it
				}
			}
			#endregion
		}
		catch
		{
		}
		// Reached after success or a swallowed exception, so drawing is unblocked either way.
		lockRedraw = false;
	}

	/// <summary>
	/// Draws from the origin to the point sizeHand pixels away at the angle, with the cosine giving
	/// x and the sine giving y.
	/// </summary>
	private void	DrawHand( Graphics grfx, float angle, Pen pen, int sizeHand )
	{
		float
		x = (float)( sizeHand * Math.Cos( angle ) ),
		y = (float)( sizeHand * Math.Sin( angle ) );

		grfx.DrawLine( pen, 0, 0, x, y );
	}
	#endregion
}
