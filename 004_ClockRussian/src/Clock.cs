/*
 * A control that paints the whole clock face. It draws the background through ImageDrawer, then
 * either fills digit outlines supplied from outside or draws the analog dots, hands, name and
 * border, and the player paints last. Every setter stores its value and calls Redraw. Redraw
 * invalidates only after IsInitiated is set and while LockRedraw is off, so a batch of settings
 * costs one repaint. A WinForms timer resynchronises to each second boundary, raises the time
 * events and refreshes the tooltip each minute. A right click shows the settings menu with Shift
 * held, or the play list when the pointer is over the player.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.Windows.Forms;

  // Циферблат часов во всё окно: стрелочные или цифровые часы, надпись, подсказка и события времени
  class Clock : Control {
    /// <summary>
    /// initiated stays false until IsInitiated is set, so the setters called during setup do not
    /// repaint. lockRedraw holds repaints back while many values change.
    /// </summary>
    bool initiated, lockRedraw;
    /// <summary>
    /// Assigns and redraws even when the value is unchanged.
    /// </summary>
    void Set<T>(ref T field, T value) { field = value; Redraw(); }
    void Redraw() { if (initiated && !lockRedraw) Invalidate(); }

    /// <summary>
    /// Setting this to true issues the first invalidate after setup.
    /// </summary>
    public bool IsInitiated { set { initiated = value; Redraw(); } }
    public bool LockRedraw { set { lockRedraw = value; Redraw(); } }

    // фон и рамка
    ImageDrawer drawer = new ImageDrawer();
    public BackDrawer BackDrawer { get { return drawer; } }
    public override Color BackColor {
      get { return drawer.BackColor; }
      set { drawer.BackColor = value; Redraw(); }
    }
    GraphicsPath graphicsPath;
    public GraphicsPath GraphicsPath { set { Set(ref graphicsPath, value); } }
    bool drawBorder, smoothEdge;
    public bool DrawBorder { set { Set(ref drawBorder, value); } }
    public bool SmoothEdge { set { Set(ref smoothEdge, value); } }
    Color borderColor; int borderAlpha = 100, borderWidth = 1;
    public Color BorderColor { set { Set(ref borderColor, value); } }
    public int BorderAlpha { set { Set(ref borderAlpha, value); } }
    public int BorderWidth { set { Set(ref borderWidth, value); } }
    /// <summary>
    /// The colour is stored without a redraw and the alpha through Set, so both values cost one
    /// invalidate.
    /// </summary>
    public void SetBorder(Color color, int alpha) { borderColor = color; Set(ref borderAlpha, alpha); }

    // точки
    bool drawBigs, drawSmalls, dotsOnRound, smoothDots;
    Color bigsColor, dotsColor; int shiftDots;
    public bool DrawBigs { set { Set(ref drawBigs, value); } }
    public bool DrawSmalls { set { Set(ref drawSmalls, value); } }
    public bool DotsOnRound { set { Set(ref dotsOnRound, value); } }
    public bool SmoothDots { set { Set(ref smoothDots, value); } }
    public Color BigsColor { set { Set(ref bigsColor, value); } }
    public Color DotsColor { set { Set(ref dotsColor, value); } }
    public int ShiftDots { set { Set(ref shiftDots, value); } }

    // стрелки
    bool drawHands, drawSecHand, smoothHand, oneBack, smallCircle;
    Color hourColor, minuteColor, secondColor;
    int deltaHands, shiftByX, shiftByY, allBack, hourBack, minuteBack, secondBack;
    public bool DrawHands { set { Set(ref drawHands, value); } }
    public bool DrawSecHand { set { Set(ref drawSecHand, value); } }
    public bool SmoothHand { set { Set(ref smoothHand, value); } }
    public bool OneBack { set { Set(ref oneBack, value); } }
    public bool SmallCircle { set { Set(ref smallCircle, value); } }
    public Color HourColor { set { Set(ref hourColor, value); } }
    public Color MinuteColor { set { Set(ref minuteColor, value); } }
    public Color SecondColor { set { Set(ref secondColor, value); } }
    public int DeltaHands { set { Set(ref deltaHands, value); } }
    public int ShiftByX { set { Set(ref shiftByX, value); } }
    public int ShiftByY { set { Set(ref shiftByY, value); } }
    public int AllBack { set { Set(ref allBack, value); } }
    public int HourBack { set { Set(ref hourBack, value); } }
    public int MinuteBack { set { Set(ref minuteBack, value); } }
    public int SecondBack { set { Set(ref secondBack, value); } }

    // цифровые часы: MainForm строит контуры цифр (и по ним же регион окна), здесь они закрашиваются
    bool digitalClock, digitsBorder, verticalGrad, fullSizeGrad;
    GraphicsPath pathHM, pathColon;
    FillDigits fillDigits;
    Color digitColor, colonColor, gradColor1, gradColor2, edgesColor;
    int edgesAlpha = 100, edgesWidth = 1;
    public bool DigitalClock { set { Set(ref digitalClock, value); } }
    public bool DigitsBorder { set { Set(ref digitsBorder, value); } }
    public bool VerticalGrad { set { Set(ref verticalGrad, value); } }
    public bool FullSizeGrad { set { Set(ref fullSizeGrad, value); } }
    /// <summary>
    /// The value is not stored; only a repaint is requested.
    /// </summary>
    public Font DigitsFont { set { Redraw(); } } // шрифт, строки и прямоугольники уже в контурах
    public FillDigits FillDigits { set { Set(ref fillDigits, value); } }
    public Color DigitColor { set { Set(ref digitColor, value); } }
    public Color ColonColor { set { Set(ref colonColor, value); } }
    public Color GradColor1 { set { Set(ref gradColor1, value); } }
    public Color GradColor2 { set { Set(ref gradColor2, value); } }
    public Color EdgesColor { set { Set(ref edgesColor, value); } }
    public int EdgesAlpha { set { Set(ref edgesAlpha, value); } }
    public int EdgesWidth { set { Set(ref edgesWidth, value); } }
    public void SetDigitalPaths(GraphicsPath hm, GraphicsPath colon) { pathHM = hm; pathColon = colon; Redraw(); }
    /// <summary>
    /// The control text is hours, separator, minutes: "12", "34" and ":" give "12:34".
    /// </summary>
    public void SetDigitalStrings(string h, string m, string c) { Text = h + c + m; Redraw(); }
    /// <summary>
    /// The rectangles are not kept; only a repaint follows.
    /// </summary>
    public void SetDigitalRectangles(Rectangle h, Rectangle m, Rectangle c) { Redraw(); }

    // надпись
    bool drawName, useStamps, drawShadow, nameOnGlass, smoothName;
    WhatTheName whatTheName;
    string timeStamp, dateStamp;
    Font nameFont;
    Color nameColorFore, nameColorBack;
    int shadowX = 1, shadowY = 1, gapForNameX, gapForNameY;
    Alignment nameAlignment;
    CultureInfo specCulture;
    Culture whatCulture;
    public bool DrawName { set { Set(ref drawName, value); } }
    public bool UseStamps { set { Set(ref useStamps, value); } }
    public bool DrawShadow { set { Set(ref drawShadow, value); } }
    public bool NameOnGlass { set { Set(ref nameOnGlass, value); } }
    public bool SmoothName { set { Set(ref smoothName, value); } }
    public WhatTheName WhatTheName { set { Set(ref whatTheName, value); } }
    public string TimeStamp { set { Set(ref timeStamp, value); } }
    public string DateStamp { set { Set(ref dateStamp, value); } }
    public Font NameFont { set { Set(ref nameFont, value); } }
    public Color NameColorFore { set { Set(ref nameColorFore, value); } }
    public Color NameColorBack { set { Set(ref nameColorBack, value); } }
    public int ShadowX { set { Set(ref shadowX, value); } }
    public int ShadowY { set { Set(ref shadowY, value); } }
    public int GapForNameX { set { Set(ref gapForNameX, value); } }
    public int GapForNameY { set { Set(ref gapForNameY, value); } }
    public Alignment NameAlignment { set { Set(ref nameAlignment, value); } }
    public CultureInfo SpecCulture { set { Set(ref specCulture, value); } }
    public Culture WhatCulture { set { Set(ref whatCulture, value); } }

    // подсказка
    ToolTip toolTip = new ToolTip();
    bool showTips, showTime, showDate, localized, nameInTip, playListInTitle;
    string commonTips;
    public bool ShowTips { get { return showTips; } set { showTips = value; SetToolTip(); } }
    public bool ShowTime { set { showTime = value; SetToolTip(); } }
    public bool ShowDate { set { showDate = value; SetToolTip(); } }
    public bool Localized { set { localized = value; SetToolTip(); } }
    public bool NameInTip { set { nameInTip = value; SetToolTip(); } }
    public bool PlayListInTitle { set { playListInTitle = value; SetToolTip(); } }
    public string CommonTips { set { commonTips = value; SetToolTip(); } }
    public void SetToolTip() { SetToolTip(false); }
    // show: сразу показать подсказку (после изменения списка проигрывания)
    public void SetToolTip(bool show) {
      // Each non-empty piece (titles, then the common tips) is added on a new line after trimming
      // the text so far. For example, "12:00" plus the title "Song" gives "12:00\nSong". If the
      // date part is null, the first piece starts from "".
      string text = Common.GetDateTime(showTime, showDate, nameInTip, localized);
      PlayerControl player = PlayerControl;
      // The whole play list when playListInTitle is set, otherwise only the title being played.
      // With no player, the value is null and is skipped.
      string titles = player == null ? null : playListInTitle ? player.FullTitleList : player.PlayedTitle;
      foreach (string more in new string[] { titles, showTips ? commonTips : null }) {
        if (!Common.IsEmpty(more)) text = (text == null ? "" : text.Trim() + "\n") + more;
      }
      SetToolTip(text, show);
    }
    // временный текст: громкость, размер, время или название
    public void SetToolTip(string text) { SetToolTip(text, true); }
    void SetToolTip(string text, bool show) {
      Common.SetToolTip(toolTip, this, text);
      // Pops the tip up for 3000 ms only on request, while the control is visible and has text.
      // Otherwise the tip only waits for the hover.
      if (show && Visible && text != null) toolTip.Show(Common.GetShownTip(text), this, 3000);
    }

    // события времени: по Common.Now, и при скрытом окне
    public event EventHandler NewSecond, NewMinute, NewHour, NewHalf, NewFourth, NewDay;
    Timer timer = new Timer();
    /// <summary>
    /// The moment of the last tick, which is also the time that the hands and the name show.
    /// </summary>
    DateTime time = Common.Now;
    void Timer_Tick(object sender, EventArgs ea) {
      DateTime now = Common.Now;
      // Aims the next tick about 10 ms past the next second boundary. At 400 ms it waits 610 ms,
      // so it lands near .010. The interval always stays within 11 to 1010 ms.
      timer.Interval = 1010 - now.Millisecond;
      Tick(now);
    }
    void Tick(DateTime now) {
      DateTime last = time; time = now;
      // Whole seconds are compared, so a tick that arrives early in the same second raises
      // nothing. A gap of several seconds still raises NewSecond only once.
      if (now.Ticks / TimeSpan.TicksPerSecond == last.Ticks / TimeSpan.TicksPerSecond) return;
      NewSecond?.Invoke(this, EventArgs.Empty);
      // NewDay is raised before NewMinute when midnight passes.
      if (now.Date != last.Date) NewDay?.Invoke(this, EventArgs.Empty);
      if (now.Ticks / TimeSpan.TicksPerMinute != last.Ticks / TimeSpan.TicksPerMinute) {
        NewMinute?.Invoke(this, EventArgs.Empty);
        int minute = now.Minute;
        (minute == 0 ? NewHour : minute == 30 ? NewHalf : minute % 15 == 0 ? NewFourth : null)?.Invoke(this, EventArgs.Empty);
        SetToolTip();
      }
      // The face repaints once for every new second.
      Redraw();
    }

    // мышь, меню, окно
    MoveControlService mover;
    public bool ControlMoving { get { return mover.IsMoving; } }
    public ContextMenu ShiftedMenu { get; set; }
    bool fullScreen;
    public bool FullScreen {
      get { return fullScreen; }
      // The setter maximises or restores the form that holds the control.
      set { fullScreen = value; FindForm().WindowState = value ? FormWindowState.Maximized : FormWindowState.Normal; }
    }
    public PlayerControl PlayerControl { get; set; }
    public MenuItemSelect PlayItemSelected;
    ContextMenu playMenu = new ContextMenu();
    // правая кнопка: с Shift - меню настроек, над проигрывателем - список проигрывания
    protected override void WndProc(ref Message m) {
      // This branch runs only when the control has its own ContextMenu. If no other menu is
      // chosen, base.WndProc shows that menu as usual.
      if (m.Msg == 0x7B && ContextMenu != null) { // WM_CONTEXTMENU
        Point point = PointToClient(MousePosition);
        PlayerControl player = PlayerControl;
        // Shift selects ShiftedMenu. Otherwise, a synthetic right click reuses the player's hit
        // test to pick the play menu. A null result falls through to the default menu.
        ContextMenu menu = Common.IsShift ? ShiftedMenu :
          player != null && player.InClickRectangle(new MouseEventArgs(MouseButtons.Right, 1, point.X, point.Y, 0)) ? PlayMenu(player) : null;
        if (menu != null) { menu.Show(this, point); return; }
      }
      base.WndProc(ref m);
    }
    /// <summary>
    /// The menu is rebuilt on every opening. "Остановить" comes first as the default item and
    /// carries no Tag. Each title from FirstTipIndex to LastTipIndex carries its index in Tag.
    /// </summary>
    ContextMenu PlayMenu(PlayerControl player) {
      playMenu.MenuItems.Clear();
      Common.AddMenuItem(playMenu, "Остановить", PlayItem_Click).DefaultItem = true;
      Common.AddSplitter(playMenu);
      if (!player.SingleMode && player.FullTitleList != null) {
        for (int i = player.FirstTipIndex; i <= player.LastTipIndex; i++) {
          MenuItem item = Common.AddMenuItem(playMenu, player.GetTitle(i), PlayItem_Click);
          // The checked item is the one whose index is one below PlayedIndex.
          item.Tag = i; item.Checked = i == player.PlayedIndex - 1;
        }
      }
      return playMenu;
    }
    void PlayItem_Click(object sender, EventArgs ea) {
      // The clicked MenuItem itself is passed on, so its Tag gives the title index.
      PlayItemSelected?.Invoke((MenuItem)sender);
    }

    public Clock() {
      // UserPaint with double buffering and an empty OnPaintBackground sends all drawing through
      // OnPaint into one buffer. ResizeRedraw repaints the face on every size change.
      SetStyle(
        ControlStyles.UserPaint |
        ControlStyles.ResizeRedraw |
        ControlStyles.SupportsTransparentBackColor |
        ControlStyles.AllPaintingInWmPaint |
        ControlStyles.OptimizedDoubleBuffer,
        true
      );
      mover = new MoveControlService(this);
      timer.Tick += Timer_Tick;
      // The first tick comes after a plain second; Timer_Tick then resynchronises the interval.
      timer.Interval = 1000;
      timer.Enabled = true;
    }
    protected override void Dispose(bool disposing) {
      if (disposing) { timer.Dispose(); toolTip.Dispose(); }
      base.Dispose(disposing);
    }

    // рисование
    protected override void OnPaintBackground(PaintEventArgs ea) { }
    /// <summary>
    /// In analog mode, nameOnGlass puts the name above the dots and hands instead of under them.
    /// The border is drawn only in analog mode. The player is painted over everything.
    /// </summary>
    protected override void OnPaint(PaintEventArgs ea) {
      Graphics g = ea.Graphics;
      drawer.PaintBackground(g, ClientRectangle);
      if (digitalClock) {
        PaintDigits(g);
      }
      else {
        if (!nameOnGlass) PaintName(g);
        // Called even when no dots are drawn, because the returned radius sizes the hands.
        float r = PaintDots(g);
        if (drawHands) PaintHands(g, r);
        if (nameOnGlass) PaintName(g);
        if (drawBorder) PaintBorder(g);
      }
      if (PlayerControl != null) PlayerControl.PaintInBounds(g);
      base.OnPaint(ea);
    }
    // точки 5 и 15 минут; возвращает радиус циферблата
    float PaintDots(Graphics g) {
      // For a 200×150 control: W=100, H=75, big=max(2, 75/15)=5 and small=2.5. With shiftDots 0,
      // rx=95 and ry=70; DotsOnRound makes both 70.
      float
        W = Width / 2f, H = Height / 2f,
        big = Math.Max(2, Math.Min(W, H) / 15), small = big / 2,
        rx = W - shiftDots - big, ry = H - shiftDots - big
      ;
      if (dotsOnRound) rx = ry = Math.Min(rx, ry);
      g.SmoothingMode = smoothDots ? SmoothingMode.AntiAlias : SmoothingMode.None;
      // There are twelve positions 30° apart, measured clockwise from 12. Positions 0, 3, 6 and 9
      // (12, 3, 6 and 9 o'clock) are big. At i=3, a=π/2 gives x=W+rx and y=H, which is 3 o'clock.
      for (int i = 0; i < 12; i++) {
        bool isBig = i % 3 == 0;
        if (isBig ? !drawBigs : !drawSmalls) continue;
        float d = isBig ? big : small;
        double a = i * Math.PI / 6;
        using (SolidBrush brush = new SolidBrush(isBig ? bigsColor : dotsColor)) {
          // The ellipse starts d before the point and is 2d wide, so the dot is centred on it.
          g.FillEllipse(brush, W + rx * (float)Math.Sin(a) - d, H - ry * (float)Math.Cos(a) - d, d * 2, d * 2);
        }
      }
      // The face radius is the smaller semi-axis, so the hands fit an elliptic face.
      return Math.Min(rx, ry);
    }
    // стрелки как в ClockNotifyIcon: центр в (0,0), ось Y вверх
    void PaintHands(Graphics g, float r) {
      // shiftByY is subtracted, so a positive value raises the centre on screen.
      float cx = Width / 2f + shiftByX, cy = Height / 2f - shiftByY;
      // Copied once, so all the hands show the same moment.
      DateTime t = time;
      Common.TransformGraphics(g, cx, cy);
      g.SmoothingMode = smoothHand ? SmoothingMode.HighQuality : SmoothingMode.None;
      g.PixelOffsetMode = smoothHand ? PixelOffsetMode.HighQuality : PixelOffsetMode.None;
      // The hour angle is 30°×hour plus half a degree per minute. At 15:30 it is 465°, which the
      // sine and cosine treat as 105°. The minute angle is 6°×minute plus 0.1° per second.
      DrawHand(g, hourColor, r / 10, 30 * t.Hour + t.Minute / 2f, r * 6 / 8, hourBack);
      DrawHand(g, minuteColor, r / 16, 6 * t.Minute + t.Second / 10f, r * 7 / 8, minuteBack);
      if (drawSecHand) DrawHand(g, secondColor, 1, 6 * t.Second, r, secondBack);
      // The centre cap takes the colour of the topmost hand.
      float c = smallCircle ? r / 25 + 1 : r / 10 + 1;
      using (SolidBrush brush = new SolidBrush(drawSecHand ? secondColor : minuteColor)) {
        g.FillEllipse(brush, -c, -c, c * 2, c * 2);
      }
      Common.TransformGraphicsBack(g, cx, cy);
    }
    void DrawHand(Graphics g, Color color, float width, float degrees, float length, int back) {
      // Converts clock degrees (clockwise from 12) into a mathematical angle, with Y pointing up.
      // 0° gives (0,1), straight up, and 90° gives (1,0), to the right.
      double a = (90 - degrees) * Math.PI / 180;
      // The tail behind the centre is a percentage of the length. A length of 80 with back 20
      // gives a tail of −16. oneBack applies allBack to every hand.
      float
        x = (float)Math.Cos(a), y = (float)Math.Sin(a),
        tail = -length * (oneBack ? allBack : back) / 100
      ;
      // deltaHands is added after the tail is computed, so it lengthens only the tip.
      length += deltaHands;
      using (Pen pen = new Pen(color, Math.Max(1, width))) {
        pen.StartCap = pen.EndCap = LineCap.Round;
        g.DrawLine(pen, x * tail, y * tail, x * length, y * length);
      }
    }
    void PaintBorder(Graphics g) {
      g.SmoothingMode = smoothEdge ? SmoothingMode.AntiAlias : SmoothingMode.None;
      using (Pen pen = new Pen(Color.FromArgb(borderAlpha, borderColor), borderWidth)) {
        // The rectangle is inset by half the pen so the whole stroke stays inside. With Width 100
        // and borderWidth 4, the rectangle runs from 2 to 97 and the stroke reaches 99.
        if (graphicsPath != null) g.DrawPath(pen, graphicsPath);
        else g.DrawRectangle(pen, borderWidth / 2f, borderWidth / 2f, Width - borderWidth - 1, Height - borderWidth - 1);
      }
    }
    string NameText {
      get {
        // Некоторый uses specCulture, Неизменяемый the invariant culture, and any other value the
        // current culture.
        CultureInfo culture =
          whatCulture == Culture.Некоторый ? specCulture :
          whatCulture == Culture.Неизменяемый ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture;
        // Without stamps, "d" gives the short date and "t" the short time. Any other WhatTheName
        // value yields null, and nothing is drawn.
        switch (whatTheName) {
          case WhatTheName.Дата: return time.ToString(useStamps ? dateStamp : "d", culture);
          case WhatTheName.Время: return time.ToString(useStamps ? timeStamp : "t", culture);
          case WhatTheName.ДеньНедели: return culture.DateTimeFormat.GetDayName(time.DayOfWeek);
          case WhatTheName.Определённое: return Common.ClockName;
        }
        return null;
      }
    }
    // надпись выравнивается и сдвигается как проигрыватель в PlayerControl.PlaceIn
    void PaintName(Graphics g) {
      string text = NameText;
      if (!drawName || Common.IsEmpty(text)) return;
      byte align = (byte)nameAlignment;
      using (StringFormat format = new StringFormat()) {
        // Left wins over Right, and Top over Bottom. With neither bit set, the text is centred.
        format.Alignment = (align & (byte)AlignBits.Left) != 0 ? StringAlignment.Near : (align & (byte)AlignBits.Right) != 0 ? StringAlignment.Far : StringAlignment.Center;
        format.LineAlignment = (align & (byte)AlignBits.Top) != 0 ? StringAlignment.Near : (align & (byte)AlignBits.Bottom) != 0 ? StringAlignment.Far : StringAlignment.Center;
        RectangleF rect = ClientRectangle;
        // The X gap moves the text right, or left when it is far-aligned. The Y gap moves it down
        // only when it is top-aligned, and up otherwise, centred text included. For example,
        // bottom-right with gaps 5 and 3 shifts the text by (−5, −3).
        rect.Offset(format.Alignment == StringAlignment.Far ? -gapForNameX : gapForNameX, format.LineAlignment == StringAlignment.Near ? gapForNameY : -gapForNameY);
        g.TextRenderingHint = smoothName ? TextRenderingHint.AntiAliasGridFit : TextRenderingHint.SystemDefault;
        // The shadow is drawn first, offset by shadowX and shadowY in the back colour, and the
        // main text goes over it.
        if (drawShadow) {
          using (SolidBrush brush = new SolidBrush(nameColorBack)) {
            g.DrawString(text, nameFont, brush, new RectangleF(rect.X + shadowX, rect.Y + shadowY, rect.Width, rect.Height), format);
          }
        }
        using (SolidBrush brush = new SolidBrush(nameColorFore)) {
          g.DrawString(text, nameFont, brush, rect, format);
        }
      }
    }
    void PaintDigits(Graphics g) {
      // Nothing is painted until SetDigitalPaths has supplied the outlines.
      if (pathHM == null) return;
      g.SmoothingMode = smoothEdge ? SmoothingMode.AntiAlias : SmoothingMode.None;
      if (fillDigits != FillDigits.Прозрачный) {
        RectangleF bounds = pathHM.GetBounds();
        // Простой fills with one colour; any other non-transparent mode uses a gradient spread
        // over the digit bounds. The colon always uses its own solid colour.
        using (Brush brush = fillDigits == FillDigits.Простой ? new SolidBrush(digitColor) : GradientBrush(bounds))
        using (SolidBrush colon = new SolidBrush(colonColor)) {
          g.FillPath(brush, pathHM);
          g.FillPath(colon, pathColon);
        }
      }
      if (digitsBorder) {
        using (Pen pen = new Pen(Color.FromArgb(edgesAlpha, edgesColor), edgesWidth)) {
          g.DrawPath(pen, pathHM);
          g.DrawPath(pen, pathColon);
        }
      }
    }
    Brush GradientBrush(RectangleF bounds) {
      // 90° runs the gradient top to bottom and 0° runs it left to right.
      LinearGradientBrush brush = new LinearGradientBrush(bounds, gradColor1, gradColor2, verticalGrad ? 90f : 0f);
      // The triangular blend puts gradColor2 at the middle and gradColor1 at both ends, instead of
      // one sweep across.
      if (!fullSizeGrad) brush.SetBlendTriangularShape(0.5f);
      return brush;
    }
  }
