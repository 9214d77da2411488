/*
 * Shows a media player's state as one line of text inside a bounds rectangle, painted either on
 * this control or onto a host control, and turns left clicks in that rectangle into player
 * commands. Commands go to the wrapped MediaPlayer; afterwards FormatToShow rebuilds the text and
 * Invalidate or Refresh repaints the host. A 990 ms timer expires temporary messages, follows the
 * position and forces the next item when playback sits at its end. It shares a lock on timer with
 * ShowMessage. BeforeItem and AfterItem bracket each Play* item change, and use stopAfter and
 * stopNext to decide whether the next item plays at all.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

  public class PlayerControl : Control {
    bool
      remained = true,
      showCount = true,
      showPaused = true,
      showPlayer = true,
      smoothFont = true,
      titleInTip = true,
      drawBounds = true,
      hideBounds = true,
      invalidateAll,
      invalidateRect = true
    ;
    Size
      boundSize = new Size(70, 18)
    ;
    Point
      boundPoint = new Point(0, 0)
    ;
    DateTime
      timeEnd = DateTime.Now
    ;
    /// <summary>
    /// These are String.Format templates filled in by FormatToShow: {0} is the item count, {1} the
    /// played index, {2} the length, {3} the played position and {4} the remaining position.
    /// </summary>
    string
      paused = "paused",
      timeOut = "...",
      // control messages
      message,
      toShow,
      formatCount = "C: {0}",
      formatIndex = "I: {1}",
      formatLength = "L: {2}",
      formatPosPld = "{3}",
      formatPosRem = "{4}",
      formatSingle = "{4}",
      formatPosLength = "{3} : {2}",
      formatIndexCount = "{1} : {0}"
    ;
    Color
      colorCommon = Color.Azure,
      colorBounds = Color.Azure
    ;
    Font
      fontCommon = new Font("Tahoma", 8)
    ;
    ToolTip
      toolTip = new ToolTip()
    ;
    bool
      messages
    ;
    ShowMode
      showMode
    ;
    Control
      control
    ;
    Timer
      timer = new Timer()
    ;
    public bool Open(string sound) {
      return player.Open(sound);
    }
    public bool PlaySound(string sound) {
      return player.PlaySound(sound);
    }
    public bool IsOpen {
      get { return player.IsOpen; }
    }
    public bool InPause {
      get { return player.InPause; }
    }

    private MediaPlayer
      player
    ;
    /// <summary>
    /// Counts timer ticks seen at the end position while waiting for the next item. BeforeItem
    /// resets it to 0, and Timer_Tick never raises it above 2.
    /// </summary>
    private int
      waitingCounter = 0
    ;
    public bool Messages {
      set {
        messages = value;
      }
    }
    public void Close() {
      CallInPlayer("Close");
    }
    public bool Play() {
      return CallInPlayer("Play");
    }
    public bool Stop() {
      return CallInPlayer("Stop");
    }
    public bool Pause() {
      return CallInPlayer("Pause");
    }
    public bool Resume() {
      return CallInPlayer("Resume");
    }
    public bool PauseResume() {
      return CallInPlayer("PauseResume");
    }
    /// <summary>
    /// Calls the player method of this name through Common.InvokeMethod. Unless the program is
    /// closing, it then reformats, repaints at once and raises FromPlaying. A null result reads as
    /// false; any other result is unboxed as bool.
    /// </summary>
    private bool CallInPlayer(string name){
      object o = Common.InvokeMethod(player, name, null);
      if (!Program.IsClosing) {
        FormatAndRefresh(true);
        if (FromPlaying != null) {
          FromPlaying(this, null);
        }        
      }
      return o == null ? false : (bool)o;
    }
    public bool TitleInTip {
      set { titleInTip = value; }
    }
    public bool InvalidateAll {
      set { invalidateAll = value; }
    }
    public bool InvalidateRect {
      set { invalidateRect = value; }
    }
    public bool Remained {
      set { remained = value; }
    }
    public bool ShowCount {
      set { showCount = value; }
    }
    public bool ShowPaused {
      set { showPaused = value; }
    }
    public bool SmoothFont {
      set { smoothFont = value; }
    }
    public bool DrawBounds {
      set { drawBounds = value; }
    }
    public bool HideBounds {
      set { hideBounds = value; }
    }
    public bool Repeated {
      set { player.Repeated = value; }
    }
    public bool SortList {
      set { player.SortList = value; }
    }
    public bool Shuffled {
      set { player.Shuffled = value; }
    }
    public int CountInTitle {
      set { player.CountInTitle = value; }
    }
    public string Paused {
      set { paused = value; }
    }
    public string TimeOut {
      set { timeOut = value; }
    }
    public string FormatIndex {
      set { formatIndex = value; }
    }
    public string FormatCount {
      set { formatCount = value; }
    }
    public string FormatPosRem {
      set { formatPosRem = value; }
    }
    public string FormatPosPld {
      set { formatPosPld = value; }
    }
    public string FormatLength {
      set { formatLength = value; }
    }
    public string FormatSingle {
      set { formatSingle = value; }
    }
    public string FormatPosLength {
      set { formatPosLength = value; }
    }
    public string FormatIndexCount {
      set { formatIndexCount = value; }
    }
    public Color ColorCommon {
      set { colorCommon = value; }
    }
    public Color ColorBounds {
      set { colorBounds = value; }
    }
    public Font FontCommon {
      set { fontCommon = value; }
    }
    public bool CanToPlay {
      get { return player.CanToPlay; }
    }
    public bool HasToPlay {
      get { return player.HasToPlay; }
    }
    public bool HasToSort {
      get { return player.HasToSort; }
    }
    public bool WithOrder {
      get { return player.WithOrder; }
    }
    public int Duration {
      get { return player.Duration; }
    }
    public int ItemsCount {
      get { return player.ItemsCount; }
    }
    public bool IsValidIndex {
      get { return player.IsValidIndex; }
    }
    public bool IsPlaying {
      get { return player.IsPlaying; }
    }
    public bool InPlaying {
      get { return IsPlaying && !InPause; }
    }
    public bool ShowPlayer {
      get {
        return showPlayer;
      }
      set {
        // Turning the display on while the mode is Hide switches to IndexCount, so that some text
        // appears.
        if ((showPlayer = value) && showMode == ShowMode.Hide) {
          showMode = ShowMode.IndexCount;
        }
        FormatAndRefresh(false);
      }
    }
    public ShowMode ShowMode {
      get {
        return showMode;
      }
      set {
        showMode = value;
        FormatAndRefresh(false);
      }
    }
    public Size BoundSize {
      get { return boundSize; }
      set { boundSize = value; }
    }
    public Point BoundPoint {
      get { return boundPoint; }
      set { boundPoint = value; }
    }
    /// <summary>
    /// Sets BoundPoint so the bounds sit at the requested alignment inside control's client area.
    /// For Far, the shift is negated so that a positive value moves inward; the vertical Center
    /// case negates it too. Example: client width 200, bound width 70, Far and shiftX 5 give x =
    /// 130 - 5 = 125.
    /// </summary>
    public void PlaceIn(
      Control control,
      StringAlignment horz, StringAlignment vert,
      int shiftX, int shiftY
    ) {
      int
        x = 0,
        y = 0,
        w = boundSize.Width,
        h = boundSize.Height,
        W,
        H
      ;
      W = control.ClientSize.Width; H = control.ClientSize.Height;
      switch (horz) {
        case StringAlignment.Near: {
          x = 0;
          break;
        }
        case StringAlignment.Far: {
          x = W - w; shiftX = -shiftX;
          break;
        }
        case StringAlignment.Center: {
          x = (W - w)/2;
          break;
        }
      }
      switch (vert) {
        case StringAlignment.Near: {
          y = 0;
          break;
        }
        case StringAlignment.Far: {
          y = H - h; shiftY = -shiftY;
          break;
        }
        case StringAlignment.Center: {
          y = (H - h)/2; shiftY = -shiftY;
          break;
        }
      }
      BoundPoint = new Point(x + shiftX, y + shiftY);
    }
    public void ShowMessage(object message) {
      ShowMessage(message, 2);
    }
    /// <summary>
    /// Replaces the status text until timeEnd, which Timer_Tick checks. It does nothing unless
    /// Messages has been set true. The lock on timer keeps this method and Timer_Tick from
    /// interleaving.
    /// </summary>
    public void ShowMessage(object message, int seconds) {
      lock(timer) {
        if (messages) {
          toShow = this.message = message.ToString();
          timeEnd = Common.InSeconds(seconds);
          Refresh();
        }
      }
    }
    public Rectangle BoundRectangle {
      get {
        return new Rectangle(boundPoint, boundSize);
      }
      set {
        boundSize = value.Size; boundPoint = value.Location;
      }
    }
    /// <summary>
    /// Moves the three mouse handlers from the old host to the new one, so that presses and moves
    /// on the host reach this control's click and hover logic.
    /// </summary>
    public Control PlayingControl {
      set {
        if (!IsSelfControl) {
          control.MouseUp -= new MouseEventHandler(Control_MouseUp);
          control.MouseDown -= new MouseEventHandler(Control_MouseDown);
          control.MouseMove -= new MouseEventHandler(Control_MouseMove);
        }
        control = value;
        if (IsSelfControl) {
          return;   // its own mouse events come to the overrides already
        }
        control.MouseUp += new MouseEventHandler(Control_MouseUp);
        control.MouseDown += new MouseEventHandler(Control_MouseDown);
        control.MouseMove += new MouseEventHandler(Control_MouseMove);
      }
    }
    public MediaPlayer Player {
      get {
        return player;
      }
    }
    public bool SingleMode {
      get { return player.SingleMode; }
    }
    public int PlayedIndex {
      get { return player.PlayedIndex; }
    }
    public string PlayedTitle {
      get { return player.PlayedTitle; }
    }
    public string PlayListName {
      get { return player.PlayListName; }
    }
    public string PlayListPath {
      get { return player.PlayListPath; }
    }
    public int FirstTipIndex {
      get { return player.FirstTipIndex; }
    }
    public int LastTipIndex {
      get { return player.LastTipIndex; }
    }
    public int CurrentIndex {
      get { return player.CurrentIndex; }
      set { player.CurrentIndex = value; }
    }
    public string GetTitle(int index) {
      return player.GetTitle(index);
    }
    public string FullTitleList {
      get { return player.GetTitleList(stopAfter, stopNext); }
    }
    /// <summary>
    /// True when the text carries a moving position, so Timer_Tick must reformat whenever the
    /// position string changes.
    /// </summary>
    bool IsToShowLength {
      get {
        return
          SingleMode ||
          showMode == ShowMode.Position ||
          showMode == ShowMode.PositionLength
        ;
      }
    }
    //-----==========::::::::::ctor::::::::::==========-----
    public PlayerControl(string playerName) {
      SetStyle(
        ControlStyles.UserPaint     |
        ControlStyles.ResizeRedraw  |
        ControlStyles.SupportsTransparentBackColor    |
        ControlStyles.AllPaintingInWmPaint
      , true);
      // The control starts self-hosted, and the player gets this control as NotifyControl. The
      // timer starts immediately, and setting ShowMode through its property formats the first
      // text.
      control = this;
      player = new MediaPlayer(playerName);
      player.NotifyControl = this;
      timer.Tick += new EventHandler(Timer_Tick); timer.Interval = 990;
      timer.Enabled = true;

      ShowMode = ShowMode.Position;
    }

    string lastPosition = "";
    /// <summary>
    /// -2 means there is no stop marker. Otherwise it holds the item index at which BeforeItem
    /// stops instead of playing on.
    /// </summary>
    int stopNext = -2;
    /// <summary>
    /// Toggles stop-after-current; the message is shown only when the flag turns on.
    /// </summary>
    public void StopFromItem(string stop) {
      if (stopAfter = !stopAfter) {
        ShowMessage(stop);
      }
    }
    /// <summary>
    /// An expired message is dropped and the status reformatted. Otherwise, while playing, a
    /// changed position repaints in position modes. Once the position equals the length, a pause
    /// seen since the item started forces the next item at once. With waitForNext alone, the next
    /// item is forced only on the tick where waitingCounter is 1, the second such tick after a
    /// reset.
    /// </summary>
    private void Timer_Tick(object sender, EventArgs ea) {
      string position;
      lock(timer) {
        if (message != null) {
          if (DateTime.Now > timeEnd) {
            message = null;
            FormatAndRefresh(false);
          }
          else {
            toShow = message;
          }
        }
        else if (IsPlaying) {
          position = player.Position;
          if (IsToShowLength && lastPosition != position) {
            lastPosition = position;
            FormatAndRefresh(false);
          }
          else if (wasPaused || waitForNext) {
            if (position == player.Length) {
              if (wasPaused || waitForNext && waitingCounter == 1) {
                ForceNext();
              }
              if (waitingCounter < 2) {
                waitingCounter++;
              }
            }
          }
        }
      }
    }

    private void Control_MouseUp(
      object sender, MouseEventArgs ea
    ) {
      OnMouseUp(ea);
    }

    private void Control_MouseDown(
      object sender, MouseEventArgs ea
    ) {
      OnMouseDown(ea);
    }

    private void Control_MouseMove(
      object sender, MouseEventArgs ea
    ) {
      OnMouseMove(ea);
    }

    public bool IsSelfControl {
      get { return control == this; }
    }
    public bool ControlMoving {
      get {
        return
          !IsSelfControl &&
          Common.GetBoolProperty(control, "ControlMoving")
        ;
      }
    }

    private bool
      isEnter = false,
      isPlayerClick = false,
      isLeft = false,
      isShown = false
    ;
    /// <summary>
    /// Reads the flag and clears it, so each player click is reported only once.
    /// </summary>
    public bool IsPlayerClick {
      get {
        bool
          result = isPlayerClick
        ;
        isPlayerClick = false;
        return result;
      }
    }

    public bool InHoverRectangle(MouseEventArgs ea) {
      return InRectangle(ea, true);
    }
    public bool InClickRectangle(MouseEventArgs ea) {
      return InRectangle(ea, false);
    }
    /// <summary>
    /// For hover, bounds taller than 16 px lose their bottom 8 px (height 18 becomes 10). Both
    /// tests fail when there is nothing to play and the player is not in single mode.
    /// </summary>
    public bool InRectangle(MouseEventArgs ea, bool forOver) {
      Rectangle
        rectangle = BoundRectangle
      ;
      if (forOver && rectangle.Height > 16) {
        rectangle.Height -= 8;
      }
      return rectangle.Contains(ea.X, ea.Y) && (HasToPlay || SingleMode);
    }

    /// <summary>
    /// base.OnMouseMove raises this control's own MouseMove event, so it runs only when the event
    /// really belongs to this control. isEnter makes BoundsEnter and BoundsLeave fire once per
    /// crossing.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs ea) {
      if (IsSelfControl) {
        base.OnMouseMove(ea);
      }
      if (!isEnter && InHoverRectangle(ea)) {
        isEnter = true;
        if (BoundsEnter != null) {
          BoundsEnter(this, EventArgs.Empty);
          return;
        }
      }
      else if (isEnter && !InHoverRectangle(ea)) {
        isEnter = false;
        if (BoundsLeave != null) {
          BoundsLeave(this, EventArgs.Empty);
        }
      }
    }
    /// <summary>
    /// Records whether a left press began inside the click area; OnMouseUp acts only after such a
    /// press.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs ea) {
      isLeft =
        ea.Button == MouseButtons.Left &&
        InClickRectangle(ea)
      ;
      if (IsSelfControl) {
        base.OnMouseDown(ea);
      }
    }
    /// <summary>
    /// A click counts only when the left button was pressed and released inside the bounds and the
    /// host is not being moved. Alt suppresses the click and leaves IsPlayerClick false. Otherwise
    /// Shift and Ctrl choose the action in ClickInPlaying or ClickInWaiting.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs ea) {
      Keys
        keys = Control.ModifierKeys
      ;
      if (isLeft && ea.Button == MouseButtons.Left && InClickRectangle(ea) && !ControlMoving) {
        isLeft = false;
        // This local control holds the Ctrl key state and hides the host field inside this block.
        bool
          alt = (keys & Keys.Alt) != 0,
          shift = (keys & Keys.Shift) != 0,
          control = (keys & Keys.Control) != 0
        ;
        if (isPlayerClick = !alt) {
          if (IsPlaying) {
            ClickInPlaying(shift, control);
          }
          else {
            ClickInWaiting(shift, control);
          }
        }
      }
      if (IsSelfControl) {
        base.OnMouseUp(ea);
      }
    }

    /// <summary>
    /// Synchronized locks on this instance, so reformatting from the timer, from clicks and from
    /// player calls is serialised. Passing true paints at once; passing false only invalidates.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.Synchronized)]
    void FormatAndRefresh(bool refresh) {
      FormatToShow();
      if (refresh) {
        Refresh();
      }
      else {
        Invalidate();
      }
    }
    /// <summary>
    /// These hide Control's methods rather than override them, so they run only when called through
    /// a PlayerControl reference. Both act on the host, and neither does anything while the display
    /// is off and nothing was shown.
    /// </summary>
    public new void Refresh() {
      if (showPlayer || isShown) {
        Invalidate(); control.Refresh();
      }
    }
    public new void Invalidate() {
      if (showPlayer || isShown) {
        // invalidateAll repaints the whole host. Otherwise only a non-empty bounds rectangle is
        // invalidated, and with both flags off nothing is.
        if (invalidateAll) {
          control.Invalidate(); return;
        }
        if (invalidateRect) {
          if (!BoundRectangle.IsEmpty) {
            control.Invalidate(BoundRectangle);
          }
        }
      }
    }
    protected override void OnPaint(PaintEventArgs ea) {
      PaintAll(ea.Graphics);
    }
    /// <summary>
    /// A self-hosted control recentres its bounds in its client area on every paint. On a host
    /// control, painting happens only when the host calls PaintInBounds.
    /// </summary>
    void PaintAll(Graphics grfx) {
      if (IsSelfControl) {
        PlaceIn(this, StringAlignment.Center, StringAlignment.Center, 0, 0);
        PaintInBounds(grfx);
      }
    }
    public void PaintInBounds(Graphics grfx) {
      PaintAll(grfx, BoundRectangle);
    }
    public bool IsVisible {
      get { return isShown; }
    }
    public string ShownText {
      get {
        return isShown ? toShow : null;
      }
    }
    /// <summary>
    /// Builds toShow by priority: an active message first, then the timeout text between items,
    /// then the paused text, then the item count when no valid index is selected, and finally the
    /// template for the current showMode while playing. Any other state leaves null, which PaintAll
    /// draws as no text.
    /// </summary>
    public void FormatToShow() {
      MediaPlayer
        player = this.player
      ;
      if (message != null) {
        toShow = message; return;
      }

      toShow = null;
      int
        itemsCount = ItemsCount
      ;
      bool
        isIndexOk = IsValidIndex,
        isSingle = SingleMode
      ;
      if (inTimeOut) {
        toShow = timeOut; return;
      }
      if (InPause) {
        // Timer_Tick reads this: once it is set, reaching the end position forces the next item at
        // once.
        wasPaused = true;
        if (showPaused) {
          toShow = paused; return;
        }
      }
      else {
        if (!isSingle && !isIndexOk && showCount && itemsCount > 0) {
          toShow = String.Format(formatCount, itemsCount); return;
        }
        if (IsPlaying) {
          string
            format = isSingle ? formatSingle : null
          ;
          if (!isSingle) {
            switch (showMode) {
              case ShowMode.Index: {
                format = formatIndex; break;
              }
              case ShowMode.Count: {
                format = formatCount; break;
              }
              case ShowMode.IndexCount: {
                format = formatIndexCount; break;
              }
              case ShowMode.Length: {
                format = formatLength; break;
              }
              case ShowMode.Position: {
                format = remained ? formatPosRem : formatPosPld; break;
              }
              case ShowMode.PositionLength: {
                format = formatPosLength; break;
              }
            }
          }
          // Positions are fetched only when the template contains {3 or {4. Example:
          // PositionLength's "{3} : {2}" gives the played position, " : ", then the length. In
          // single mode the count and index arguments are empty strings.
          if (format != null && format != "") {
            string
              pldPosition = format.IndexOf("{3") < 0 ? "" : player.GetPosition(false),
              remPosition = format.IndexOf("{4") < 0 ? "" : player.GetPosition(true),
              sCount = isSingle ? "" : itemsCount.ToString(),
              sPlayed = isSingle ? "" : PlayedIndex.ToString(),
              sLength = player.Length
            ;
            toShow = String.Format(
              format, sCount, sPlayed, sLength, pldPosition, remPosition
            );
          }
        }
      }
    }
    /// <summary>
    /// Draws toShow centred in rectangle, then draws the border shrunk by 1 px so its right and
    /// bottom edges fall inside. isShown records whether anything was drawn and gates Refresh and
    /// Invalidate. While showPlayer is false nothing changes, isShown included.
    /// </summary>
    public void PaintAll(Graphics grfx, Rectangle rectangle) {
      if (!showPlayer) {
        return;
      }
      isShown = false;
      if (toShow != null) {
        Brush
          brush = new SolidBrush(colorCommon)
        ;
        StringFormat
          stringFormat = new StringFormat()
        ;
        stringFormat.Alignment = StringAlignment.Center;
        stringFormat.LineAlignment = StringAlignment.Center;
        if (smoothFont) {
          grfx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
        }
        grfx.DrawString(
          toShow,
          fontCommon,
          brush,
          rectangle,
          stringFormat
        );
        stringFormat.Dispose();
        brush.Dispose();
        isShown = true;
      }
      if (drawBounds) {
        // With hideBounds set, the border appears only together with text.
        if (toShow != null || !hideBounds) {
          rectangle.Width -= 1;
          rectangle.Height -= 1;
          using (Pen pen = new Pen(colorBounds)) {
            grfx.DrawRectangle(pen, rectangle);
          }
          isShown = true;
        }
      }
    }
    public void SortTheList() {
      player.SortTheList(false);
      FormatWithToolTip();
    }
    public void ShuffleList() {
      player.ShuffleList(false);
      FormatWithToolTip();
    }
    public void AddToList(string filePath) {
      player.AddToList(filePath);
      FormatAndRefresh(false);
    }
    /// <summary>
    /// The tooltip with the full title list is set only on a self-hosted control with titleInTip
    /// on.
    /// </summary>
    public void FormatWithToolTip() {
      if (titleInTip && IsSelfControl) {
        toolTip.SetToolTip(control, FullTitleList);
      }
      FormatAndRefresh(false);
    }
    public bool SavePlayList(string filePath) {
      ShowMessage(timeOut);
      return player.SavePlayList(filePath);
    }
    public bool LoadPlayList(string filePath) {
      ShowMessage(timeOut);
      // ShowPlayer is set true only when loading succeeds, and the assignment's value, true,
      // leaves the result unchanged.
      return player.LoadPlayList(filePath) && (ShowPlayer = true);
    }
    public void PlayZero() {
      if (BeforeItem()) {
        player.PlayZero();
        AfterItem();
      }
    }
    public void PlayLast() {
      if (BeforeItem()) {
        player.PlayLast();
        AfterItem();
      }
    }
    public void PlayPrev() {
      if (BeforeItem()) {
        player.PlayPrev();
        AfterItem();
      }
    }
    public void PlayThis() {
      if (BeforeItem()) {
        player.PlayThis();
        AfterItem();
      }
    }
    public void PlayNext() {
      if (BeforeItem()) {
        player.PlayNext();
        AfterItem();
      }
    }
    /// <summary>
    /// Clearing stopAfter first keeps an explicit jump from being blocked by the stop-after flag.
    /// </summary>
    public void PlayNext(int index) {
      stopAfter = false;
      if (BeforeItem()) {
        player.PlayNext(index);
        AfterItem();
      }
    }
    /// <summary>
    /// Sets the stop marker to index when that index is not before the current item and differs
    /// from the marker. Choosing the same index again clears it: with stopNext 5, StopNext(5) gives
    /// -2.
    /// </summary>
    public void StopNext(int index) {
      stopNext = index >= CurrentIndex && index != stopNext ? index : -2;
    }
    /// <summary>
    /// Pauses first, then either stops the item in single mode or moves on to the next one.
    /// </summary>
    public void ForceNext() {
      Pause();
      if (SingleMode) {
        StopItem();
      }
      else {
        PlayNext();
      }
    }
    public EventHandler
      FromPlaying,
      StopPlaying,
      NextPlaying,
      BoundsLeave,
      BoundsEnter
    ;
    public void ClearList() {
      player.ClearList();
      stopAfter = false; stopNext = -2;
      FormatAndRefresh(false);
    }
    public void StopItem() {
      Close(); stopAfter = false;
      FormatAndRefresh(false);
    }
    public int NextVolume {
      get { return player.NextVolume; }
      set { player.NextVolume = value; }
    }
    public int Volume {
      get { return player.Volume; }
      set { player.Volume = value; }
    }
    public int NewVolume(int delta) {
      return ShowVolume(player.NewVolume(delta));
    }
    /// <summary>
    /// Shows the volume divided by 10 using integer division (57 shows as 5) and returns the volume
    /// unchanged.
    /// </summary>
    public int ShowVolume(int volume) {
      ShowMessage(volume/10);
      return volume;
    }
    /// <summary>
    /// True when items remain to play and either stop-after is set or the stop marker is at or
    /// after the current index.
    /// </summary>
    public bool StopAfter {
      get {
        return HasToPlay && (stopAfter || stopNext >= CurrentIndex);
      }
    }
    /// <summary>
    /// A plain click toggles pause and Shift+Ctrl stops the item. Outside single mode, Ctrl alone
    /// cycles the display mode and Shift alone forces the next item.
    /// </summary>
    public void ClickInPlaying(bool shift, bool cntrl) {
      if (!shift && !cntrl) {
        PauseResume();
      }
      else {
        if (shift) {
          if (cntrl) {
            StopItem(); return;
          }
        }
        if (!SingleMode) {
          if (cntrl) {
            NextMode();
          }
          else {
            ForceNext();
          }
        }
      }
    }
    /// <summary>
    /// A plain click calls PlayThis and Shift+Ctrl clears the list. Ctrl alone toggles the display,
    /// and Shift alone calls PlayZero outside single mode.
    /// </summary>
    public void ClickInWaiting(bool shift, bool cntrl) {
      if (!shift && !cntrl) {
        PlayThis();
      }
      else {
        if (shift) {
          if (cntrl) {
            ClearList(); return;
          }
        }
        if (cntrl) {
          ShowPlayer = !ShowPlayer;
          return;
        }
        if (!SingleMode) {
          PlayZero();
        }
      }
    }
    /// <summary>
    /// Steps to the next mode by numeric value, wrapping to 0 once the value passes
    /// PositionLength's.
    /// </summary>
    public void NextMode() {
      int
        value = (int)showMode+1,
        count = (int)ShowMode.PositionLength
      ;
      if (value > count) {
        value = 0;
      }
      if (value < 0) {
        value = count;
      }
      ShowMode = (ShowMode)Enum.ToObject(
        typeof(ShowMode), value
      );
    }

    /// <summary>
    /// Closes the current item and clears the waiting state. When no stop is due and the player is
    /// not in single mode, it shows the timeout text at once, drops a marker already behind the
    /// index (stopNext 3 at index 5 becomes -2) and returns true so the caller plays. A pending
    /// stop-after, or a marker equal to the index, is consumed instead: player.SetNext is called
    /// and false is returned. StopPlaying is raised in every case.
    /// </summary>
    private bool BeforeItem() {
      Close();
      this.waitingCounter = 0;
      int
        index = CurrentIndex
      ;
      waitForNext = wasPaused = false;
      bool
        isStop = stopNext == index
      ;
      bool
        isTimeOut = !isStop && !stopAfter && !SingleMode
      ;
      if (isTimeOut) {
        inTimeOut = true; FormatAndRefresh(true);
        if (stopNext < index) {
          stopNext = -2;
        }
      }
      else if (stopAfter) {
        stopAfter = false;
        player.SetNext();
      }
      else if (isStop) {
        stopNext = -2;
        player.SetNext();
      }
      if (StopPlaying != null) {
        StopPlaying(this, EventArgs.Empty);
      }
      return isTimeOut;
    }
    /// <summary>
    /// Ends the timeout text and updates the tooltip and status before NextPlaying is raised.
    /// </summary>
    void AfterItem() {
      inTimeOut = false;
      FormatWithToolTip();
      if (NextPlaying != null) {
        NextPlaying(this, EventArgs.Empty);
      }
    }

    bool
      inTimeOut = false, wasPaused = false,
      stopAfter = false,
      waitForNext = false
    ;

    /// <summary>
    /// Message 953 is answered with zero and not passed on to the base. A WParam below 3 sets
    /// waitForNext, which Timer_Tick uses to advance at the end of the item.
    /// </summary>
    protected override void WndProc(ref Message msg) {
      if(msg.Msg == 953) {
        msg.Result = IntPtr.Zero;
        if (msg.WParam.ToInt32() < 3) {
          waitForNext = true;
        }
        FormatAndRefresh(false);
        return;
      }
      base.WndProc(ref msg);  // let the base process this message
    }
  }
