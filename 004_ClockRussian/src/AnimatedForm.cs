/*
 * Base form that can animate its own showing and hiding through the Win32 AnimateWindow call.
 * SetVisibleCore runs the animation before the base visibility change when AnimateIt is set.
 * Direction flags are built from the alignment bits of Animation, and a form with no bits grows
 * from its center.
 */
using System;
using System.Runtime.InteropServices;
using DrawMode = System.Windows.Forms.DrawMode;

class AnimatedForm : CapturedForm
{
	public bool
		ShowHide    = true,
		AnimateIt,
		HideBack    = true,
		ShowSlide,
		FromSide,
		Centered    = true;
	public int AnimationTime = 250;
	public Alignment
		ShowFrom    = Alignment.Центр,
		Animation   = Alignment.Центр;

	public AnimatedForm()
	{
		LeadIt = CaptureBySize = AlignToGrid = AlignToForms = false;
	}

	private void ShowAnimated(bool visible)
	{
		AnimateOptions options = ShowSlide?AnimateOptions.AWSlide:0;
		byte align = Convert.ToByte(Animation);
		if(align == 0)
		{
			options |= AnimateOptions.Center;
		}
		else
		{
			// When HideBack is set and the form is hiding, each direction is reversed so the form
			// retracts toward where it came from.
			bool hidingBack = HideBack && !visible;
			if((align & Convert.ToByte(AlignBits.Top)) != 0)
			{
				options |= hidingBack?AnimateOptions.HorzNegative:AnimateOptions.HorzPositive;
			}
			if((align & Convert.ToByte(AlignBits.Left)) != 0)
			{
				options |= hidingBack?AnimateOptions.VertNegative:AnimateOptions.VertPositive;
			}
			if((align & Convert.ToByte(AlignBits.Right)) != 0)
			{
				options |= hidingBack?AnimateOptions.VertPositive:AnimateOptions.VertNegative;
			}
			if((align & Convert.ToByte(AlignBits.Bottom)) != 0)
			{
				options |= hidingBack?AnimateOptions.HorzPositive:AnimateOptions.HorzNegative;
			}
		}
		AnimateForm(this, options, AnimationTime, !visible);
	}

	public static void AnimateForm(System.Windows.Forms.Form form, AnimateOptions options, int animationTime, bool hide)
	{
		// The hide flag must be added so AnimateWindow hides the window instead of showing it.
		if(hide) options |= AnimateOptions.AWHide;
		AnimateWindow(form.Handle, animationTime, options);
	}

	protected override void SetVisibleCore(bool visible)
	{
		if(AnimateIt)
		{
			// Hiding is animated only when ShowHide is set; showing is always animated.
			if(ShowHide || visible) ShowAnimated(visible);
		}
		base.SetVisibleCore(visible);
		if(AnimateIt)
		{
			// Repaints the form after an animated show.
			if(visible) this.Refresh();
		}
	}

	[DllImport("User32.dll")]
	public static extern void AnimateWindow(IntPtr handle, int animationTime, AnimateOptions options);
}
