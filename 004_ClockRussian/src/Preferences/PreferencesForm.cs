/*
 * Shows a preferences object in a PropertyGrid that fills the window, and colours and sizes that
 * grid from the shared Config. The form subscribes to the static PreferencesBase.AcceptChanges
 * event, so every accepted change whose reason is above Reason.Nothing and at most
 * Reason.LastReason restyles the grid. It unsubscribes when the form closes. Grid selection
 * changes are passed on with the form as sender, and config.prefByEscape decides whether Escape
 * closes the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Окно предпочтений: таблица свойств ClockPreferences
/// </summary>
internal class PreferencesForm : EscapeForm
{
	public Config config;
	PropertyGrid grid = new PropertyGrid();
	/// <summary>
	/// The handler is kept in this field so that OnFormClosed removes this same delegate; otherwise
	/// the static event would keep the closed form and go on restyling it.
	/// </summary>
	AcceptChanges accept;

	public event SelectedGridItemChangedEventHandler SelectedGridItemChanged;

	public PreferencesForm(string caption, Config config, object preferences)
	{
		this.config = config;
		Text = caption;
		StartPosition = FormStartPosition.Manual;
		grid.Dock = DockStyle.Fill;
		grid.SelectedObject = preferences;
		grid.SelectedGridItemChanged += delegate(object sender, SelectedGridItemChangedEventArgs ea)
		{
			if (SelectedGridItemChanged != null) SelectedGridItemChanged(this, ea);
		};
		Controls.Add(grid);
		// причины 1-9 - вид самого окна предпочтений
		PreferencesBase.AcceptChanges += accept = delegate(byte reason)
		{
			if (reason > Reason.Nothing && reason <= Reason.LastReason) SetGridPreferences();
		};
		// Styles the grid once at creation, because the event only fires on later changes.
		SetGridPreferences();
		// Runs after SelectedObject is set, so the groups it collapses exist.
		if (config.closedGroups) grid.CollapseAllGridItems();
	}

	protected override bool CloseOnEscape
	{
		get { return config.prefByEscape; }
	}

	protected override void OnFormClosed(FormClosedEventArgs ea)
	{
		PreferencesBase.AcceptChanges -= accept;
		base.OnFormClosed(ea);
	}

	/// <summary>
	/// Показать изменённые не здесь значения
	/// </summary>
	public void ResetData()
	{
		// Refresh makes the grid read every property of the selected object again, so values
		// changed elsewhere appear.
		grid.Refresh();
	}

	/// <summary>
	/// Вид окна предпочтений из config
	/// </summary>
	public void SetGridPreferences()
	{
		grid.HelpBackColor = config.helpBackColor;
		grid.HelpForeColor = config.helpTextColor;
		grid.ViewBackColor = config.viewBackColor;
		grid.ViewForeColor = config.viewTextColor;
		grid.LineColor = config.lineBackColor;
		grid.CategoryForeColor = config.lineTextColor;
		// When setPrefFont is off, the grid goes back to Control.DefaultFont instead of keeping an
		// earlier custom font.
		grid.Font = config.setPrefFont ? config.prefViewFont : Control.DefaultFont;
		grid.HelpVisible = config.showHelpPane;
		HideOnClose = config.hideOnClose;
	}
}
