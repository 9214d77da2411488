/*
 * Makes a form close on a plain Escape and hide instead of closing while the program keeps
 * running. The close reason and the form's relation to the main form decide whether
 * Program.IsClosing is raised. Only then does the close really proceed.
 */
using System.Windows.Forms;

internal class EscapeForm : CapturedForm
	{
	protected bool HideOnClose = true;
	protected virtual bool CloseOnEscape
		{ get {return true;} }
	protected EscapeForm() : base() {}
	/// <summary>
	/// Hides Form.Visible instead of overriding it, so Program.LastForm is recorded only when a
	/// form is shown through an EscapeForm-typed reference.
	/// </summary>
	public new bool Visible
		{
		get { return base.Visible; }
		set {
			if (value)
				Program.LastForm = this;
			base.Visible = value;
			}
		}
	protected override void OnFormClosing(FormClosingEventArgs ea)
		{
		CloseReason cr = ea.CloseReason;
		Form mainForm = Program.MainForm;

		// Exiting the application, closing the main form or its owned forms, shutting down Windows
		// or closing from Task Manager all mark the whole program as closing.
		if (cr == CloseReason.ApplicationExitCall ||
			this == mainForm ||
			cr == CloseReason.FormOwnerClosing &&
			Owner == mainForm ||
			cr == CloseReason.WindowsShutDown ||
			cr == CloseReason.TaskManagerClosing)
			Program.IsClosing = true;

		if (HideOnClose && !Program.IsClosing && Common.IsVisible(this))
			{
			ea.Cancel = true;
			Hide();
			}
		base.OnFormClosing(ea);
		}
	protected override bool ProcessDialogKey(Keys keyData)
		{
		// Any modifier held, such as Shift+Escape, leaves the key to the base handling.
		if (CloseOnEscape &&
			(keyData & Keys.Modifiers) == Keys.None &&
			(keyData & Keys.KeyCode) == Keys.Escape)
			{
			Close();
			return true;
			}
		return base.ProcessDialogKey(keyData);
		}
	}
