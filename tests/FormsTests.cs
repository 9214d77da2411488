using System;
using System.Drawing;
using System.Windows.Forms;
using JaltaRo.UI;
using Xunit;

// The window family (issue 3): capture, leading, colour scheme, dialog buttons, shipped resources
public class FormsTests : IDisposable
{
	/// <summary>
	/// Read once. Every position in these tests is relative to the working area, so a taskbar does
	/// not shift the expected points.
	/// </summary>
	static readonly Rectangle work = Screen.PrimaryScreen.WorkingArea;

	public FormsTests()
	{
		// These settings are static and shared by every captured form. Each test starts from these
		// values, and Dispose puts them back.
		CapturedForm.CaptureThem = CapturedForm.AlignByScreen = CapturedForm.AlignByForms = true;
		CapturedForm.AlignByGrid = CapturedForm.AlignByMain = false;
		CapturedForm.DeltaCapture = 16;
	}

	public void Dispose()
	{
		CapturedForm.DeltaCapture = 32;
		AlwaysLeadingForm.LeadThem = AlwaysLeadingForm.LeadAlways = false;
		ExtendedForm.ColorScheme = ExtendedForm.UseGradient = false;
		InfoForm.ColorsCommon = false;
	}

	// A borderless 100 x 100 form shown at (x, y) of the working area
	static T Place<T>(T form, int x, int y) where T : Form
	{
		form.FormBorderStyle = FormBorderStyle.None;
		form.StartPosition = FormStartPosition.Manual;
		form.ShowInTaskbar = false;
		form.Bounds = new Rectangle(work.X + x, work.Y + y, 100, 100);
		form.Show();
		return form;
	}

	static Point At(int x, int y)
	{
		return new Point(work.X + x, work.Y + y);
	}

	[Fact] // J4: a dragged form sticks to the screen edge, another form and the grid within DeltaCapture
	public void MovedFormSnapsWithinDeltaCaptureAndNotWithCaptureThemOff()
	{
		using (CapturedForm form = Place(new CapturedForm(), 200, 150))
		using (CapturedForm other = Place(new CapturedForm(), 300, 150))
		{
			form.Location = At(10, 150);
			// The left edge is 10 px from the screen's edge, within DeltaCapture 16, so it snaps
			// to 0. At 20 px it stays.
			Assert.Equal(At(0, 150), form.Location);
			form.Location = At(20, 150);
			Assert.Equal(At(20, 150), form.Location);

			form.Location = At(190, 160); // its right edge 10 px before other's left edge
			// Its right edge at 290 is 10 px from other's left edge at 300, so x snaps to 200. Its
			// top at 160 is 10 px from other's top at 150, so y aligns to 150 too.
			Assert.Equal(At(200, 150), form.Location);

			CapturedForm.AlignByScreen = CapturedForm.AlignByForms = false;
			CapturedForm.AlignByGrid = true;
			CapturedForm.DeltaGrid = 64;
			form.Location = At(133, 122);
			// With grid 64, 133 is 5 px from 128 and 122 is 6 px from 128. Both are within 16, so
			// both snap to 128.
			Assert.Equal(At(128, 128), form.Location);

			CapturedForm.CaptureThem = false;
			form.Location = At(134, 121); // not the last asked place: Mono skips a move to it after a capture
			Assert.Equal(At(134, 121), form.Location);
		}
	}

