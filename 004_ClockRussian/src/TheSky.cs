/*
 * Fills a control with Star pixels, 25 by default, all sharing the inherited random source. Reset
 * calls Stop, re-randomizes each star and calls Start, and each paint hands every star one device
 * context.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

class TheSky : RandomBase
{
	private Star[] stars;
	
	public TheSky(Control control)
		: this(control, 25)
	{
	}

	public TheSky(Control control, int count)
		: base(control, 54)
	{
		stars = new Star[count];
		for (int c = 0; c < count; c++)
		{
			stars[c] = new Star(control, random);
		}
	}

	public override void Reset()
	{
		Stop();
		foreach (Star star in stars)
		{
			star.Reset();
		}
		Start();
	}

	public override void DoPaint(Graphics grfx)
	{
		IntPtr hDC = grfx.GetHdc();
		foreach (Star star in stars)
		{
			star.DoPaint(hDC);
		}
		grfx.ReleaseHdc(hDC);
	}
}
