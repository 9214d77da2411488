/*
 * Draws a bitmap over the cell background inside the clip rectangle: tiled, stretched, centered at
 * natural size, or scaled proportionally to fit inside or to cover the area. Each paint recomputes
 * the fitted rectangle from the current image and clip rectangle, then picks the destination by
 * draw type. FitRectangle maps the fitted area back out by the margins.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Watch {
  class ImageDrawer : CellDrawer {
    private Bitmap image = null; //設定画像
    private RectangleF srcRect = new RectangleF(); //描画する画像の領域
    private RectangleF dstRect = new RectangleF(); //画像を貼り付ける領域
    private RectangleF fitRect = new RectangleF(); //ウィンドウに収める矩形
    private DrawType drawType = DrawType.Proportional; //割り当て方法の定義(デフォルト値は「プロポーショナル」)
    /// <summary>
    /// The FitToImage types scale exactly like Proportional and ProportionalPlus; they differ only
    /// in being reported here.
    /// </summary>
    public bool IsFitToImage { get { return drawType == DrawType.FitToImage || drawType == DrawType.FitToImagePlus; } }
    public bool IsProportional { get { return drawType == DrawType.FitToImage || drawType == DrawType.Proportional; } }
    public bool IsProportionalPlus { get { return drawType == DrawType.FitToImagePlus || drawType == DrawType.ProportionalPlus; } }
    public DrawType FillType { set { drawType = value; } }
    // 新しく選択された画像を格納する
    public bool SetImagePath(String filePath) {
      // A load failure is swallowed and returns false, keeping the previous image; the old bitmap
      // is disposed only after the new one is in place.
      try {
        Bitmap i = new Bitmap(filePath);
        if (i != null) {
          Bitmap t = image;
          image = i;
          if (t != null) { t.Dispose(); }
          return true;
        }
      } catch { }
      return false;
    }
    public void SetFitRectangle() {
      if (image == null) { return; }
      srcRect = new Rectangle(0, 0, image.Width, image.Height);
      dstRect = srcRect;
      fitRect = rectClip;
      if (IsProportional || IsProportionalPlus) {
        float offH = 0, offV = 0;
        float cw = fitRect.Width, ch = fitRect.Height;
        float iw = srcRect.Width, ih = srcRect.Height;
        float rw = cw / iw, rh = ch / ih;
        // Proportional uses the smaller ratio to fit inside, Plus the larger to cover. Clip
        // 200x100, image 100x100: rw 2, rh 1; Proportional gives offH = 50 and a centered 100x100;
        // Plus gives offV = -50, growing the height to 200 past the clip.
        if ((IsProportional && rw > rh) || (IsProportionalPlus && rw < rh)) {
          offH = (cw - iw * rh) / 2f;
        } else {
          offV = (ch - ih * rw) / 2f;
        }
        fitRect.Inflate(-offH, -offV);
      }
    }
    public Rectangle FitRectangle {
      get {
        // Ceiling rounds up to whole pixels before the margins are added back, undoing the inset
        // that SetClipRectangle applied.
        Rectangle rect = Rectangle.Ceiling(fitRect);
        rect.X -= clipS + clipL; rect.Y -= clipS + clipT;
        rect.Width += clipL + clipS + clipS + clipR; rect.Height += clipT + clipS + clipS + clipB;
        return rect;
      }
    }
    public override void PaintBackground(Graphics grfx, Rectangle rect) {
      base.PaintBackground(grfx, rect);
      if (useIt && image != null) {
        // Runs on every paint and resets dstRect to the image's size at 0,0, which the centered
        // case then offsets.
        SetFitRectangle();
        //画像を矩形内でタイリング
        if (drawType == DrawType.Tiled) {
          // Tiles start at the clip's top-left at natural size; the last row and column may run
          // past the clip's bottom and right.
          for (dstRect.Y = rectClip.Top; dstRect.Top < rectClip.Bottom; dstRect.Y += dstRect.Height) {
            for (dstRect.X = rectClip.Left; dstRect.Left < rectClip.Right; dstRect.X += dstRect.Width) {
              grfx.DrawImage(image, dstRect, srcRect, GraphicsUnit.Pixel);
            }
          }
          return;
        }
        //画像の貼り付け位置を決定
        if (IsProportional || IsProportionalPlus) { dstRect = fitRect; }
        else if (drawType == DrawType.Stretched) { dstRect = rectClip; }
        else { dstRect.Offset(rectClip.Left + (rectClip.Width - image.Width) / 2f, rectClip.Top + (rectClip.Height - image.Height) / 2f); }
        //画像を矩形内に貼り付ける
        grfx.DrawImage(image, dstRect, srcRect, GraphicsUnit.Pixel);
      }
    }
  }
}
