/*
 * A Windows Forms picker that lists the non-neutral, non-invariant cultures .NET reports, each
 * with today's time, short and long date, weekday and month in that culture, and returns the
 * chosen culture's LCID as the process exit code. Main first looks for a window titled "Cultures
 * Plus" and, if one exists, brings it forward instead of opening a second form. MainForm builds
 * and sorts the rows in OnLoad through LVComparer and copies fields to the clipboard from a
 * context menu or Ctrl+digit keys. Preferences loads window bounds, column widths and two display
 * toggles from a binary file on first access; MainForm updates those statics on move and resize,
 * and Save writes them back on closing in the order the loader reads them.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Runtime.InteropServices;

static class Program
{
    /// <summary>
    /// Stays 0 unless Enter or row activation picks a selected row, which sets it to that culture's
    /// LCID before the form closes.
    /// </summary>
    public static int ExitCode = 0;

    const int SW_RESTORE = 9;

    [DllImport("User32.dll")]
    private static extern IntPtr FindWindow(string className, string caption);
    [DllImport("User32.dll")]
    private static extern void SetForegroundWindow(IntPtr hWnd);
    [DllImport("User32.dll")]
    private static extern void ShowWindow(IntPtr hWnd, int cmdShow);
    [DllImport("User32.dll")]
    private static extern bool IsIconic(IntPtr hWnd);

    [STAThread]
    public static int Main()
    {
        // The caption matches MainForm's Text, so a second launch focuses the running window and
        // returns 0 without showing a form.
        IntPtr hWnd = FindWindow(null, "Cultures Plus");

        if (hWnd == IntPtr.Zero)
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
        else
        {
            // A minimized window is restored first so that the window brought to the foreground is
            // visible.
            if (IsIconic(hWnd)) { ShowWindow(hWnd, SW_RESTORE); }
            SetForegroundWindow(hWnd);
        }

        return ExitCode;
    }
}

class MainForm : Form
{
    /// <summary>
    /// These are static so the static helpers can reach the single form's list; isInitiated stays
    /// false until OnLoad, so resize and move events raised while the constructor sets Bounds or
    /// Size neither size columns nor overwrite preferences.
    /// </summary>
    static ListView list;
    static ToolTip  toolTip = new ToolTip();
    static LVComparer lvComparer;
    static bool isInitiated;

    public MainForm()
    {
        Text            = "Cultures Plus";
        MaximizeBox     = false;
        Font            = new Font("Arial", 9);
        Icon            = new Icon(GetType(), "Project.ico");

        list            = new ListView();
        list.Parent     = this;
        list.Dock       = DockStyle.Fill;
        list.View       = View.Details;
        list.Sorting    = SortOrder.Ascending;
        list.MultiSelect = false;
        list.FullRowSelect = true;
        list.HideSelection = false;

        list.ListViewItemSorter = lvComparer = new LVComparer();

        ListView.ColumnHeaderCollection columns = list.Columns;
        // This first touch of Preferences runs its loader; the seven stored widths map to columns
        // 2 to 8, while columns 0 and 1 start at width 0 and are later filled from the leftover
        // space by SetColumnWidths.
        int[] columnWidths = Preferences.ColumnWidths;

        columns.Add("Culture", 0, HorizontalAlignment.Left);
        columns.Add("Display", 0, HorizontalAlignment.Left);
        columns.Add("Code", columnWidths[0], HorizontalAlignment.Left);
        columns.Add(NameLCID, columnWidths[1], HorizontalAlignment.Right);
        columns.Add("Time", columnWidths[2], HorizontalAlignment.Right);
        columns.Add("Date", columnWidths[3], HorizontalAlignment.Right);
        columns.Add("Long Date", columnWidths[4], HorizontalAlignment.Right);
        columns.Add("Weekday", columnWidths[5], HorizontalAlignment.Left);
        columns.Add("Month", columnWidths[6], HorizontalAlignment.Left);

        list.ItemActivate   += ListView_ItemActivate;
        list.ColumnClick    += ListView_ColumnClick;

        Rectangle bounds = Preferences.FormBounds;

        if (Preferences.IsLoaded && !bounds.IsEmpty)
        {
            StartPosition = FormStartPosition.Manual;
            Rectangle wa = SystemInformation.WorkingArea;

            if (!bounds.IsEmpty)
            {
                // Shifts the window back inside the working area edge by edge without resizing,
                // e.g. top -30 with a work-area top of 0 moves it down 30; the right and bottom
                // checks run last, so a window larger than the area ends up aligned to the right
                // and bottom edges.
                if (wa.Top > bounds.Top) { bounds.Offset(0, wa.Top - bounds.Top); }
                if (wa.Left > bounds.Left) { bounds.Offset(wa.Left - bounds.Left, 0); }
                if (bounds.Right > wa.Right) { bounds.Offset(wa.Right - bounds.Right, 0); }
                if (bounds.Bottom > wa.Bottom) { bounds.Offset(0, wa.Bottom - bounds.Bottom); }
            }

            // The clamped rectangle is written back so Save stores the visible position even if
            // the window never moves.
            Bounds = Preferences.FormBounds = bounds;
        }
        else
        {
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(1024, 560);
        }

        MinimumSize = new Size(800, 410);
    }

    static void FillList()
    {
        DateTime today = DateTime.Now;

        // Rows are added inside BeginUpdate/EndUpdate, and since Sorting and the sorter are
        // already set, they are placed in comparer order as they are added.
        list.BeginUpdate();
        list.Items.Clear();

        foreach (CultureInfo info in CultureInfo.GetCultures(CultureTypes.AllCultures))
        {
            // Neutral cultures and the invariant culture (empty name) are skipped.
            if (info.IsNeutralCulture || info.Name == "")
            { continue; }

            // Item text plus the sub-items follow the column order; Tag keeps the CultureInfo so
            // copy, LCID and exit handlers read from it rather than from cell text.
            ListViewItem item = list.Items.Add(info.EnglishName);
            ListViewItem.ListViewSubItemCollection subItems = item.SubItems;

            subItems.Add(info.DisplayName);
            subItems.Add(info.Name);
            subItems.Add(GetInfoLCID(info));
            subItems.Add(today.ToString("t", info));
            subItems.Add(today.ToString("d", info));
            subItems.Add(today.ToString("D", info));
            // DayOfWeek counts from Sunday as 0, matching DayNames; Month is 1-based, so 1 is
            // subtracted for MonthNames.
            subItems.Add(info.DateTimeFormat.DayNames[(int)today.DayOfWeek]);
            subItems.Add(info.DateTimeFormat.MonthNames[today.Month - 1]);

            item.Tag = info;

            if (Thread.CurrentThread.CurrentCulture.Equals(info))
            {
                item.ForeColor = Color.MediumBlue;
            }
        }

        list.EndUpdate();
    }

    static string Capital(string item)
    {
        // Upper-cases the first character and lower-cases the rest, e.g. "mONDAY" gives "Monday";
        // an empty string throws.
        return Char.ToUpper(item[0]) + item.Substring(1).ToLower();
    }

    /// <summary>
    /// Rebuilds a tab-separated line from the Tag's CultureInfo and the current time, leaving out
    /// the Display column and using the current hex or decimal LCID form.
    /// </summary>
    static string ListViewText(ListViewItem item)
    {
        DateTime today = DateTime.Now;
        CultureInfo info = item.Tag as CultureInfo;

        return info.EnglishName + "\t"
            + info.Name + "\t"
            + GetInfoLCID(info) + "\t"
            + today.ToString("t", info) + "\t"
            + today.ToString("d", info) + "\t"
            + today.ToString("D", info) + "\t"
            + info.DateTimeFormat.DayNames[(int)today.DayOfWeek] + "\t"
            + info.DateTimeFormat.MonthNames[today.Month - 1]
            ;
    }

    static void SetColumnWidths()
    {
        if (isInitiated)
        {
            ListView.ColumnHeaderCollection columns = list.Columns;

            // The space left after the seven fixed columns is split between Culture (column 0) and
            // Display (column 1).
            int width = list.ClientSize.Width
                - columns[2].Width
                - columns[3].Width
                - columns[4].Width
                - columns[5].Width
                - columns[6].Width
                - columns[7].Width
                - columns[8].Width;

            // Display is wanted only when it is not switched off (InDisplay) and the thread
            // culture is not English; e.g. width 400 with Display gives 200 and 200, width 300
            // gives Culture 180 and Display 120, width 250 leaves Display at 70, below 99, so
            // Culture takes all 250.
            bool hasDisplay = !Preferences.InDisplay && Thread.CurrentThread.CurrentCulture.ThreeLetterISOLanguageName != "eng";
            int widthDisplay = hasDisplay ? width / 2 : width;

            if (widthDisplay < 180)
            {
                widthDisplay = 180;
            }

            widthDisplay = width - widthDisplay;

            if (widthDisplay < 99)
            {
                widthDisplay = 0;
            }

            columns[0].Width = width - widthDisplay;
            columns[1].Width = widthDisplay;
        }
    }

    void SetPreferences()
    {
        // Only the Normal state is recorded, so maximized or minimized bounds are never saved;
        // widths are written straight into the array Preferences holds.
        if (isInitiated && WindowState == FormWindowState.Normal)
        {
            Preferences.FormBounds = Bounds;

            int[] columnWidths = Preferences.ColumnWidths;
            for (int i = 0; i < columnWidths.Length; i++)
            {
                columnWidths[i] = list.Columns[i + 2].Width;
            }
        }
    }

    protected override void OnLoad(EventArgs ea)
    {
        base.OnLoad(ea);
        // Set before FillList and SetColumnWidths so the first sizing pass is not skipped.
        isInitiated = true;

        ContextMenu contextMenu = list.ContextMenu = new ContextMenu();
        Menu.MenuItemCollection items = contextMenu.MenuItems;
        EventHandler handler = new EventHandler(MenuItem_Common);

        items.Add(new MenuItem("Copy Name", handler, Shortcut.Ins));
        items.Add(new MenuItem("Copy Code", handler, Shortcut.CtrlIns));
        items.Add("-");
        items.Add(new MenuItem("Copy Line", handler, Shortcut.ShiftIns));
        items.Add(new MenuItem("Copy List", handler, Shortcut.CtrlShiftC));
        items.Add("-");
        items.Add(new MenuItem("In System", handler, Shortcut.CtrlI));

        FillList();
        SetColumnWidths();

        // Top is the list's pixel offset in the form, 0 here because it fills the client area, so
        // the first row is selected.
        list.SelectedIndices.Add(list.Top);
    }

    protected override void OnClosing(System.ComponentModel.CancelEventArgs ea)
    {
        base.OnClosing(ea);
        // Saves whatever the static preferences hold, including widths copied by the last move or
        // resize.
        Preferences.Save();
    }

    protected override void OnMove(EventArgs ea)
    {
        base.OnMove(ea);
        SetPreferences();
    }

    protected override void OnResize(EventArgs ea)
    {
        base.OnResize(ea);
        // Columns are resized before the widths are recorded.
        SetColumnWidths();
        SetPreferences();
    }

    protected override bool ProcessDialogKey(Keys keyData)
    {
        Keys key = keyData & Keys.KeyCode;
        Keys modifier = keyData & Keys.Modifiers;

        if (modifier == Keys.None)
        {
            // Escape and Return return false, so the base still handles them; Return closes only
            // when a row is selected.
            if (key == Keys.Escape)
            {
                Close();
            }

            if (key == Keys.Return)
            {
                ExitWithCode();
            }

            if (key == Keys.Space || key == Keys.Apps)
            {
                list.ContextMenu.Show(list, new Point(0, 0));
                return true;
            }
        }
        else if (modifier == Keys.Control)
        {
            // Ctrl+1 gives index 0; the loop counts only columns with nonzero width, so the digit
            // picks among visible columns, e.g. with Culture, Code and later columns shown and
            // Display hidden, Ctrl+2 copies the Code cell.
            int index = key - Keys.D1;
            ListView.ColumnHeaderCollection columns = list.Columns;
            int count = columns.Count;

            if (index >= 0 && index < count)
            {
                for (int i = 0; i < count; i++)
                {
                    if (columns[i].Width != 0)
                    {
                        if (index == 0 && SelectedItem != null) {
                            string text = columns[i].Text;
                            string code = SelectedItem.SubItems[i].Text;
                            // Header text "Wnd" forces upper case and "ISO" lower case; any other
                            // header copies the cell unchanged.
                            CopyToClipboard(text == "Wnd" ? code.ToUpper() : text == "ISO" ? code.ToLower() : code);
                        }
                        index--;
                    }
                }
            }
            else if (key == Keys.N || key == Keys.M)
            {
                // Ctrl+N or Ctrl+M flips the Display column on or off.
                Preferences.InDisplay = !Preferences.InDisplay;
                SetColumnWidths();
                return true;
            }
        }

        return base.ProcessDialogKey(keyData);
    }

    void MenuItem_Common(object obj, EventArgs ea)
    {
        ListViewItem item = SelectedItem;

        if (item == null)
        {
            return;
        }

        string text = null;
        CultureInfo info = item.Tag as CultureInfo;

        // Dispatch is by menu caption, so a renamed menu item must be renamed here too; with no
        // selected row every item, including Copy List and In System, does nothing.
        switch ((obj as MenuItem).Text)
        {
            case "Copy Code":
                text = info.Name;
                break;
            case "Copy Name":
                text = info.EnglishName;
                break;
            case "Copy Line":
                text = ListViewText(item);
                break;
            case "Copy List":
                // Copies every row in its current sort order, each ending with CR LF.
                foreach (ListViewItem i in list.Items)
                {
                    text += ListViewText(i) + "\r\n";
                }
                break;
            case "In System":
                // Opens the Control Panel regional settings; text stays null, so nothing is
                // copied.
                System.Diagnostics.Process.Start("control.exe", "international");
                break;
        }

        CopyToClipboard(text);
    }

    static void CopyToClipboard(string text)
    {
        if (text != null)
        {
            // The true argument keeps the text on the clipboard after the program exits; the
            // tooltip shows it for 2000 ms at the list's corner.
            Clipboard.SetDataObject(text, true);
            toolTip.Show(text, list, new Point(0, 0), 2000);
        }
    }

    static string NameLCID
    {
        get { return "Code " + (Preferences.LCIDInHex ? "(h)" : "(d)"); }
    }

    static string GetInfoLCID(CultureInfo info)
    {
        int lcid = info.LCID;
        // LCID 1033 shows as "1033" in decimal or "409" in hex.
        return lcid.ToString(Preferences.LCIDInHex ? "X" : "D");
    }

    void ListView_ColumnClick(object sender, ColumnClickEventArgs ea)
    {
        int column = ea.Column;

        // Clicking the LCID header toggles hex or decimal and rewrites its header and every row's
        // cell instead of sorting.
        if (column == 3)
        {
            Preferences.LCIDInHex = !Preferences.LCIDInHex;
            list.Columns[3].Text = NameLCID;

            foreach (ListViewItem item in list.Items)
            {
                item.SubItems[3].Text = GetInfoLCID(item.Tag as CultureInfo);
            }

            return;
        }

        // Only columns 0 to 2 sort, and only when the column changes; the selected row is scrolled
        // back into view afterwards.
        if (column < 3 && lvComparer.Column != column)
        {
            ListViewItem selected = list.SelectedItems.Count > 0 ? list.SelectedItems[0] : null;

            lvComparer.Column = column;
            list.Sort();

            if (selected != null)
            {
                list.EnsureVisible(selected.Index);
            }
        }
    }

    void ListView_ItemActivate(object sender, EventArgs ea)
    {
        ExitWithCode();
    }

    void ExitWithCode()
    {
        ListViewItem item = SelectedItem;

        if (item != null)
        {
            Program.ExitCode = (item.Tag as CultureInfo).LCID;
            Close();
        }
    }

    static ListViewItem SelectedItem
    {
        get
        {
            ListView.SelectedListViewItemCollection items = list.SelectedItems;
            return (items.Count > 0) ? items[0] : null;
        }
    }
}

/// <summary>
/// Orders rows by the text in the chosen column using culture-sensitive String.Compare; non-items
/// compare equal, and a column beyond either row's sub-items falls back to column 0.
/// </summary>
class LVComparer : IComparer
{
    public int Column = 0;

    public int Compare(object obj1, object obj2)
    {
        ListViewItem item1 = obj1 as ListViewItem, item2 = obj2 as ListViewItem;
        if (item1 == null || item2 == null)
        {
            return 0;
        }

        ListViewItem.ListViewSubItemCollection subItems1 = item1.SubItems, subItems2 = item2.SubItems;
        int column = Column;

        if (subItems1.Count <= column || subItems2.Count <= column)
        {
            column = 0;
        }

        return String.Compare(subItems1[column].Text, subItems2[column].Text);
    }
}

static class Preferences
{
    public static bool IsLoaded = false;
    public static string CommonPath;
    public static Rectangle FormBounds;
    public static bool LCIDInHex;
    public static bool InDisplay;

    static Preferences()
    {
        string exePath = Path.GetDirectoryName(Application.ExecutablePath);
        bool isDriveLocal = false;  // a network share (\\server\share) has no drive: the data stays beside the program
        try
        {
            DriveInfo drive = new DriveInfo(exePath);

            // A fixed drive qualifies if its label is empty or its root matches the system
            // directory's first three characters, case-insensitively; a path DriveInfo rejects
            // with ArgumentException keeps the data beside the program.
            isDriveLocal = drive.DriveType == DriveType.Fixed
                && (String.IsNullOrEmpty(drive.VolumeLabel)
                || String.Compare(drive.Name, 0, Environment.SystemDirectory, 0, 3, true) == 0);
        }
        catch (ArgumentException)
        {
        }

        CommonPath = Path.Combine(isDriveLocal
            ? Path.GetDirectoryName(Application.UserAppDataPath)
            : exePath, "CulturesPlus.dat");

        BinaryReader br = null;

        try
        {
            // Reads four bounds ints, seven widths and two flags in the order Save writes them;
            // any failure is swallowed, widths go through a temporary array so a short file leaves
            // the defaults intact, and IsLoaded is set only after every field is read.
            br = new BinaryReader(new FileStream(CommonPath, FileMode.Open, FileAccess.Read, FileShare.Read));
            FormBounds.X = br.ReadInt32();
            FormBounds.Y = br.ReadInt32();
            FormBounds.Width = br.ReadInt32();
            FormBounds.Height = br.ReadInt32();
            // Static field initializers run before this constructor body, so ColumnWidths already
            // holds its seven defaults here.
            int length = ColumnWidths.Length;
            int[] columnWidths = new int[length];
            for (int i = 0; i < length; i++)
            {
                columnWidths[i] = br.ReadInt32();
            }
            columnWidths.CopyTo(ColumnWidths, 0);
            LCIDInHex = br.ReadBoolean();
            InDisplay = br.ReadBoolean();
            IsLoaded = true;
        }
        catch { }

        if (br != null)
        {
            br.Close();
        }
    }

    public static void Save()
    {
        BinaryWriter bw = null;

        try
        {
            // FileMode.Create truncates any earlier file; write errors are ignored and the stream
            // is still closed.
            bw = new BinaryWriter(new FileStream(CommonPath, FileMode.Create, FileAccess.Write));
            bw.Write(FormBounds.X);
            bw.Write(FormBounds.Y);
            bw.Write(FormBounds.Width);
            bw.Write(FormBounds.Height);
            for (int i = 0; i < ColumnWidths.Length; i++)
            {
                bw.Write(ColumnWidths[i]);
            }
            bw.Write(LCIDInHex);
            bw.Write(InDisplay);
        }
        catch { }

        if (bw != null)
        {
            bw.Close();
        }
    }

    /// <summary>
    /// Defaults for columns 2 to 8 in order; the length also fixes how many ints the data file
    /// holds.
    /// </summary>
    public static int[] ColumnWidths = { 80, 60, 99, 90, 210, 85, 99 };
}
