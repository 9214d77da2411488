/*
 * Animates a ribbon of 19 line segments whose two endpoints drift with small velocities and bounce
 * off the control's edges. On each tick, NextMove shifts every segment one slot back and puts the
 * new segment at index 0. DoPaint then draws from the oldest segment to the newest, so the trail
 * darkens with age. The oldest slot is drawn in black, which on RibbonInSky's black background
 * covers the segment that is about to drop off.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

  internal class Ribbon : RandomBase {
    const int
      lines = 19
    ;
    int
      maxX,
      maxY
    ;
    protected Point[]
      points1 = new Point[lines],
      points2 = new Point[lines]
    ;
    protected Color[]
      colors =  new Color[] {
        Color.FromArgb(255, 0, 0), Color.FromArgb(255, 255, 0),
        Color.FromArgb(0, 255, 0), Color.FromArgb(0, 255, 255),
        Color.FromArgb(0, 0, 255), Color.FromArgb(255, 0, 255),
        Color.FromArgb(192, 0, 0), Color.FromArgb(192, 192, 0),
        Color.FromArgb(0, 192, 0), Color.FromArgb(0, 192, 192),
        Color.FromArgb(0, 0, 192), Color.FromArgb(192, 0, 192),
        Color.FromArgb(128, 0, 0), Color.FromArgb(128, 128, 0),
        Color.FromArgb(0, 128, 0), Color.FromArgb(0, 128, 128),
        Color.FromArgb(0, 0, 128), Color.FromArgb(128, 0, 128),
        Color.Black
      }
    ;
    Size
      delta1,
      delta2
    ;
    int
      maxDX  = 2,
      maxDD  = 3
    ;
    Pen
      pen = new Pen(Color.Black)
    ;
    int
      moves = -1,
      maxMoves = 7
    ;
    public int MaxDX {
      set { maxDX = value; }
    }
    public int MaxDD {
      set { maxDD = value; }
    }
    public Ribbon(Control control) : base(control, 55) {
    }
    public override void Dispose() {
      pen.Dispose();
      base.Dispose();
    }
    /// <summary>
    /// Stops the timer while the size is read and every point collapses to the centre, then
    /// restarts it.
    /// </summary>
    public override void Reset() {
      Stop();
      maxX = control.Width;
      maxY = control.Height;
      Point
        p = new Point(maxX / 2, maxY / 2)
      ;
      for (int i = 0; i < lines; i++) {
        points1[i] = p; points2[i] = p;
      }
      Start();
    }
    public override void DoPaint(Graphics grfx) {
      NextMove();
      for (int i = lines-1; i >= 0; i--) {
        pen.Color = colors[i];
        grfx.DrawLine(pen, points1[i], points2[i]);
      }
    }
    private void NextMove() {
      // moves starts at -1, so new velocities are picked on the first tick and then on every
      // eighth tick, when moves passes maxMoves 7.
      if ((moves += 1) == 0 || moves > maxMoves) {
        ChangeMove();
      }
      Point
        first1 = points1[0] + delta1,
        first2 = points2[0] + delta2
      ;
      TestMinMax(ref first1, ref delta1);
      TestMinMax(ref first2, ref delta2);
      for (int i = lines-1; i > 0; i--) {
        points1[i] = points1[i-1];
        points2[i] = points2[i-1];
      }
      points1[0] = first1;
      points2[0] = first2;
    }
    /// <summary>
    /// Adds a random step to each velocity component, then clamps it. With maxDD 3, aux is 1, so
    /// each component changes by -1, 0 or 1.
    /// </summary>
    private void ChangeMove() {
      moves = 0;
      int
        aux = maxDD/2
      ;
      System.Random
        rnd = random
      ;
      delta1 = delta1 + new Size(
        rnd.Next(maxDD) - aux, rnd.Next(maxDD) - aux
      );
      delta2 = delta2 + new Size(
        rnd.Next(maxDD) - aux, rnd.Next(maxDD) - aux
      );
      TestMinMax(ref delta1);
      TestMinMax(ref delta2);
    }
    /// <summary>
    /// Reflects an endpoint that left the area back inside and reverses its velocity on that axis.
    /// For example, X = maxX + 4 becomes maxX - 4.
    /// </summary>
    private void TestMinMax(ref Point point, ref Size size) {
      if (point.X < 0) {
        point.X = -point.X; size.Width  = -size.Width ;
      }
      if (point.Y < 0) {
        point.Y = -point.Y; size.Height = -size.Height;
      }
      if (point.X > maxX) {
        point.X = maxX - (point.X - maxX); size.Width  = -size.Width ;
      }
      if (point.Y > maxY) {
        point.Y = maxY - (point.Y - maxY); size.Height = -size.Height;
      }
    }
    /// <summary>
    /// Clamps each velocity component to the range -maxDX to maxDX and turns 0 into maxDX, so no
    /// endpoint stalls on an axis.
    /// </summary>
    private void TestMinMax(ref Size size) {
      if (size.Width < -maxDX) {
        size.Width = -maxDX;
      }
      else if (size.Width == 0 || size.Width > maxDX) {
        size.Width = maxDX;
      }
      if (size.Height < -maxDX) {
        size.Height = -maxDX;
      }
      else if (size.Height == 0 || size.Height > maxDX) {
        size.Height = maxDX;
      }
    }
  }
