/*
 * Lists every specific culture with the current time, date, weekday and month formatted in that
 * culture. LVComparer sorts by column 0 or 1. Activating a row raises InfoSelected, and the
 * CultureInfo property reads or selects a row by the culture kept in its Tag.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// Выбор языка из списка культур (по образцу Cultures List и Cultures Plus): двойной щелчок или Enter сообщает о выборе
/// </summary>
internal class CulturesForm : EscapeForm
{
    public event EventHandler InfoSelected;
    ListView list;
    LVComparer lvComparer;

    public CulturesForm(Form owner, string title, Rectangle bounds)
    {
        Owner = owner;
        Text = title;
        FormBorderStyle = FormBorderStyle.SizableToolWindow;
        ShowInTaskbar = false;
        CaptureBySize = false;

        ListView li = list = new ListView();
        li.Parent = this;
        li.Dock = DockStyle.Fill;
        li.View = View.Details;
        li.Sorting = SortOrder.Ascending;
        li.MultiSelect = false;
        li.FullRowSelect = true;
        li.HideSelection = false;
        li.ListViewItemSorter = lvComparer = new LVComparer();
        li.Columns.Add("Язык", 180, HorizontalAlignment.Left);
        li.Columns.Add("Код", 60, HorizontalAlignment.Left);
        li.Columns.Add("Время", 60, HorizontalAlignment.Right);
        li.Columns.Add("Дата", 80, HorizontalAlignment.Right);
        li.Columns.Add("День", 90, HorizontalAlignment.Left);
        li.Columns.Add("Месяц", 90, HorizontalAlignment.Left);
        // The event is raised only when a handler is attached and a row is selected.
        li.ItemActivate += delegate { if (InfoSelected != null && CultureInfo != null) InfoSelected(this, EventArgs.Empty); };
        li.ColumnClick += ListView_ColumnClick;
        FillList();

        // Empty bounds open a 600 × 400 window centred on the screen. Otherwise the bounds are
        // checked and applied.
        if (Common.IsEmpty(bounds))
        {
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(600, 400);
        }
        else
        {
            StartPosition = FormStartPosition.Manual;
            Common.TestBounds(ref bounds);
            Bounds = bounds;
        }
    }

    void FillList()
    {
        DateTime today = DateTime.Now;
        list.BeginUpdate();
        foreach (CultureInfo info in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
        {
            ListViewItem item = list.Items.Add(info.DisplayName);
            item.SubItems.Add(info.Name);
            item.SubItems.Add(today.ToString("t", info));
            item.SubItems.Add(today.ToString("d", info));
            // DayNames starts at Sunday, matching DayOfWeek. MonthNames is zero-based, so the
            // month needs Month - 1.
            item.SubItems.Add(info.DateTimeFormat.DayNames[(int)today.DayOfWeek]);
            item.SubItems.Add(info.DateTimeFormat.MonthNames[today.Month - 1]);
            item.Tag = info;
            // The current thread culture is shown in blue.
            if (Thread.CurrentThread.CurrentCulture.Equals(info)) item.ForeColor = Color.MediumBlue;
        }
        list.EndUpdate();
    }

    void ListView_ColumnClick(object sender, ColumnClickEventArgs ea)
    {
        int column = ea.Column;
        // Only the name and code columns sort, and clicking the column already sorted does
        // nothing. After a re-sort the selected row is scrolled back into view.
        if (column < 2 && lvComparer.Column != column)
        {
            lvComparer.Column = column;
            list.Sort();
            if (list.SelectedIndices.Count > 0) list.EnsureVisible(list.SelectedIndices[0]);
        }
    }

    /// <summary>
    /// Ширина первой колонки (названия языка)
    /// </summary>
    public int LastColumnWidth
    {
        get { return list.Columns[0].Width; }
        set { list.Columns[0].Width = value; }
    }

    /// <summary>
    /// Выбранная культура; присваивание выделяет её строку, не сообщая о выборе
    /// </summary>
    public CultureInfo CultureInfo
    {
        // Returns null when no row is selected.
        get { return list.SelectedItems.Count > 0 ? (CultureInfo)list.SelectedItems[0].Tag : null; }
        set
        {
            foreach (ListViewItem item in list.Items)
            {
                // A null value matches no Tag, so it clears the selection.
                item.Selected = item.Focused = item.Tag.Equals(value);	// Mono keeps the row selected before the list had its window
                if (item.Selected) item.EnsureVisible();
            }
        }
    }
}
