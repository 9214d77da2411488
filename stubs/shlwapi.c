/* Stand-in for the Windows Shlwapi.dll: ColorRGBToHLS, ColorHLSToRGB and ColorAdjustLuma, the colour arithmetic of the
 * self-drawn menus. Colours are COLORREF 0x00BBGGRR; hue, luminance and saturation run over 0..240 as on Windows. */

static int Channel(int hue, int mid1, int mid2) {
	if (hue > 240) hue -= 240;
	else if (hue < 0) hue += 240;
	int value = hue < 40 ? mid1 + ((mid2 - mid1) * hue + 20) / 40
		: hue < 120 ? mid2
		: hue < 160 ? mid1 + ((mid2 - mid1) * (160 - hue) + 20) / 40
		: mid1;
	return (value * 255 + 120) / 240;
}

unsigned int ColorHLSToRGB(unsigned short hue, unsigned short lum, unsigned short sat) {
	if (!sat) {
		unsigned int grey = lum * 255 / 240;
		return grey | grey << 8 | grey << 16;
	}
	int mid2 = lum > 120 ? sat + lum - (sat * lum + 120) / 240 : ((sat + 240) * lum + 120) / 240;
	int mid1 = lum * 2 - mid2;
	return Channel(hue + 80, mid1, mid2) | Channel(hue, mid1, mid2) << 8 | Channel(hue - 80, mid1, mid2) << 16;
}

void ColorRGBToHLS(unsigned int rgb, unsigned short *hue, unsigned short *lum, unsigned short *sat) {
	int red = rgb & 0xFF, green = rgb >> 8 & 0xFF, blue = rgb >> 16 & 0xFF;
	int max = red > green ? (red > blue ? red : blue) : (green > blue ? green : blue);
	int min = red < green ? (red < blue ? red : blue) : (green < blue ? green : blue);
	int h = 160, l = ((max + min) * 240 + 255) / 510, s = 0;
	if (max != min) {
		int delta = max - min;
		s = l <= 120 ? ((max + min) / 2 + delta * 240) / (max + min) : ((510 - max - min) / 2 + delta * 240) / (510 - max - min);
		int r = (delta / 2 + (max - red) * 40) / delta, g = (delta / 2 + (max - green) * 40) / delta, b = (delta / 2 + (max - blue) * 40) / delta;
		h = red == max ? b - g : green == max ? 80 + r - b : 160 + g - r;
		if (h < 0) h += 240;
		else if (h > 240) h -= 240;
	}
	if (hue) *hue = h;
	if (lum) *lum = l;
	if (sat) *sat = s;
}

/* n is in tenths of a percent of the luminance range: with scale it is added to the luminance, without it is the luminance. */
unsigned int ColorAdjustLuma(unsigned int rgb, int n, int scale) {
	unsigned short hue, lum, sat;
	ColorRGBToHLS(rgb, &hue, &lum, &sat);
	int value = (scale ? lum : 0) + n * 240 / 1000;
	return ColorHLSToRGB(hue, value < 0 ? 0 : value > 240 ? 240 : value, sat);
}
