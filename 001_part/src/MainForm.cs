/*
 * Lists the system's cultures so the user can copy their names and codes or pick one, whose LCID
 * becomes the exit code. The constructor builds the columns and restores saved bounds; OnLoad adds
 * the context menu, fills the list and sizes the two name columns. The static isInitiated flag
 * keeps the resize and move handlers idle until loading is done. Each row's Tag holds its
 * CultureInfo, which the copy and exit paths read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

class MainForm : Form {
	private static ListView list;
	private static ToolTip toolTip = new ToolTip();
	private static LVComparer lvComparer;

	private static bool isInitiated;
	
	public MainForm() {
		Text = "Cultures List";
		MaximizeBox = false;
		Font = new Font("Arial", 9);
		Icon = new Icon(GetType(), "Project.ico");

		list = new ListView();
		list.Parent = this;
		list.Dock = DockStyle.Fill;
		list.View = View.Details;
		list.Sorting = SortOrder.Ascending;
		list.MultiSelect = false;
		list.FullRowSelect = true;
		list.HideSelection = false;
		list.ListViewItemSorter = lvComparer = new LVComparer();
		// The two name columns start at width zero; SetColumnWidths gives them the space the code
		// columns leave once the form is loaded.
		list.Columns.Add("Culture", 0, HorizontalAlignment.Left);
		list.Columns.Add("Display", 0, HorizontalAlignment.Left);
		// The four saved widths map to columns 2 to 5, the same shift SetPreferences uses when
		// writing them back.
		int[] widths = Preferences.ColumnWidths;
		list.Columns.Add("Code", widths[0], HorizontalAlignment.Left);
		list.Columns.Add("ISO", widths[1], HorizontalAlignment.Left);
		list.Columns.Add("ISO", widths[2], HorizontalAlignment.Left);
		list.Columns.Add("Wnd", widths[3], HorizontalAlignment.Left);
		list.ItemActivate += ListView_ItemActivate;
		list.ColumnClick += ListView_ColumnClick;

		Rectangle rect = Preferences.FormBounds;
		// Saved bounds are shifted, not resized, into the working area; a Left of -50 with the
		// area starting at 0 moves the form right by 50.
		if (Preferences.IsLoaded && !rect.IsEmpty) {
			StartPosition = FormStartPosition.Manual;
			Rectangle screen = SystemInformation.WorkingArea;
			if (!rect.IsEmpty) {
				if (screen.Top > rect.Top) {
					rect.Offset(0, screen.Top - rect.Top);
				}
				if (screen.Left > rect.Left) {
					rect.Offset(screen.Left - rect.Left, 0);
				}
				if (rect.Right > screen.Right) {
					rect.Offset(screen.Right - rect.Right, 0);
				}
				if (rect.Bottom > screen.Bottom) {
					rect.Offset(0, screen.Bottom - rect.Bottom);
				}
			}
			// Setting Bounds raises OnResize and OnMove, which do nothing yet because isInitiated
			// is still false.
			Bounds = Preferences.FormBounds = rect;
		} else {
			StartPosition = FormStartPosition.CenterScreen;
			Size = new Size(520, 430);
		}
		MinimumSize = new Size(480 + 3, 410);
	}
	
	private static void FillList() {
		list.BeginUpdate();
		list.Items.Clear();
		foreach (CultureInfo cultureInfo in CultureInfo.GetCultures(CultureTypes.AllCultures)) {
			// The short list holds only neutral (language-only) cultures and the full list only
			// specific ones; the empty-name test drops the invariant culture.
			if (cultureInfo.IsNeutralCulture == Preferences.ShortList && cultureInfo.Name != "") {
				ListViewItem item = list.Items.Add(cultureInfo.EnglishName);
				var subItems = item.SubItems;
				subItems.Add(cultureInfo.DisplayName);
				subItems.Add(cultureInfo.Name);
				subItems.Add(Capital(cultureInfo.TwoLetterISOLanguageName));
				subItems.Add(Capital(cultureInfo.ThreeLetterISOLanguageName));
				subItems.Add(Capital(cultureInfo.ThreeLetterWindowsLanguageName));
				item.Tag = cultureInfo;
				if (Thread.CurrentThread.CurrentCulture.Equals(cultureInfo)) {
					item.ForeColor = Color.MediumBlue;
				}
			}
		}
		list.EndUpdate();
	}
	private static string Capital(string item) {
		return char.ToUpper(item[0]) + item.Substring(1).ToLower();
	}
	private static string ListViewText(ListViewItem item) {
		var cultureInfo = item.Tag as CultureInfo;
		// Tab-separated, with the ISO codes in their original case and without the display name.
		return cultureInfo.EnglishName + '\t' + cultureInfo.Name + '\t' +
			   cultureInfo.TwoLetterISOLanguageName + '\t' +
			   cultureInfo.ThreeLetterISOLanguageName + '\t' +
			   cultureInfo.ThreeLetterWindowsLanguageName;
	}

	private static void SetColumnWidths() {
		if (isInitiated) {
			var columns = list.Columns;
			// Example: client width 400 minus 230 for the code columns leaves 270; under a
			// non-English culture that halves to 135, is raised to 180, and leaves 90 for Display,
			// which is under 99, so Display is hidden and Culture gets all 270.
			var width = list.ClientSize.Width - columns[2].Width
						   - columns[3].Width - columns[4].Width - columns[5].Width;
			bool hasDisplay = Thread.CurrentThread.CurrentCulture.ThreeLetterISOLanguageName != "eng";
			var widthDisplay = hasDisplay ? width / 2 : width;
			if (widthDisplay < 180) widthDisplay = 180;
			widthDisplay = width - widthDisplay;
			if (widthDisplay < 99) widthDisplay = 0;
			columns[0].Width = width - widthDisplay;
			columns[1].Width = widthDisplay;
		}
	}
	private void SetPreferences() {
		// Only normal-state bounds are kept, so maximizing or minimizing does not overwrite them;
		// the widths go into the shared Preferences array itself.
		if (isInitiated && WindowState == FormWindowState.Normal) {
			Preferences.FormBounds = this.Bounds;
			int[] widths = Preferences.ColumnWidths;
			for (int index = 0; index < widths.Length; index++) {
				widths[index] = list.Columns[index + 2].Width;
			}
		}
	}

	protected override void OnLoad(EventArgs ea) {
		base.OnLoad(ea);
		isInitiated = true;
		var contextMenu = list.ContextMenu = new ContextMenu();
		var items = contextMenu.MenuItems;
		var onClick = new EventHandler(MenuItem_Common);
		// MenuItem_Common dispatches on these captions, so renaming an item means renaming its
		// case there too.
		items.Add(new MenuItem("Copy Name", onClick, Shortcut.Ins));
		items.Add(new MenuItem("Copy Code", onClick, Shortcut.CtrlIns));
		items.Add("-");
		items.Add(new MenuItem("Copy Line", onClick, Shortcut.ShiftIns));
		items.Add(new MenuItem("Copy List", onClick, Shortcut.CtrlShiftC));
		items.Add("-");
		items.Add(new MenuItem("In System", onClick, Shortcut.CtrlI));

		FillList();
		SetColumnWidths();
		list.SelectedIndices.Add(list.Top);
	}
	protected override void OnClosing(CancelEventArgs ea) {
		base.OnClosing(ea);
		Preferences.Save();
	}
	protected override void OnMove(EventArgs ea) {
		base.OnMove(ea);
		SetPreferences();
	}
	protected override void OnResize(EventArgs ea) {
		base.OnResize(ea);
		SetColumnWidths();
		SetPreferences();
	}
	protected override bool ProcessDialogKey(Keys keyData) {
		Keys key = keyData & Keys.KeyCode;
		Keys mod = keyData & Keys.Modifiers;
		if (mod == Keys.None) {
			if (key == Keys.Escape) {
				Close();
			}
			if (key == Keys.Enter) {
				ExitWithCode();
			}
			if (key == Keys.Space || key == Keys.Apps) {
				list.ContextMenu.Show(list, Point.Empty);
				return true;
			}
		} else if (mod == Keys.Control) {
			// Ctrl+1, Ctrl+2 and so on count only visible columns: with Display hidden, Ctrl+2
			// copies Code. Counting goes on past the copied column, so only one value is copied.
			int index = key - Keys.D1;
			var columns = list.Columns;
			int count = columns.Count;
			if (index >= 0 && index < count) {
				for (int col = 0; col < count; col++) {
					if (columns[col].Width != 0) {
						if (index == 0 && SelectedItem != null) {
							var text = columns[col].Text;
							var value = SelectedItem.SubItems[col].Text;
							CopyToClipboard(
								text == "Wnd" ? value.ToUpper() :
								text == "ISO" ? value.ToLower() :
								value);
						}
						index--;
					}
				}
			} else if (key == Keys.N || key == Keys.M) {
				Preferences.ShortList = !Preferences.ShortList;
				FillList();
				return true;
			}
		}
		return base.ProcessDialogKey(keyData);
	}
	private void MenuItem_Common(object obj, EventArgs ea) {
		var item = SelectedItem;
		if (item == null) return;
		string text = null;
		CultureInfo cultureInfo = item.Tag as CultureInfo;
		// Copy List appends onto a null start, which C# treats as empty; In System leaves text
		// null, so nothing is copied.
		switch ((obj as MenuItem).Text) {
		case "Copy Code":
			text = cultureInfo.Name;
			break;
		case "Copy Name":
			text = cultureInfo.EnglishName;
			break;
		case "Copy Line":
			text = ListViewText(item);
			break;
		case "Copy List":
			foreach (ListViewItem listItem in list.Items) {
				text += ListViewText(listItem) + "\r\n";
			}
			break;
		case "In System":
			System.Diagnostics.Process.Start("control.exe", "international");
			break;
		}
		CopyToClipboard(text);
	}
	private static void CopyToClipboard(string text) {
		if (text != null) {
			// Passing true keeps the text on the clipboard after the program exits; the tooltip
			// shows it for two seconds.
			Clipboard.SetDataObject(text, true);
			toolTip.Show(text, list, Point.Empty, 2000);
		}
	}
	private void ListView_ColumnClick(object sender, ColumnClickEventArgs ea) {
		int column = ea.Column;
		// Only Culture, Display and Code sort, always ascending, and clicking the current sort
		// column does nothing; the selected row is scrolled back into view.
		if (column < 3 && lvComparer.Column != column) {
			ListViewItem selected = list.SelectedItems.Count > 0 ? list.SelectedItems[0] : null;
			lvComparer.Column = column;
			list.Sort();
			if (selected != null) {
				list.EnsureVisible(selected.Index);
			}
		}
	}
	private void ListView_ItemActivate(object sender, EventArgs ea) {
		ExitWithCode();
	}
	private void ExitWithCode() {
		var item = SelectedItem;
		if (item != null) {
			CultureInfo cultureInfo = item.Tag as CultureInfo;
			// Main returns this value, so picking a row ends the program with that culture's
			// identifier.
			Program.ExitCode = cultureInfo.LCID;
			Close();
		}
	}
	private static ListViewItem SelectedItem {
		get {
			var items = list.SelectedItems;
			return items.Count > 0 ? items[0] : null;
		}
	}
}
