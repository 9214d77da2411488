/*
 * Draws a small button glyph, either a plus sign or an X chosen by the constructor flag.
 * CloseButton and PlusButton fix that flag.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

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

		// Trims the longer side equally on both ends so the glyph sits in a centered square. For
		// example, 30x20 loses 5 pixels per side and becomes 20x20.
		if (rect.Width > rect.Height)
			rect.Inflate(-(rect.Width - rect.Height) / 2, 0);

		if (rect.Height > rect.Width)
			rect.Inflate(0, -(rect.Height - rect.Width) / 2);

		int n = 4; // size pad

		// While pressed, the glyph shrinks one more pixel per side so it looks pushed in.
		if (mouseDown) n++;

		rect.Inflate(-n, -n); // do in all cases

		int x = rect.X;
		int y = rect.Y;
		int wh = rect.Width;
		// Hover draws with a 2-pixel, round-capped pen; otherwise the pen is 1 pixel wide.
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

internal class CloseButton : NextButton {

    public CloseButton() : base(false) {
    }
}

internal class PlusButton : NextButton {

    public PlusButton() : base(true) {
    }
}
