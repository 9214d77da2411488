/*
 * Shows and hides a form with an AnimateWindow animation. Its options are taken from the Animation
 * alignment, and the direction is reversed on hide when HideBack is set.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// The values are the AnimateWindow option flags of the Windows API.
/// </summary>
public enum AnimOptions {
    HorPositive = 0X1,
    HorNegative = 0X2,
    VerPositive = 0X4,
    VerNegative = 0X8,
    Slide    = 0X40000,
    Blend    = 0X80000,
    Center   = 0X10,
    AWHide   = 0X10000,
    Activate = 0X20000
}

internal class AnimForm : CapturedForm {
    public bool ShowHide  = true;
    public bool HideBack  = true;
    public bool Centered  = true;
    public bool AnimateIt;
    public bool ShowSlide;
    public bool FromSide;
    public int AnimationTime = 250;
    public Alignment ShowFrom = Alignment.Центр;
    public Alignment Animation = Alignment.Центр;

    [DllImport("User32.dll", EntryPoint = "AnimateWindow")]
    public static extern void AnimateWindow(IntPtr handle, int animationTime, AnimOptions options);

    public AnimForm() {
        this.AlignToGrid = false;
        this.AlignToForms = false;
        this.CaptureBySize = false;
    }

    /// <summary>
    /// The animation runs before the base visibility change. ShowHide false animates only showing.
    /// A zero alignment gives a centred animation, and each alignment bit adds a slide direction.
    /// </summary>
    protected override void SetVisibleCore(bool visible) {
        if (this.AnimateIt && (this.ShowHide || visible)) {
            AnimOptions style = ShowSlide ? AnimOptions.Slide : 0;
            byte align = Convert.ToByte(Animation);
            if (align == 0)
                style |= AnimOptions.Center;
            else {
                bool invert = HideBack && !visible;
                if ((align & Convert.ToByte(AlignBits.Top)) != 0)
                    style |= !invert? AnimOptions.VerPositive : AnimOptions.VerNegative;
                if ((align & Convert.ToByte(AlignBits.Left)) != 0)
                    style |= !invert? AnimOptions.HorPositive : AnimOptions.HorNegative;
                if ((align & Convert.ToByte(AlignBits.Right)) != 0)
                    style |= !invert? AnimOptions.HorNegative : AnimOptions.HorPositive;
                if ((align & Convert.ToByte(AlignBits.Bottom)) != 0)
                    style |= !invert? AnimOptions.VerNegative : AnimOptions.VerPositive;
            }
            if (!visible)
                style |= AnimOptions.AWHide;
            AnimateWindow(this.Handle, this.AnimationTime, style);
        }
        base.SetVisibleCore(visible);
        // Repaints after an animated show, because the form is drawn before it is formally
        // visible.
        if (this.AnimateIt && visible)
            this.Refresh();
    }
}
