/*
 * Snaps a form to nearby edges while it is moved or resized. CaptureForm takes the smallest shift
 * within DeltaCapture among the screen working area, grid lines and the other visible forms in
 * Program.Forms, then applies it to Location or Size. After each move or resize, SetBounds stores
 * the normal placement relative to the nearer screen sides. Static switches apply to every such
 * form and instance switches to one form. The locked and leading flags stop all snapping.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Form that captures (sticks) to the screen edges, the grid, the main form and other forms when moved or resized
/// </summary>
internal class CapturedForm : ExtendedForm
{
	public static bool CaptureThem = true, AlignByScreen = true, AlignByForms = true, AlignByMain, AlignByGrid;
	public static int DeltaCapture = 32, DeltaGrid = 64;
	protected static bool leading;

	public bool CaptureIt = true, LeadIt = true, CaptureBySize = true;
	public bool AlignToForms = true, AlignToGrid = true, AlignToScreen = true;

	protected Rectangle bounds;
	protected byte align;
	protected bool locked;
	bool capturing;

	public CapturedForm()
	{
	}

	/// <summary>
	/// The last placement in the normal state (bounds from the edges given by align)
	/// </summary>
	public Rectangle LastBounds
	{
		get { return Common.TestBounds(bounds, align); }
	}

	public void SetBounds()
	{
		if (WindowState != FormWindowState.Normal)
			return;

		Rectangle rect = Bounds, work = SystemInformation.WorkingArea;
		// Bit 1 means the form centre is in the right half, and X is then stored as the distance
		// from the right edge. Bit 2 does the same for the bottom. For example, with a working
		// area 1920 wide, X 1500 and width 300, the centre 1650 is past 960, so X becomes 1920 -
		// 1800 = 120.
		align = 0;

		if (rect.X + rect.Width / 2 > work.X + work.Width / 2)
		{
			align |= 1;
			rect.X = work.Right - rect.Right;
		}
		if (rect.Y + rect.Height / 2 > work.Y + work.Height / 2)
		{
			align |= 2;
			rect.Y = work.Bottom - rect.Bottom;
		}
		bounds = rect;
	}

	public void CaptureByMove()
	{
		CaptureForm(true);
	}

	protected override void OnMove(EventArgs ea)
	{
		base.OnMove(ea);

		if (!locked)
		{
			CaptureForm(true);
			SetBounds();
		}
	}

	protected override void OnResize(EventArgs ea)
	{
		base.OnResize(ea);

		if (!locked)
		{
			// A resize snaps only the right and bottom edges, because CaptureTo checks left and
			// top edges only when moving.
			if (CaptureBySize)
				CaptureForm(false);
			SetBounds();
		}
	}

	private void CaptureForm(bool byMove)
	{
		if (capturing || leading || locked || !CaptureThem || !CaptureIt || !Visible)
			return;

		Rectangle rect = Bounds, work = Screen.GetWorkingArea(rect);
		// Starting one pixel beyond range lets any candidate within DeltaCapture win. The checks
		// after the loop drop the shift when nothing was closer.
		int dx = DeltaCapture + 1, dy = dx;

		if (AlignByScreen && AlignToScreen)
			CaptureTo(rect, work, byMove, ref dx, ref dy);

		if (AlignByGrid && AlignToGrid && DeltaGrid > 0)
			CaptureTo(rect, Rectangle.FromLTRB(
				GridLine(rect.Left, work.Left), GridLine(rect.Top, work.Top),
				GridLine(rect.Right, work.Left), GridLine(rect.Bottom, work.Top)), byMove, ref dx, ref dy);

		foreach (Form form in Program.Forms)
		{
			if (form != this && Common.IsVisible(form) &&
				(form == Program.MainForm ? AlignByMain : AlignByForms && AlignToForms) &&
				Rectangle.Inflate(form.Bounds, DeltaCapture, DeltaCapture).IntersectsWith(rect))
				CaptureTo(rect, form.Bounds, byMove, ref dx, ref dy);
		}

		if (Math.Abs(dx) > DeltaCapture) dx = 0;
		if (Math.Abs(dy) > DeltaCapture) dy = 0;

		if (dx != 0 || dy != 0)
		{
			// Setting Location or Size raises OnMove or OnResize again, and the flag stops that
			// from snapping a second time.
			capturing = true;

			if (byMove)
				Location = new Point(rect.X + dx, rect.Y + dy);
			else
				Size = new Size(rect.Width + dx, rect.Height + dy);

			capturing = false;
		}
	}

	private static int GridLine(int edge, int origin)
	{
		// Rounds an edge to the nearest grid line counted from the working-area origin. For
		// example, with origin 0, edge 100 and DeltaGrid 64, 1.5625 rounds to 2, which gives 128.
		return origin + (int)Math.Round((double)(edge - origin) / DeltaGrid) * DeltaGrid;
	}

	private static void CaptureTo(Rectangle rect, Rectangle to, bool byMove, ref int dx, ref int dy)
	{
		if (byMove)
		{
			// When moving, the form's left and top may line up with either edge of the target.
			Nearest(ref dx, to.Left - rect.Left, to.Right - rect.Left);
			Nearest(ref dy, to.Top - rect.Top, to.Bottom - rect.Top);
		}
		Nearest(ref dx, to.Left - rect.Right, to.Right - rect.Right);
		Nearest(ref dy, to.Top - rect.Bottom, to.Bottom - rect.Bottom);
	}

	private static void Nearest(ref int delta, int one, int two)
	{
		if (Math.Abs(one) < Math.Abs(delta)) delta = one;
		if (Math.Abs(two) < Math.Abs(delta)) delta = two;
	}
}
