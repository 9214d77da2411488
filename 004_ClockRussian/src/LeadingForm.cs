/*
 * Decides whether another form should follow this one when it moves, widening each side check of
 * the base class. A side check passes when the base check does, or when the other form lines up
 * with or touches that side of the given bounds. When LeadOnlyCaptured is set, only CapturedForm
 * instances that allow capture and leading qualify.
 */
namespace JaltaRo.UI
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Used as base class for forms that should interact with other such forms
	/// </summary>
	class LeadingForm : AlwaysLeadingForm
	{
		/// <summary>
		/// Runs once, before the first instance is made, so LeadAlways is already false when any of
		/// these forms is built.
		/// </summary>
		static LeadingForm()
		{
			LeadAlways = false;
		}

		public LeadingForm()
		{
		}

		#region Capturing and Leading

		protected override bool IsToLeadByTop(Form form, Rectangle bounds)
		{
			// Keeps every case the base accepts and only adds edge matches.
			return base.IsToLeadByTop(form, bounds) || IsToLead(form, bounds, CapturePart.Top);
		}

		protected override bool IsToLeadByLeft(Form form, Rectangle bounds)
		{
			return base.IsToLeadByLeft(form, bounds) || IsToLead(form, bounds, CapturePart.Left);
		}

		protected override bool IsToLeadByRight(Form form, Rectangle bounds)
		{
			return base.IsToLeadByRight(form, bounds) || IsToLead(form, bounds, CapturePart.Right);
		}

		protected override bool IsToLeadByBottom(Form form, Rectangle bounds)
		{
			return base.IsToLeadByBottom(form, bounds) || IsToLead(form, bounds, CapturePart.Bottom);
		}

		private bool IsToLead(Form form, Rectangle bounds, CapturePart capturedBy)
		{
			if (!LeadThem)
				return false;

			if (LeadOnlyCaptured)
			{
				CapturedForm frm = form as CapturedForm;

				// A plain Form fails the cast and is excluded, as is any CapturedForm with either
				// flag off or with CaptureThem turned off.
				if (!CapturedForm.CaptureThem || frm == null || !frm.CaptureIt || !frm.LeadIt)
					return false;
			}

			switch (capturedBy)
			{
			// Matching uses exact pixel equality with no tolerance. For example, with bounds.Top
			// at 100, a form whose Bottom is 100 sits directly above and passes, while a Bottom of
			// 101 fails.
			case CapturePart.Top: return form.Top == bounds.Top || form.Bottom == bounds.Top;
			case CapturePart.Left: return form.Left == bounds.Left || form.Right == bounds.Left;
			case CapturePart.Right: return form.Right == bounds.Right || form.Left == bounds.Right;
			case CapturePart.Bottom: return form.Bottom == bounds.Bottom || form.Top == bounds.Bottom;
			}

			// Reached only for CapturePart values other than these four sides.
			return false;
		}

		#endregion Capturing and Leading
	}
}
