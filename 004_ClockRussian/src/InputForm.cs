/*
 * A modal dialog for entering a text or a file name, with a browse button and OK and Cancel
 * buttons. SetValues and SetDesign fill static fields that apply to every dialog created after
 * them. Show returns the text on OK and null otherwise, and disposes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Dialog to enter a text or a file name (with "Open …" to browse for it), in the design of the alarm forms
/// </summary>
internal class InputForm : CapturedForm
{
	static string okText = "OK", cancelText = "Cancel", openTitle, openFilter, folder = "";
	static bool gradientBack;
	static Color formBack = SystemColors.Control;
	static int formWidth = 444;

	private TextBox textBox;

	public static void SetValues(string ok, string cancel, string title, string filter)
	{
		okText = ok;
		cancelText = cancel;
		openTitle = title;
		openFilter = filter;
	}

	public static void SetDesign(bool gradient, Color backColor, int width)
	{
		gradientBack = gradient;
		formBack = backColor;
		formWidth = width;
	}

	public static string Show(string caption, string text)
	{
		using (InputForm form = new InputForm(caption, text))
			return form.ShowDialog() == DialogResult.OK ? form.textBox.Text : null;
	}

	public InputForm(string caption, string text)
	{
		Text = caption;
		FormBorderStyle = FormBorderStyle.FixedToolWindow;
		StartPosition = FormStartPosition.CenterScreen;
		ShowInTaskbar = false;
		CaptureBySize = false;
		gradiented = gradientBack;
		BackColor = formBack;

		// The margin equals the font height. A client height of the text box plus five margins
		// leaves room for the button row.
		int margins = FontHeight;
		TextBox box = textBox = new TextBox();
		box.Parent = this;
		box.Text = text;
		box.Top = box.Left = margins;
		ClientSize = new Size(formWidth, box.Height + margins * 5);
		box.Width = ClientSize.Width - margins * 2;

		Button open = new Button();
		open.Parent = this;
		open.Text = openTitle;
		open.Left = margins;
		open.Top = ClientSize.Height - margins - open.Height;
		open.Click += new EventHandler(Open_Click);

		// AddButtons returns the buttons leftmost first, so item 0 is OK and item 1 is Cancel.
		System.Collections.ArrayList list = ButtonService.AddButtons("OKCancel", this);
		((Button)list[0]).Text = okText;
		((Button)list[1]).Text = cancelText;
	}

	private void Open_Click(object sender, EventArgs ea)
	{
		string fileName = textBox.Text;

		// The browse starts from the current text, and the static folder is kept between dialogs.
		if (Common.OpenSaveFile(true, ref folder, openFilter, ref fileName, openTitle))
			textBox.Text = fileName;
	}
}