	[Fact] // J4: moving the clock moves the forms captured at its edges, not the others
	public void MovingLeadingFormMovesFormCapturedAtItsEdge()
	{
		AlwaysLeadingForm.LeadThem = true;
		using (LeadingForm clock = Place(new LeadingForm(), 200, 100))
		using (CapturedForm captured = Place(new CapturedForm(), 300, 120))
		using (CapturedForm apart = Place(new CapturedForm(), 50, 300))
		{
			clock.CaptureIt = false;
			clock.Location = At(220, 130);
			// The captured form's left edge touched the clock's right edge at 300. The clock moved
			// by (20, 30), so the captured form moves from (300, 120) to (320, 150). The form at
			// (50, 300) touched no edge and stays.
			Assert.Equal(At(320, 150), captured.Location);
			Assert.Equal(At(50, 300), apart.Location);
			// leading off: no form is led, whether captured or at its edge
			AlwaysLeadingForm.LeadThem = false;
			AlwaysLeadingForm.LeadAlways = true;
			clock.Location = At(200, 100);
			Assert.Equal(At(320, 150), captured.Location);
		}
	}

	[Fact] // the common colouring: with ColorScheme a form takes the common colour, RefreshAll re-colours live forms
	public void SchemeColoursFollowCommonColourAndRefreshAll()
	{
		InfoForm.Background = Color.White;
		InfoForm.ColorsCommon = true;
		ExtendedForm.ColorScheme = true;
		ExtendedForm.SystemColor = false;
		ExtendedForm.CommonColor = Color.Bisque;
		using (InfoForm info = new InfoForm("Текст", " Инфо ", MessageBoxButtons.OK))
		{
			Assert.Equal(Color.Bisque, info.BackColor);
			ExtendedForm.CommonColor = Color.LightSteelBlue;
			ExtendedForm.RefreshAll();
			Assert.Equal(Color.LightSteelBlue, info.BackColor);
			ExtendedForm.ColorScheme = false;
			ExtendedForm.RefreshAll();
			Assert.Equal(Color.White, info.BackColor);
		}
		// a gradient background with no room left to paint paints the plain one
		ExtendedForm.UseGradient = true;
		// A client area of height 0 leaves nothing to paint. The test has no assert: it passes as
		// long as painting throws nothing.
		using (ExtendedForm form = new ExtendedForm { FormBorderStyle = FormBorderStyle.Sizable, ClientSize = new Size(100, 0) })
		using (Graphics graphics = form.CreateGraphics())
			Behind.Call(form, "OnPaintBackground", new PaintEventArgs(graphics, form.ClientRectangle));
	}

	[Fact] // InfoForm.AskFor: Yes/No buttons answer the question, every new dialog lays its row out anew
	public void InfoFormButtonsAnswerAndKeepTheirWidth()
	{
		using (InfoForm first = new InfoForm("Вопрос?", " Инфо ", MessageBoxButtons.YesNo))
		using (InfoForm second = new InfoForm("Вопрос?", " Инфо ", MessageBoxButtons.YesNo))
		{
			Button yes = (Button)second.AcceptButton, no = (Button)second.CancelButton;
			Assert.Equal(new[] { "Да", DialogResult.Yes.ToString(), "Нет", DialogResult.No.ToString() },
				new[] { yes.Text, yes.DialogResult.ToString(), no.Text, no.DialogResult.ToString() });
			Assert.True(yes.Right <= no.Left);
			// Two dialogs with the same text and buttons get the same size.
			Assert.Equal(first.ClientSize, second.ClientSize);
		}
	}

	[Fact] // the art and the help text shipped in Watch.exe
	public void HelpTextAndPlaceholderArtAreFound()
	{
		using (HelpAbout help = new HelpAbout("Clock.NET", "Clock Russian"))
		{
			TextBox text = null;
			// Keeps the last TextBox among the direct children. With none, text stays null and
			// text.Lines throws.
			foreach (Control control in help.Controls) text = control as TextBox ?? text;
			Assert.StartsWith("Clock Russian", text.Lines[0]);
			Assert.Matches(@"^Версия \.NET: \d", text.Lines[text.Lines.Length - 1]);
		}
		foreach (string name in new[] { "Alarm", "Calendar", "Info" })
			Assert.Equal(16, ExtendedForm.GetIcon(name).Width);
		Assert.Equal(16, MenuItemEx.CheckImage.Width);
	}
}
