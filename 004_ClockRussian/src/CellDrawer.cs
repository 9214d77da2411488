/*
 * Extends the background drawer with a base rectangle and a clip rectangle inset from it by
 * per-side margins plus a shared side margin. Every margin setter and every base change recomputes
 * the clip rectangle, then calls the RectangleIsChanged hook for subclasses. Painting adopts the
 * paint rectangle as the base if none was set.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Watch {
  abstract class CellDrawer : BackDrawer {
    protected bool useIt = true;
    public bool UseIt { set { useIt = value; } }
    protected int clipT = 0; public int ClipTop { set { clipT = value; SetClipRectangle(); } }
    protected int clipL = 0; public int ClipLeft { set { clipL = value; SetClipRectangle(); } }
    protected int clipR = 0; public int ClipRight { set { clipR = value; SetClipRectangle(); } }
    protected int clipB = 0; public int ClipBottom { set { clipB = value; SetClipRectangle(); } }
    protected int clipS = 0; public int ClipSides { set { clipS = value; SetClipRectangle(); } }
    protected RectangleF rectBase = new RectangleF();
    public Rectangle BaseRectangle { set { SetBaseRectangle(value); } }
    public override void PaintBackground(Graphics grfx, Rectangle rect) {
      if (rectBase.IsEmpty) { SetBaseRectangle(rect); }
      base.PaintBackground(grfx, rect);
    }
    public virtual bool SetBaseRectangle(Rectangle rect) {
      // Returns false without recomputing when the rectangle is unchanged, so callers can tell
      // whether the layout moved.
      if (rectBase == rect) { return false; }
      rectBase = rect;
      SetClipRectangle();
      return true;
    }
    protected RectangleF rectClip = new RectangleF();
    protected virtual void SetClipRectangle() {
      // Margins set before any base rectangle exists are kept and applied once a base arrives.
      if (rectBase.IsEmpty) { return; }
      rectClip = rectBase;
      // clipS insets every side, so it is subtracted twice from each size: base 0,0,100,80 with
      // clipL 5, clipR 5, clipS 2 gives X 7 and Width 100-5-2-2-5 = 86.
      int s = clipS; rectClip.X += clipL + s ; rectClip.Y += clipT + s;
      rectClip.Width -= clipL + s + s + clipR; rectClip.Height -= clipT + s + s + clipB;
      RectangleIsChanged();
    }
    protected virtual void RectangleIsChanged() { }
  }
}
