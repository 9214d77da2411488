using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

internal abstract class SelfButton : UserControl
	{
	protected bool mouseDown = false;
	protected bool mouseOver = false;

	public SelfButton()
		{
		TabStop = false;
		Cursor = Cursors.Hand;
		SetStyle(
			ControlStyles.UserPaint |
			ControlStyles.ResizeRedraw |
			ControlStyles.SupportsTransparentBackColor |
			ControlStyles.AllPaintingInWmPaint, true);
		}
	private void InvalidateRefresh()
		{
		Invalidate();
		Refresh();
		}

	protected override void OnMouseEnter(EventArgs ea)
		{
		mouseOver = true;
		InvalidateRefresh();
		base.OnMouseEnter(ea);
		}

	protected override void OnMouseLeave(EventArgs ea)
		{
		mouseOver = false;
		InvalidateRefresh();
		base.OnMouseLeave(ea);
		}

	protected override void OnMouseDown(MouseEventArgs ea)
		{
		base.OnMouseDown(ea);

		if (ea.Button == MouseButtons.Left)
			{
			mouseDown = true;
			InvalidateRefresh();
			}
		}

	protected override void OnMouseUp(MouseEventArgs ea)
		{
		base.OnMouseUp(ea);

		if (ea.Button == MouseButtons.Left)
			{
			mouseDown = false;
			InvalidateRefresh();
			}
		}

	protected override void OnPaint(PaintEventArgs pea)
		{
		OnPaintBackground(pea);
		PaintAll(pea.Graphics);
		}

	protected abstract void PaintAll(Graphics grfx);
	}
internal class NextButton : SelfButton
	{
	private bool plus;

	public NextButton(bool plus)
		{
		this.plus = plus;
		}
	protected override void PaintAll(Graphics grfx)
		{
		Rectangle rect = ClientRectangle;

		if (rect.Width > rect.Height)
			rect.Inflate(-(rect.Width - rect.Height) / 2, 0);

		if (rect.Height > rect.Width)
			rect.Inflate(0, -(rect.Height - rect.Width) / 2);

		int n = 4; // size pad

		if (mouseDown) n++;

		rect.Inflate(-n, -n); // do in all cases

		int x = rect.X;
		int y = rect.Y;
		int wh = rect.Width;
		Pen pen = new Pen(ForeColor, (mouseOver ? 2 : 1));

		if (mouseOver)
			pen.StartCap = pen.EndCap = LineCap.Round;

		if (plus)
			{
			int half = wh / 2;

			grfx.DrawLine(pen, x + half, y, x + half, y + wh);
			grfx.DrawLine(pen, x, y + half, x + wh, y + half);
			}
		else
			{
			grfx.DrawLine(pen, x, y, x + wh, y + wh);
			grfx.DrawLine(pen, x + wh, y, x, y + wh);
			}
		pen.Dispose();
		}
	}
internal class EscapeForm : CapturedForm
	{
	protected bool HideOnClose = true;
	protected virtual bool CloseOnEscape
		{ get {return true;} }
	protected EscapeForm() : base() {}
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
