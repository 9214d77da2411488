/*
 * Moves the other visible forms in Program.Forms along with this one whenever it is moved or
 * resized, so forms lying against its edges travel with it. Each call compares the bounds saved at
 * the last move with the new bounds and shifts a touching form by how far its edge moved. The edge
 * tests are virtual, and in this class they pass only while LeadAlways is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Form that leads (moves with itself) the forms captured at its edges
/// </summary>
internal class AlwaysLeadingForm : CapturedForm
{
	public static bool LeadThem, LeadAlways;
	private Rectangle leadBounds;

	protected static bool LeadOnlyCaptured
	{
		get { return !LeadAlways; }
	}

	protected virtual bool IsToLeadByTop(Form form, Rectangle bounds)
	{
		return LeadAlways && (form.Top == bounds.Top || form.Bottom == bounds.Top);
	}

	protected virtual bool IsToLeadByLeft(Form form, Rectangle bounds)
	{
		return LeadAlways && (form.Left == bounds.Left || form.Right == bounds.Left);
	}

	protected virtual bool IsToLeadByRight(Form form, Rectangle bounds)
	{
		return LeadAlways && (form.Right == bounds.Right || form.Left == bounds.Right);
	}

	protected virtual bool IsToLeadByBottom(Form form, Rectangle bounds)
	{
		return LeadAlways && (form.Bottom == bounds.Bottom || form.Top == bounds.Bottom);
	}

	protected override void OnMove(EventArgs ea)
	{
		base.OnMove(ea);
		LeadForms();
	}

	protected override void OnResize(EventArgs ea)
	{
		base.OnResize(ea);
		LeadForms();
	}

	private void LeadForms()
	{
		// leadBounds is updated before any early return, so the next move is always measured from
		// the latest bounds. An empty from means there are no earlier bounds yet, so nothing is
		// led.
		Rectangle from = leadBounds, to = leadBounds = Bounds;

		if (!LeadThem || leading || locked || !Visible || from.IsEmpty || from == to)
			return;

		// Raised around the loop and checked at the top, so a call that finds it set returns at
		// once instead of leading again while forms are being shifted.
		leading = true;

		foreach (Form form in Program.Forms)
		{
			if (form == this || !Common.IsVisible(form))
				continue;

			// The right and bottom edges decide first. If the width grows from 200 to 250 with
			// Left fixed, a form at the right edge shifts by 50 and one at the left edge by 0.
			bool right = IsToLeadByRight(form, from), bottom = IsToLeadByBottom(form, from);

			if (right || bottom || IsToLeadByLeft(form, from) || IsToLeadByTop(form, from))
				form.Location += new Size(right ? to.Right - from.Right : to.Left - from.Left,
					bottom ? to.Bottom - from.Bottom : to.Top - from.Top);
		}
		leading = false;
	}
}
