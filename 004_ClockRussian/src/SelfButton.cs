/*
 * Base for owner-drawn buttons. It keeps whether the pointer is over the control and whether the
 * left button is held in two protected flags that subclasses read in PaintAll. Each change of a
 * flag forces an immediate repaint. OnPaint draws the background first and then leaves all drawing
 * to PaintAll.
 */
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
	/// <summary>
	/// Repaints at once, so the hover or pressed look shows before the mouse handler returns.
	/// </summary>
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
		// The base call comes first, so MouseDown subscribers still see mouseDown false; other
		// buttons leave the flag alone.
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
		// The background is painted first, so whatever PaintAll draws lies over it.
		OnPaintBackground(pea);
		PaintAll(pea.Graphics);
		}

	protected abstract void PaintAll(Graphics grfx);
	}
