/*
 * Drives an animation from a WinForms timer that runs only after Start. On each tick, if
 * Common.IsVisible accepts the control, it creates a Graphics for the control, lets the subclass
 * paint through DoPaint and disposes the Graphics.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

  internal abstract class RandomBase : IDisposable {
    static System.Random common = new System.Random();
    protected Timer timer;
    protected System.Random random;
    protected Control control;

    public abstract void Reset();
    public abstract void DoPaint(Graphics grfx);
    public RandomBase(Control control, int milliseconds) {
      this.control = control;
      timer = new Timer();
      timer.Interval = milliseconds;
      timer.Tick +=  new EventHandler(Timer_Tick);
      // The seed is the current millisecond times a value from 1 to 7 drawn from a shared Random,
      // so instances created together usually get different seeds.
      random = new Random(
        DateTime.Now.Millisecond * common.Next(1, 8)
      );
    }
    private void Timer_Tick(object sender, EventArgs ea) {
      if (!Common.IsVisible(control)) {
        return;
      }
      Graphics
        grfx = control.CreateGraphics()
      ;
      DoPaint(grfx);
      grfx.Dispose();
    }
    public void Stop() {
      timer.Stop();
    }
    public void Start() {
      timer.Start();
    }
    public virtual void Dispose() {
      timer.Dispose();
    }
  }
