/*
 * Shows a stack of alarm editors, lets the user change how many of them are visible, and passes
 * display settings on to every editor. Visibility drives the flow: on show, each alarm's info is
 * loaded, the visible count is chosen, the form is resized and positioned, and a shared timer
 * starts refreshing the caption clock; on hide, the timer stops and bounds and info are written
 * back. The visible count is fixed by picking a last alarm, cutting the client height at its
 * bottom edge and hanging the plus button on it. Position and alignment live in AlarmManager,
 * either per form index or in one shared slot.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Object = System.Object;

internal class AlarmForm : EscapeForm {
 /// <summary>
 /// The one visible form, if any; the shared timer updates only its caption, and hiding clears it.
 /// </summary>
 private static AlarmForm shown;
 private static bool paintedForms, commonColors, systemColors, gradientBack;
 private static Color formBack, formText;
 private static Icon icon = ExtendedForm.GetIcon("Alarm");
 private AlarmControl[] alarms;
 private string caption;
 private ToolTip toolTip;
 private Button btnPlus;
 private int lastIndex;
 private Control lastAlarm;
 private static System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
 static AlarmForm() {
  // The tick rewrites the caption so the appended short time stays current while the form is
  // visible.
  timer.Tick += new EventHandler(Timer_Tick);
  timer.Interval = 990;
 }
//--- constructor --------------------------------------------------------------
 private static void Timer_Tick(Object sender, EventArgs ea) {
  if (shown != null) shown.SetCaption();
 }
 /// <summary>
 /// Only the first min(used, captions.Length) captions become alarms; setDates must be at least
 /// that long.
 /// </summary>
 public AlarmForm(string caption, string[] captions, bool[] setDates, System.Collections.IList infos, int used) {
  Icon = icon;
  CaptureBySize = false;
  this.caption = caption;
  KeyPreview = true;
  AlarmControl.yGap = AlarmControl.xGap = 13;
  int length = Math.Min(used, captions.Length);
  alarms = new AlarmControl[length];
  // Controls are added bottom alarm first, so docking to Top puts alarm 0 at the top; the
  // collection ends up as alarm[n-1], delimiter, alarm[n-2], …, delimiter, alarm[0], with an alarm
  // at every even position.
  for (int index = length - 1; index >= 0; --index) {
   AlarmControl alarm = alarms[index] = new AlarmControl(captions[index], setDates[index]);
   alarm.Parent = this;
   alarm.Dock = DockStyle.Top;
   alarm.TabIndex = index;
   if (index > 0) {
    Delimiter delimiter = new Delimiter(AlarmControl.xGap, DockStyle.Top);
    delimiter.Parent = this;
   }
   // A null or shorter infos list leaves the remaining alarms without info.
   SetInfo(infos, index);
  }
  // The plus button is not added to the form here; SetAlarmsSize later makes it a child of the
  // last visible alarm.
  Button button = btnPlus = new Button();
  button.FlatStyle = FlatStyle.Popup;
  button.Size = new System.Drawing.Size(11, 11);
  button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
  button.Click += new EventHandler(ButtonPlus_Click);
  toolTip = new ToolTip();
  toolTip.ShowAlways = true;
  Common.SetToolTip(toolTip, button, "Ещё cообщение (Ctrl-ВН)");
  AutoScaleBaseSize = new System.Drawing.Size(5, 13);
  StartPosition = FormStartPosition.Manual;
  ResetColors();
 }
 private void SetInfo(System.Collections.IList infos, int index) {
  if (infos != null) if (index < infos.Count)
   alarms[index].Info = infos[index] as AlarmInfo;
 }
 /// <summary>
 /// Sets the named property on every alarm, hidden ones included, so they match when revealed.
 /// </summary>
 private void SetAlarmsProperty(string name, Object objValue) {
  System.Collections.IEnumerator enumerator = alarms.GetEnumerator();
  while (enumerator.MoveNext())
   Common.SetProperty(enumerator.Current, name, objValue);
 }
 /// <summary>
 /// Makes the given alarm the last visible one: the client height is cut at its Bottom, which clips
 /// every alarm docked below it.
 /// </summary>
 private void SetAlarmsSize(Control alarm) {
  lastAlarm = alarm;
  System.Drawing.Size size = ClientSize;
  if (size.Height != alarm.Bottom) {
   // Size limits are cleared before ClientSize is set so the old limits cannot clamp the new
   // height; afterwards the height is pinned and the width is held to 444–600 scaled units.
   locked = true;
   bool capture = CaptureIt;
   CaptureIt = false;
   MaximumSize = SystemInformation.PrimaryMonitorSize;
   MinimumSize = System.Drawing.Size.Empty;
   ClientSize = new System.Drawing.Size(size.Width, alarm.Bottom);
   MaximumSize = new System.Drawing.Size(Program.GetScaledSize(600), Size.Height);
   MinimumSize = new System.Drawing.Size(Program.GetScaledSize(444), Size.Height);
   // For example, a width of 700 with a 600 maximum becomes 600.
   Width = Math.Min(Math.Max(Width, MinimumSize.Width), MaximumSize.Width); // as Windows keeps a form within them, Mono does not
   locked = false;
   CaptureIt = capture;
  }
  Button button = btnPlus;
  lastIndex = Array.IndexOf(alarms, lastAlarm);
  // The plus button sits on the last alarm's bottom-right corner and is hidden once that alarm's
  // index reaches MaximumAlarms - 1.
  if (lastIndex >= 0 && lastIndex < AlarmManager.MaximumAlarms - 1) {
   button.Visible = true;
   button.Parent = lastAlarm;
   button.Left = lastAlarm.Width - button.Width;
   button.Top = lastAlarm.Height - button.Height;
  } else button.Visible = false;
  SetAlarmLocation();
 }
 /// <summary>
 /// Walks the collection from alarm[n-1] upward; after the decrement, count equals the current
 /// alarm's array index, and controls[index + 2] is the alarm just above it. With byLastAlarm, the
 /// alarm in lastAlarm is picked; otherwise the first one whose index is below MinimumAlarms, or
 /// whose upper neighbour's info has KeepInfo, is picked. Alarm 0 has no upper neighbour, so it is
 /// reached only through the fallback.
 /// </summary>
 private void SetAlarmsSize(bool byLastAlarm) {
  Control.ControlCollection controls = Controls;
  bool sizeSet = false;
  int lastBefore = lastIndex;
  int max = controls.Count - 1;
  bool checkFocused = CheckFocused(lastBefore);
  for (int index = 0, count = alarms.Length; index <= max; ++index) {
   Control control = controls[index];
   AlarmControl alarm = control as AlarmControl;
   if (alarm != null) {
    --count;
    int next = index + 2;
    if (!sizeSet && count < AlarmManager.MaximumAlarms && next <= max) {
     AlarmControl alarmNext = controls[next] as AlarmControl;
     if (byLastAlarm && alarm == lastAlarm
        || !byLastAlarm && (count < AlarmManager.MinimumAlarms || alarmNext.Info.KeepInfo)) {
      sizeSet = true;
      SetAlarmsSize(alarm);
     }
    }
   }
   // Only the chosen alarm and those above it stay in the tab order; delimiters never are.
   control.TabStop = sizeSet && alarm != null;
  }
  if (!sizeSet) SetAlarmsSize(controls[max]);
  //Focus------
  if (lastBefore > lastIndex) {
   int index = GetFocusedAlarm();
   if (index < 0 || index > lastIndex) SetFocusedAlarm(lastIndex, checkFocused);
  }
 }
 private void SetAlarmLocation() {
  int index = AlarmManager.GetIndex(this);
  if (index < 0) return;
  Rectangle bound = AlarmManager.bounds[index];
  // The shared bound is used when SameBounds is set or this form has no stored bound; an empty
  // result centres the form.
  if (AlarmManager.SameBounds || bound.IsEmpty) {
   bound = AlarmManager.SameBound;
   align = AlarmManager.SameAlign;
  } else align = AlarmManager.aligns[index];
  bounds = bound;
  if (bound.IsEmpty) Common.CenterToScreen(this);
  else Bounds = new Rectangle(LastBounds.Location, Size);
  SaveBounds();
 }
 /// <summary>
 /// The first save fills both the shared slot and this form's slot; after that, SameBounds decides
 /// which slot follows the form.
 /// </summary>
 private void SaveBounds() {
  SetBounds();
  byte theAlign = align;
  Rectangle theBound = bounds;
  int index = AlarmManager.GetIndex(this);
  bool sameBounds = AlarmManager.SameBounds;
  if (sameBounds || AlarmManager.SameBound.IsEmpty) {
   AlarmManager.SameAlign = theAlign;
   AlarmManager.SameBound = theBound;
  }
  if (!sameBounds || AlarmManager.bounds[index].IsEmpty) {
   AlarmManager.aligns[index] = theAlign;
   AlarmManager.bounds[index] = theBound;
  }
 }
//--- events -------------------------------------------------------------------
 protected override void OnMouseWheel(MouseEventArgs ea) {
  // Ctrl+Shift+wheel shifts the focused alarm's time by one minute, Shift alone moves focus
  // cyclically, and Ctrl alone adds an alarm (wheel down) or removes one (wheel up).
  bool dn = ea.Delta < 0;
  bool shift = Common.IsShift;
  bool ctrl = Common.IsControl;
  if (ctrl) {
   if (shift) {
    ChangeForTimeIn(dn ? -1 : 1); //in min: 23:59 | 00:01
    return;
   }
  }
  if (shift) SetFocusedAlarm(dn, true);
  else if (ctrl) ChangeForAlarms(dn);
 }
 protected override void OnKeyDown(KeyEventArgs ea) {
  Keys key = ea.KeyCode;
  Keys modifiers = ea.Modifiers;
  bool alt = (modifiers & Keys.Alt) != 0;
  bool ctrl = (modifiers & Keys.Control) != 0;
  if (alt || ctrl) {
   bool up = key == Keys.Up;
   bool dn = key == Keys.Down;
   bool left = key == Keys.Left;
   bool right = key == Keys.Right;
   bool num0 = key == Keys.D0 || key == Keys.NumPad0;
   // Digits 1–9 map to indexes 0–8; for example, Ctrl+Alt+3 calls ChangeTime(2).
   int index = key >= Keys.D1 && key <= Keys.D9 ? key - Keys.D1
              : key >= Keys.NumPad1 && key <= Keys.NumPad9 ? key - Keys.NumPad1 : -1;
   bool num = index != -1;
   if (up || dn || left || right || num0 || num) {
    ea.Handled = true;
    if (alt && ctrl) ChangeForTimeIn(num0 ? 0 : num ? index : dn || left ? -1 : 1); //0:00 | in min: 00:01 | 23:59
    else {
     int focused = GetFocusedAlarm();
     int next = -1;
     // With Ctrl or Alt alone, 0 resets the focused alarm's priority to 0.
     if (num0) { if (focused >= 0) SetPrior(focused, 0); }
     else {
      bool withFocus = left || num || !right && CheckFocused(focused);
      // Alt+Up/Down only picks the cyclic neighbour here, and the focus call below moves to it;
      // Ctrl+Up/Down resizes and leaves next at -1, so no focus moves.
      if (alt) next = num ? index : left || right ? focused : SetFocusedAlarm(dn, false);
      else if (up || dn || num) {
       if (num) next = index; else ChangeForAlarms(dn);
      }
      SetFocusedAlarm(next, withFocus);
     }
    }
   }
  }
  base.OnKeyDown(ea);
 }
 protected override bool ProcessDialogKey(Keys keyData) {
  int focused = GetFocusedAlarm();
  Keys key = keyData & Keys.KeyCode;
  // The Apps key, or Ctrl/Alt+Space, opens the focused alarm's context menu at its top-left corner
  // and consumes the key.
  if (focused >= 0)
   if (key == Keys.Apps
    || (keyData & (Keys.Control | Keys.Alt)) != 0 && key == Keys.Space) {
    Control focusedAlarm = alarms[focused];
    focusedAlarm.ContextMenu.Show(focusedAlarm, Point.Empty);
    return true;
   }
  return base.ProcessDialogKey(keyData);
 }
 protected override void OnLoad(EventArgs ea) {
  base.OnLoad(ea);
  SetAlarmLocation();
 }
 protected override void OnVisibleChanged(EventArgs ea) {
  base.OnVisibleChanged(ea);
  AlarmControl[] theAlarms = alarms;
  int index, count = theAlarms.Length;
  if (Visible) {
   // Info is loaded before sizing, because the automatic choice of the last alarm reads KeepInfo.
   for (index = 0; index < count; ++index) theAlarms[index].UpdateInfo();
   SetAlarmsSize(false);
   MainForm.TestForPreferencesBounds(this);
   InputForm.SetDesign(gradientBack, BackColor, ClientSize.Width);
   shown = this;
   timer.Start();
   SetCaption();
  } else {
   shown = null;
   timer.Stop();
   // Bounds are saved before info is returned, so the position stored is the one the user left.
   SaveBounds();
   for (index = 0; index < count; ++index) theAlarms[index].ReturnInfo();
  }
 }
 protected override void OnInputLanguageChanged(InputLanguageChangedEventArgs ea) {
  base.OnInputLanguageChanged(ea);
  SetCaption();
 }
//--- methods ------------------------------------------------------------------
 private bool CheckFocused(int index) {
  return index < 0 || index > lastIndex || alarms[index].CheckFocused();
 }
 private void ChangeForTimeIn(int mins) {
  int focused = GetFocusedAlarm();
  if (focused >= 0) alarms[focused].ChangeTime(mins);
 }
 private void ChangeForAlarms(bool dn) {
  if (dn) ButtonPlus_Click(null, null);
  else ButtonMinus_Click(null, null);
 }
 /// <summary>
 /// Moves cyclically over the visible alarms: with lastIndex 3, Down from 3 gives 0, and Up with
 /// nothing focused (-1) gives lastIndex.
 /// </summary>
 private int SetFocusedAlarm(bool dn, bool setFocus) {
  int index = GetFocusedAlarm();
  int next = dn ? index + 1 : index - 1;
  if (next < 0) next = lastIndex;
  if (next > lastIndex) next = 0;
  if (setFocus) SetFocusedAlarm(next, CheckFocused(index));
  return next;
 }
 private void SetFocusedAlarm(int index, bool inCheck) {
  if (index >= 0 && index <= lastIndex) alarms[index].Focus(inCheck);
 }
 private int GetFocusedAlarm() {
  // Only visible alarms, 0 to lastIndex, are searched.
  for (int index = 0; index <= lastIndex; ++index) if (alarms[index].ContainsFocus) return index;
  return -1;
 }
//--- events
 private void ButtonMinus_Click(Object sender, EventArgs ea) {
  int index = Array.IndexOf(alarms, lastAlarm);
  // At least MinimumAlarms alarms stay visible; the current bounds are saved first because the
  // resize reloads the position from the stored bounds.
  if (index >= AlarmManager.MinimumAlarms) {
   SaveBounds();
   lastAlarm = alarms[index - 1];
   SetAlarmsSize(true);
  }
 }
 private void ButtonPlus_Click(Object sender, EventArgs ea) {
  // A Shift+click on the button removes an alarm instead; keyboard and wheel callers pass a null
  // sender, so Shift is not checked for them.
  if (sender != null && Common.IsShift) { ButtonMinus_Click(null, null); return; }
  int index = Array.IndexOf(alarms, lastAlarm);
  if (index >= 0 && index < AlarmManager.MaximumAlarms - 1) {
   SaveBounds();
   lastAlarm = alarms[index + 1];
   SetAlarmsSize(true);
  }
 }
//--- properties ---------------------------------------------------------------
 public void SetCaption() { Text = caption; }
 public override string Text {
  // With more than one input language installed, the current language's display name is added in
  // brackets, shortened through Common.Substring just before its last '('.
  set { if (InputLanguage.InstalledInputLanguages.Count > 1) {
        string name = InputLanguage.CurrentInputLanguage.Culture.DisplayName;
        int pos = name.LastIndexOf('(');
        if (pos > 0) name = Common.Substring(name, pos - 1);
        value = value + " [ " + name + " ]";
       }
       value = value + " - " + AlarmInfo.Now.ToShortTimeString();
       // The tick repeats the same text every second, so the caption is assigned only when it
       // differs.
       if (base.Text != value) base.Text = value;
  }
 }
 public void UpdateAlarms(System.Collections.IList infos) {
  for (int index = 0, count = alarms.Length; index < count; ++index) SetInfo(infos, index);
 }
 public override void ResetColors() {
  ForeColor = GetTextColor(formText);
  BackColor = GetBackColor(formBack);
 }
 public void SetCalendarColors(MonthCalendar calendar) {
  // A null calendar selects the system colors.
  bool system = calendar == null;
  CalendarForeColor = system ? SystemColors.WindowText : calendar.ForeColor;
  CalendarBackColor = system ? SystemColors.Window : calendar.BackColor;
  CalendarTitleBackColor = system ? SystemColors.ActiveCaption : calendar.TitleBackColor;
  CalendarTitleForeColor = system ? SystemColors.ActiveCaptionText : calendar.TitleForeColor;
  CalendarTrailForeColor = system ? SystemColors.GrayText : calendar.TrailingForeColor;
 }
 public bool ThickBorder {
  set { SetFormBorder(value ? FormBorderStyle.Sizable : FormBorderStyle.SizableToolWindow); }
 }
 public bool PaintedForms { set { OwnPainted = paintedForms = value; } }
 public bool GradientBack { set { Gradiented = gradientBack = value; } }
 public bool ColorsCommon {
  set { FromCommon = commonColors = value; ResetColors(); }
 }
 public bool ColorsSystem { set { FromSystem = systemColors = value; ResetColors(); } }
 public Color FormBack {
  // The raw value is kept for ResetColors, and GetBackColor decides the color actually shown.
  set { BackColor = GetBackColor(formBack = value); }
 }
 public Color FormText {
  set { ForeColor = GetTextColor(formText = value); }
 }
 public override Color BackColor { set { base.BackColor = value; } }
 public bool LeadAlarms { set { LeadIt = value; } }
 public Font TextFont { set { SetAlarmsProperty("TextFont", value); } }
 public bool ToolTips {
  set { SetAlarmsProperty("ToolTips", value); toolTip.Active = value; }
 }
 public string AnywayText { set { SetAlarmsProperty("AnywayText", value); } }
 public string TimeFormat { set { SetAlarmsProperty("TimeFormat", value); } }
 public bool AnywayCheck { set { SetAlarmsProperty("AnywayCheck", value); } }
 public FlatStyle CheckType { set { SetAlarmsProperty("CheckType", value); } }
 public BorderStyle BoxType { set { SetAlarmsProperty("BoxType", value); } }
 public Color DescFore { set { SetAlarmsProperty("DescFore", value); } }
 public Color DescBack { set { SetAlarmsProperty("DescBack", value); } }
 public Color UpDnFore { set { SetAlarmsProperty("UpDnFore", value); } }
 public bool ShowSigns { set { SetAlarmsProperty("ShowSigns", value); } }
 public Color OpenSign { set { SetAlarmsProperty("OpenSign", value); } }
 public Color SoundSign { set { SetAlarmsProperty("SoundSign", value); } }
 public Color AnywaySign { set { SetAlarmsProperty("AnywaySign", value); } }
 public Color CalendarForeColor { set { SetAlarmsProperty("CalendarForeColor", value); } }
 public Color CalendarBackColor { set { SetAlarmsProperty("CalendarBackColor", value); } }
 public Color CalendarTitleBackColor { set { SetAlarmsProperty("CalendarTitleBackColor", value); } }
 public Color CalendarTitleForeColor { set { SetAlarmsProperty("CalendarTitleForeColor", value); } }
 public Color CalendarTrailForeColor { set { SetAlarmsProperty("CalendarTrailForeColor", value); } }
 /// <summary>
 /// These accessors index the full alarm array, not only the visible alarms.
 /// </summary>
 public DateTime GetTime(int index) { return alarms[index].DTime; }
 public void SetTime(int index, DateTime time) { alarms[index].DTime = time; }
 public bool GetCheck(int index) { return alarms[index].UseIt; }
 public void SetCheck(int index, bool check) { alarms[index].UseIt = check; }
 public int GetPrior(int index) { return alarms[index].Prior; }
 public void SetPrior(int index, byte prior) { alarms[index].Prior = prior; }
}
