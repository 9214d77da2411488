/*
 * Gives every clock form a shared colour scheme, held in static settings for all forms. Each
 * instance can opt out through its own flags. The constructor registers the form in Program's list
 * and Dispose removes it, and RefreshAll walks that list to reapply colours. The Get…Color helpers
 * return the scheme colour when the scheme applies, or the caller's own colour otherwise.
 * OnPaintBackground adds an optional gradient and a one-pixel edge for borderless forms.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

/// <summary>
/// Base of the clock's forms: the common colour scheme, the icons, the painting of the background and edges
/// </summary>
internal class ExtendedForm : Form
{
	public static bool ColorScheme, SystemColor, ActiveColor, LightColors, BlackColors,
		TextInBlack, TextInWhite, UseGradient, BackGradient;
	public static Color CommonColor;
	public static int CornerColor;
	public static LinearGradientMode GradientMode;
	static Color systemBack = SystemColors.Control;

	protected bool fromSystem = true, fromCommon = true, gradiented = true;
	protected bool ownPainted = true, paintBack = true;

	public ExtendedForm()
	{
		ResizeRedraw = true;
		Program.AddFormToList(this);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
			Program.RemoveFromList(this);
		base.Dispose(disposing);
	}

	public static Icon GetIcon(string name)
	{
		// Loads an icon resource by name from the assembly, scoped to the namespace of
		// ExtendedForm.
		return new Icon(typeof(ExtendedForm), name);
	}

	public static Color SystemBack
	{
		get { return systemBack; }
	}

	public static Color CommonBack
	{
		get { return CommonColor; }
	}

	/// <summary>
	/// Takes the common background from the system colours; true if it changed
	/// </summary>
	public static bool SetSystemColors()
	{
		// Starts from the active caption or the control colour. LightColors lightens it; otherwise
		// BlackColors darkens it.
		Color back = ActiveColor ? SystemColors.ActiveCaption : SystemColors.Control;

		if (LightColors)
			back = ControlPaint.LightLight(back);
		else if (BlackColors)
			back = ControlPaint.Dark(back);

		// Compares ARGB values, because Color equality also compares how a colour was named. A
		// system colour and an identical ARGB colour would otherwise count as different.
		bool changed = back.ToArgb() != systemBack.ToArgb();
		systemBack = back;
		return changed;
	}

	public static void RefreshAll()
	{
		foreach (Form form in Program.Forms)
		{
			ExtendedForm extended = form as ExtendedForm;

			if (extended != null)
			{
				extended.ResetColors();
				extended.Invalidate(true);
			}
		}
	}

	public virtual void ResetColors()
	{
	}

	public bool FromSystem
	{
		set { fromSystem = value; }
	}

	public bool FromCommon
	{
		set { fromCommon = value; }
	}

	public bool Gradiented
	{
		set { gradiented = value; }
	}

	public bool OwnPainted
	{
		set { ownPainted = value; Invalidate(); }
	}

	public Color EdgesColor { get; set; }

	public void SetFormBorder(FormBorderStyle style)
	{
		FormBorderStyle = style;
	}

	/// <summary>
	/// The scheme applies only while ColorScheme is on globally and this form has not opted out
	/// through fromCommon.
	/// </summary>
	bool InScheme
	{
		get { return ColorScheme && fromCommon; }
	}

	Color SchemeBack
	{
		get { return SystemColor && fromSystem ? systemBack : CommonColor; }
	}

	static Color GetTextColor(Color back, Color own)
	{
		// A background with brightness below 0.5 counts as dark and takes white text if
		// TextInWhite is set. A light background takes black if TextInBlack is set. Otherwise the
		// form's own colour is kept.
		if (back.GetBrightness() < 0.5f)
			return TextInWhite ? Color.White : own;

		return TextInBlack ? Color.Black : own;
	}

	protected Color GetBackColor(Color own)
	{
		return InScheme ? SchemeBack : own;
	}

	protected Color GetTextColor(Color own)
	{
		return InScheme ? GetTextColor(SchemeBack, own) : own;
	}

	protected Color GetLightColor(Color own)
	{
		return InScheme ? ControlPaint.LightLight(SchemeBack) : own;
	}

	protected Color GetBlackColor(Color own)
	{
		// Picks the text colour against the lightened background that GetLightColor returns.
		return InScheme ? GetTextColor(ControlPaint.LightLight(SchemeBack), own) : own;
	}

	protected override void OnPaintBackground(PaintEventArgs ea)
	{
		Graphics grfx = ea.Graphics;
		Rectangle rect = ClientRectangle;

		// The gradient needs every flag, both global and per form, and a non-empty client area.
		// Otherwise the normal background is painted.
		if (ownPainted && paintBack && gradiented && UseGradient && rect.Width > 0 && rect.Height > 0)
		{
			Color back = BackColor, corner = Colors.GetRelColor(back, CornerColor);

			// BackGradient swaps the ends, so the gradient runs from the corner colour to the back
			// colour.
			using (Brush brush = BackGradient
				? new LinearGradientBrush(rect, corner, back, GradientMode)
				: new LinearGradientBrush(rect, back, corner, GradientMode))
				grfx.FillRectangle(brush, rect);
		}
		else
			base.OnPaintBackground(ea);

		// The edge is drawn only on borderless forms with an edge colour set. The −1 keeps the
		// one-pixel outline inside the client area.
		if (FormBorderStyle == FormBorderStyle.None && !EdgesColor.IsEmpty)
			using (Pen pen = new Pen(EdgesColor))
				grfx.DrawRectangle(pen, 0, 0, rect.Width - 1, rect.Height - 1);
	}
}
