/*
 * Draws Windows Forms menu items by hand, with the color math done through Shlwapi HLS calls. When
 * SelfDrawnMenu is on, OnMeasureItem and OnDrawItem both call InitMenuFont to build the shared
 * fonts and item height when they are missing. Both then split the item text into a label and a
 * right-hand shortcut text, and treat separator text as a thin item. Drawing derives every color
 * from one base menu color by luminance shifts, so dark and light bases get mirrored contrast. The
 * static Add overloads build items and attach them to a menu.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

/// <summary>
/// Helpers that pass Color values through the Shlwapi HLS and luma functions and turn their integer
/// results back into Color.
/// </summary>
internal static class Colors
{
	// BGR byte order within each 32-bit value
	[System.Runtime.InteropServices.DllImport("Shlwapi.dll")]
	public static extern int ColorHLSToRGB(short hue, short lum, short sat);
	[System.Runtime.InteropServices.DllImport("Shlwapi.dll")]
	public static extern void ColorRGBToHLS(int rgb, out int hue, out int lum, out int sat);
	[System.Runtime.InteropServices.DllImport("Shlwapi.dll")]
	public static extern int ColorAdjustLuma(int rgb, int value, bool scale);

    public static Color FromRGB(int rgb)
	{
        // Takes byte 2 as red, byte 1 as green and byte 0 as blue, and drops the top byte;
        // BitConverter uses machine byte order, so on a little-endian machine byte 0 is the
        // lowest.
        byte[] bytes = BitConverter.GetBytes(rgb);
        return Color.FromArgb(bytes[2], bytes[1], bytes[0]);
    }

    public static Color ToGrayColor(Color color)
    {
        int hue, lum, sat;
        ColorToHLS(color, out hue, out lum, out sat);
        // Keeps hue and luminance and halves saturation, so a saturation of 200 comes back as 100.
        return FromRGB(ColorHLSToRGB((short)hue, (short)lum, (short)(sat / 2)));
    }
	
	/// <summary>
	/// Shlwapi luminance runs from 0 to 240, so 120 is the midpoint; IsDarkColor reports colors
	/// below it as dark.
	/// </summary>
	public static int LightFrom = 120;

    public static bool IsDarkColor(Color color)
    {
        int hue, lum, sat;
        ColorToHLS(color, out hue, out lum, out sat);
        return (lum < LightFrom);
    }
	
    public static Color GetRelColor(Color color, int lum)
    {
        // Multiplies the step by 10 into the -1000 to 1000 range that ColorAdjustLuma takes, so a
        // MenuBlack of 40 becomes 400; positive steps lighten and negative steps darken.
        return FromRGB(ColorAdjustLuma(color.ToArgb(), lum * 10, true));
    }

    public static void ColorToHLS(Color color, out int hue, out int lum, out int sat)
    {
        ColorRGBToHLS(color.ToArgb(), out hue, out lum, out sat);
    }
}

internal class MenuItemEx : MenuItem
{
	/// <summary>
	/// Font used for items when SystemMenuFont is off; it is replaced through the ItemsFont setter.
	/// </summary>
	private static Font configFont = new Font("Arial", 9);
	
	public static bool SelfDrawnMenu = false;
	public static bool SystemMenuFont = false;
	public static int LightGrad = 60; // 60
	public static int BlackGrad = -60;
	public static int MenuLight = 0;
	public static int MenuBlack = 40; // 40
	public static int ItemRightZone = 0;
	/// <summary>
	/// Width of the left check column; it stays 0 until the first non-separator item is measured,
	/// then it and ItemRightZone both take that item height.
	/// </summary>
	private static int ItemCheckZone = 0;
	public static bool CommonColor = true;
	public static bool SystemColor = true;
	public static bool GradientSet = true;
	public static Color MenuColor = SystemColors.HotTrack;
	/// <summary>
	/// Loaded as an embedded resource named "MenuCheck" next to the MainForm type.
	/// </summary>
	public static Image CheckImage = new Bitmap(typeof(MainForm), "MenuCheck");
	public static int ItemPlusForXX = 10;
	public static int SeparatorInXY = 8;
	/// <summary>
	/// Requested item height; InitMenuFont uses it only when it is not below the font's natural
	/// height.
	/// </summary>
	public static int ItemHeight = 0;

	/// <summary>
	/// itemsFont, boldsFont and itemHeight are caches built by InitMenuFont, and a null itemsFont
	/// is the signal to rebuild all three.
	/// </summary>
	private static Font itemsFont;
	private static Font boldsFont;
	private static int itemHeight;

	private static Font GetFont(bool bold)
    {
		return bold
			? boldsFont
			: itemsFont;
    }
	
    public static Font ItemsFont
    {
        set
        {
            // Clearing the cache makes the next measure or draw rebuild the fonts and height from
            // the new font.
            configFont = value;
            itemsFont = null;
        }
    }
	
	private static void InitMenuFont()
	{
		if (itemsFont == null)
		{
            itemsFont = SystemMenuFont
				? SystemInformation.MenuFont
				: configFont;
            // The natural height is the system menu height, or 1.5 times the font height, so a
            // font 14 pixels high gives 21.
            int menuItemHeightNow = SystemMenuFont
				? SystemInformation.MenuHeight
				: (itemsFont.Height * 3) / 2;
			itemHeight = ItemHeight;
			// A requested height below the natural one is replaced by natural plus 3, so
			// ItemHeight 0 with a natural height of 21 gives 24; otherwise ItemHeight is used as
			// it is.
			if (itemHeight < menuItemHeightNow)
			{
	            itemHeight = menuItemHeightNow + 3;
			}
            // The bold copy is rebuilt each time so that it follows the current item font, and the
            // old copy is disposed first.
            if (boldsFont != null) boldsFont.Dispose();
            boldsFont = new Font(itemsFont, FontStyle.Bold);
        }
	}
	
	private string RemoveChars()
	{
        // Strips mnemonic ampersands: each "&&" is parked as \x7F, single ones are removed, then
        // the placeholder is turned back into "&", so "Save && E&xit" becomes "Save & Exit".
        return (Text.Replace(@"&&", "\x7F").
			Replace(@"&", "").Replace("\x7F", "&"));
	}

	/// <summary>
	/// Returns the right-hand text and cuts text down to the label before the first tab;
	/// "Open\tCtrl+O" gives "Open" and "Ctrl+O". With no tab, the Shortcut enum name is used when
	/// one is set. Text after a second tab is dropped, and separators return null with text
	/// unchanged.
	/// </summary>
	private string GetNextText(ref string text)
	{
		if (IsSeparator(text))
		{
			return null;
		}

		string[] parts = text.Split('\t');
		bool shortcut = (parts.Length > 1);
		Shortcut item = Shortcut;
		string othText = shortcut
			? parts[1]
			: item != Shortcut.None
				? item.ToString()
				: null;
		text = parts[0];
		return othText;
	}
	
    protected override void OnMeasureItem(MeasureItemEventArgs ea)
    {
		if (SelfDrawnMenu)
		{
			InitMenuFont();

			string text = RemoveChars();
			string othText = GetNextText(ref text);
			if (IsSeparator(text))
			{
                // Separators get a fixed square of SeparatorInXY, 8 by default.
                ea.ItemWidth = SeparatorInXY;
                ea.ItemHeight = SeparatorInXY;
			}
			else
			{
                ea.ItemHeight = itemHeight;
				// Width is text width plus ItemPlusForXX, plus 16 when there is a shortcut, plus
				// both side zones: text 80 wide at height 24 with a shortcut gives
				// 80+10+16+24+24=154.
				ea.ItemWidth = (int)(ea.Graphics.MeasureString(text,
		            itemsFont)).Width + ItemPlusForXX;
				// The first measured item fixes both zone widths to its height, and a later font
				// change leaves them as they are.
				if (ItemCheckZone == 0)
				{
					ItemRightZone = ItemCheckZone = itemHeight;
				}
				if (othText != null)
				{
					ea.ItemWidth += 16;
				}
				ea.ItemWidth += ItemCheckZone + ItemRightZone;
			}
		}
		else
		{
            base.OnMeasureItem(ea);
		}
    }
	
    protected override void OnDrawItem(DrawItemEventArgs ea)
    {
        if (ea.Bounds.Height == 0) return;	// Mono draws the hidden items too, with no height
        if (SelfDrawnMenu)
        {
        	InitMenuFont();
        	
        	Rectangle bounds = ea.Bounds;
        	Graphics graphics = ea.Graphics;

			string text = RemoveChars();
			string othText = GetNextText(ref text);
			bool separat = IsSeparator(text);
			DrawItemState state = ea.State;
			bool check = !separat && (state & DrawItemState.Checked) != 0;
			bool selec = !separat && (state & DrawItemState.Selected) != 0;
			bool grayo = !separat && (state & (DrawItemState.Disabled | DrawItemState.Grayed)) != 0;
			
			// The base color comes from ExtendedForm's shared scheme when both it and CommonColor
			// are on, picking its system or common back color by the two SystemColor flags;
			// otherwise it is MenuColor.
			Color menuBackColor = ExtendedForm.ColorScheme && CommonColor
				? ExtendedForm.SystemColor && SystemColor
					? ExtendedForm.SystemBack
					: ExtendedForm.CommonBack
				: MenuColor;
			
			// Every shift below is mirrored by darkness: on a dark base the text is lightened and
			// BlackGrad is used, and on a light base the text is darkened and LightGrad is used.
			bool dark = Colors.IsDarkColor(menuBackColor);
			Color back = Colors.GetRelColor(menuBackColor, dark ? MenuBlack : MenuLight);
            // Text contrast step is 55 for disabled, 99 for selected and 97 otherwise, which
            // become luma shifts of 550, 990 and 970.
            int siln = grayo ? 55 : (selec ? 99 : 97);
			Color text_color = Colors.GetRelColor(back, dark ? siln : -siln);
            // These are fractions of the gradient step with integer division: for LightGrad 60 the
            // hover fill is +30, the side line +22 and the selection frame -7.
            Color hscolor = Colors.GetRelColor(back, dark ? BlackGrad * 4 / 8 : LightGrad * 4 / 8);
			Color side_color = Colors.GetRelColor(back, dark ? BlackGrad * 3 / 8 : LightGrad * 3 / 8);
			Color sele_color = Colors.GetRelColor(back, dark ? -BlackGrad / 8 : -LightGrad / 8);

			if (grayo)
			{
				text_color = Colors.ToGrayColor(text_color);
			}
			Brush brush = new SolidBrush(text_color);
			Pen spen = new Pen(side_color);
			LinearGradientBrush lgb = null;
			Brush bkBrush = null;

			Color cleft = back;
			// cripg is the far end of the gradient, one full LightGrad or BlackGrad step from
			// back.
			Color cripg = Colors.GetRelColor(back, dark ? BlackGrad : LightGrad);

			if (selec && !grayo)
			{
				if (GradientSet)
				{
					// The swap leaves the brighter color in cripg, which the vertical gradient
					// puts at the top.
					if (cleft.GetBrightness() > cripg.GetBrightness())
					{
						Color color = cripg;
						cripg = cleft;
						cleft = color;
					}
					lgb = new LinearGradientBrush(bounds,
						cripg, cleft, LinearGradientMode.Vertical);
				}
				else
				{
					bkBrush = new SolidBrush(hscolor);
				}
			}
			else
			{
				// Unselected items, and selected items that are disabled, get a horizontal fade
				// from cripg on the left to back on the right.
				lgb = new LinearGradientBrush(bounds,
					cripg, cleft, LinearGradientMode.Horizontal);
			}

			if (lgb != null)
			{
				// TileFlipXY mirrors the gradient past the edges of its rectangle instead of
				// repeating it.
				lgb.WrapMode = WrapMode.TileFlipXY;
				bkBrush = lgb;
			}
			// bkBrush is set on every path here, because the only branch without a gradient
			// creates the solid hover brush.
			graphics.FillRectangle(bkBrush, bounds);

			if (selec)
			{
				Pen sepen = new Pen(sele_color);
				Rectangle rsele = bounds;
				// DrawRectangle covers one pixel more than the width and height, so shrinking by
				// one keeps the frame inside the item.
				rsele.Width -= 1;
				rsele.Height -= 1;
				graphics.DrawRectangle(sepen, rsele);
				sepen.Dispose();
			}
			
			if (check)
			{
				Rectangle cbox = bounds;
				// The check column spans the item's full height at ItemCheckZone width, and the
				// image is centered in it.
				cbox.Width = ItemCheckZone;
				if (CheckImage != null)
				{
					int left = cbox.Left + (cbox.Width - CheckImage.Width) / 2;
					int top = cbox.Top + (cbox.Height - CheckImage.Height) / 2;
					graphics.DrawImage(CheckImage, left, top);
				}
			}

			// The side line, separator and label start after the check column, and labels are
			// indented a further 6 pixels.
			bounds.X += ItemCheckZone;
			bounds.Width -= ItemCheckZone;

			graphics.DrawLine(spen, bounds.Left, bounds.Top,
				bounds.Left, bounds.Bottom);
			if (!separat)
			{
				bounds.X += 6;
			}
			if (separat)
			{
				int yc = bounds.Top + bounds.Height / 2;
				graphics.DrawLine(spen, bounds.Left, yc,
					bounds.Right, yc);
			}
			else
			{
				StringFormat sform = new StringFormat();
				sform.LineAlignment = StringAlignment.Center;
				// Items in the Default state use the bold font.
				Font font = GetFont((state & DrawItemState.Default) != 0);
				Rectangle rectf = bounds;
				rectf.Height -= 1;
				graphics.DrawString(text, font, brush, rectf, sform);
				if (othText != null)
				{
					// The shortcut text is right-aligned in the same rectangle, 16 pixels in from
					// the right edge.
					rectf.Width -= 16;
					sform.Alignment = StringAlignment.Far;
					graphics.DrawString(othText, font, brush, rectf, sform);
				}
				sform.Dispose();
			}
			spen.Dispose();

			bkBrush.Dispose();
			brush.Dispose();
        }
        else
        {
            base.OnDrawItem(ea);
        }
    }

	/// <summary>
	/// Text that Common.IsEmpty accepts, or a lone hyphen, marks a separator.
	/// </summary>
	public static bool IsSeparator(string text)
	{
		return Common.IsEmpty(text) || text == "-";
	}
	
	public MenuItemEx(string name)
		: this(name, null)
	{ }
	
	public MenuItemEx(string name, EventHandler onClick)
		: this(name, onClick, Shortcut.None)
	{ }

	public MenuItemEx(string name, EventHandler onClick, Shortcut shortcut)
	{
		this.Text = name;
		this.Click += onClick;
		this.Shortcut = shortcut;
		// OwnerDraw is fixed from SelfDrawnMenu when the item is built; the measure and draw
		// handlers check the flag again and fall back to base behavior when it is off.
		this.OwnerDraw = SelfDrawnMenu;
	}

	public static MenuItemEx AddSplitter(Menu menu)
	{
		return Add(menu, "-");
	}

	public static MenuItemEx Add(Menu menu, string name)
	{
		return Add(menu, name, (EventHandler)null);
	}
	
	public static MenuItemEx Add(Menu menu, string name, EventHandler onClick)
	{
		return Add(menu, name, onClick, Shortcut.None);
	}

	public static MenuItemEx Add(Menu menu, string name, EventHandler onClick, Shortcut shortcut)
	{
		return Add(menu, new MenuItemEx(name, onClick, shortcut));
	}

	/// <summary>
	/// The item is added before the cast, so any MenuItem lands in the menu; the cast then throws
	/// InvalidCastException for an item of another type.
	/// </summary>
	public static MenuItemEx Add(Menu menu, MenuItem item)
	{
		menu.MenuItems.Add(item);
		return (MenuItemEx)item;
	}

}
