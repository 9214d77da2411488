/*
 * Holds an optional background brush and fills a given rectangle with it. Setting the color also
 * updates the attached control's BackColor, but only when Common.SetColor returns true and a
 * control is attached.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Watch {
  class BackDrawer {
    private Control control = null;
    public Control Control { set { control = value; } }
    private SolidBrush brushBack = null;
    public Color BackColor {
      get { return brushBack != null ? brushBack.Color : Color.Empty; }
      set {
        if (Common.SetColor(ref brushBack, value) && control != null) {
          control.BackColor = value;
        }
      }
    }
    public virtual void PaintBackground(Graphics grfx, Rectangle rect) {
      if (brushBack != null) {
        grfx.FillRectangle(brushBack, rect);
      }
    }
  }
}
