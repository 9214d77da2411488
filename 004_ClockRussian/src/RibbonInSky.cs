/*
 * Black control that layers a TheSky and a Ribbon. Each resize invalidates and resets both, each
 * paint draws the sky and then the ribbon, and disposing the control disposes both.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

  public class RibbonInSky : Control {

    TheSky
      theSky
    ;
    Ribbon
      ribbon
    ;
    public RibbonInSky() {
      theSky = new TheSky(this);
      ribbon = new Ribbon(this);
      BackColor = Color.Black;
    }
    protected override void OnResize(EventArgs ea) {
      Invalidate(); theSky.Reset(); ribbon.Reset();
    }
    protected override void OnPaint(PaintEventArgs pea) {
      theSky.DoPaint(pea.Graphics); ribbon.DoPaint(pea.Graphics);
    }
    protected override void Dispose(bool disposing) {
      theSky.Dispose(); ribbon.Dispose();
      base.Dispose(disposing);
    }
  }
