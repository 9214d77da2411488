/*
 * Animates one colored pixel that fades in, holds, flashes white, fades out, waits and repeats.
 * Reset picks the color, position and timings, and it must run before the first DoPaint, which
 * divides by the step counts Reset sets. Each DoPaint call advances the cycle by at most one step
 * and writes the pixel through SetPixelV.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

class Star
{
	[DllImport("gdi32.dll")]
	public static extern void SetPixelV(IntPtr hDC, int x, int y, int clr);

	private Random random;
	private Control control;

	private Point place;
	private DateTime dtime;
	private StarState state;
	private int stops;
	private int waits;
	private int grows;
	private int falls;
	private int maxUp;
	private int maxDn;
	private int cntUp;
	private int cntDn;
	private int red;
	private int blue;
	private int green;
	
	public Star(Control control, Random random)
	{
		this.control = control;
		this.random = random;
	}

	private enum StarState
	{
		Waiting,
		Growing,
		Stoping,
		Falling
	};

	public void Reset()
	{
		// Each channel is 0 or 1 and the all-zero mix is drawn again, so the star takes one of
		// seven pure tints and is never black.
		do
		{
			red = random.Next(2);
			blue = random.Next(2);
			green = random.Next(2);
		}
		while (red + blue + green == 0);

		int sw = control.Width;
		int wx = (sw / 20);
		int sh = control.Height;
		int wy = (sh / 20);
		// Keeps the star a twentieth of the size away from each edge, so a control 400 pixels wide
		// gives x from 20 to 379.
		place = new Point(random.Next(wx, sw-wx), random.Next(wy, sh-wy));
		waits = random.Next(220, 5000);
		stops = random.Next(220, 5000);
		grows = random.Next(220, 5000);
		falls = random.Next(220, 5000);
		// A grows value of 540 gives 10 fade-in steps, and the floor of 220 guarantees at least 4.
		maxUp = grows / 54;
		maxDn = falls / 54;
		state = StarState.Waiting;
		dtime = Common.GetInTime(waits);
	}

	public void DoPaint(IntPtr hDC)
	{
		bool stop = false;
		int shade = 0;

		if (state == StarState.Waiting)
		{
			if (DateTime.Now < dtime)
			{
				return;
			}
			cntUp = 0;
			// Waiting falls through to Growing in the same call, so the first fade step is drawn
			// as soon as the wait ends.
			cntDn = maxDn;
			state = StarState.Growing;
		}
		if (state == StarState.Stoping)
		{
			if (DateTime.Now < dtime)
			{
				return;
			}
			// After the hold, one white frame is drawn before fading starts.
			stop = true;
			state = StarState.Falling;
		}
		else if (state == StarState.Growing)
		{
			// With maxUp 4 the shades run 63, 127, 191 and 255, ending at full brightness.
			shade = ((++cntUp) * 255) / maxUp;
			if (cntUp == maxUp)
			{
				state = StarState.Stoping;
				dtime = Common.GetInTime(stops);
			}
		}
		else if (state == StarState.Falling)
		{
			// Counts down from maxDn-1 to 0, so the last frame is black and leaves the pixel dark
			// while waiting.
			shade = ((--cntDn) * 255) / maxDn;
			if (cntDn == 0)
			{
				state = StarState.Waiting;
				dtime = Common.GetInTime(waits);
			}
		}

		Color color;
		if (stop)
		{
			color = Color.White;
		}
		else
		{
			color = Color.FromArgb(
				red * shade,
				green * shade,
				blue * shade);
		}
		SetPixelV(hDC, place.X, place.Y, ColorTranslator.ToWin32(color));
	}
}
