/* Stand-in for the Windows gdi32.dll: SetPixelV, with which the About window draws its stars. Under Mono the device
 * context that Graphics.GetHdc hands out is libgdiplus's graphics itself, so the pixel is filled through libgdiplus
 * (already loaded by Mono's System.Drawing). The colour is a COLORREF 0x00BBGGRR. */
#include "stubs.h"

int SetPixelV(void *hdc, int x, int y, unsigned int color) {
	int (*createSolidFill)(unsigned int, void **) = Gdiplus("GdipCreateSolidFill");
	int (*fillRectangle)(void *, void *, int, int, int, int) = Gdiplus("GdipFillRectangleI");
	int (*deleteBrush)(void *) = Gdiplus("GdipDeleteBrush");
	int (*getDC)(void *, void **) = Gdiplus("GdipGetDC");
	int (*releaseDC)(void *, void *) = Gdiplus("GdipReleaseDC");
	void *brush, *dc;
	if (!hdc || !createSolidFill || !fillRectangle || !deleteBrush || !getDC || !releaseDC) return 0;
	if (createSolidFill(0xFF000000 | (color & 0xFF) << 16 | (color & 0xFF00) | (color >> 16 & 0xFF), &brush)) return 0;
	/* the graphics stays busy while its device context is handed out: free it for the fill, then take it again */
	releaseDC(hdc, hdc);
	int status = fillRectangle(hdc, brush, x, y, 1, 1);
	getDC(hdc, &dc);
	deleteBrush(brush);
	return status == 0;
}
