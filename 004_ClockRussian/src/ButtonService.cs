/*
 * Places buttons and other controls along the bottom of a form. Static fields track how far the
 * left and right sides are taken, so only one form can be filled at a time. AddButtons resets them
 * and adds each named button from the right.
 */
using System;
using System.Collections;
using System.Windows.Forms;

internal abstract class ButtonService {
    
    public static int DeltaX;
    public static int LeftEdge;
    public static int RightEdge;
    public static int TotalWidth;

    // buttons: a MessageBoxButtons name ("OK", "YesNo", "OKCancel", ...); the row starts again at each call
    public static ArrayList AddButtons(string buttons, Form form) {
	ArrayList list = new ArrayList();
	LeftEdge = RightEdge = TotalWidth = 0;
	// Names are matched as substrings and each match goes further left. For "OKCancel", Cancel
	// ends up rightmost and OK to its left, and Insert(0) gives the list [OK, Cancel]. The first
	// item becomes AcceptButton and the last becomes CancelButton.
	foreach (string name in new string[] { "Cancel", "Ignore", "No", "Retry", "Yes", "OK", "Abort" })
	    if (buttons.Contains(name)) {
		Button button = new Button();
		button.Text = name;
		button.DialogResult = (DialogResult)Enum.Parse(typeof(DialogResult), name);
		AddBottomFromRight(form, button);
		list.Insert(0, button);
	    }
	form.AcceptButton = (Button)list[0];
	form.CancelButton = (Button)list[list.Count - 1];
	return list;
    }
    
    public static void AddBottomFromLeft(Form form, Control control) {
	AddBottomControl(form, control, true);
    }
    
    public static void AddBottomFromRight(Form form, Control control) {
	AddBottomControl(form, control, false);
    }
    
    public static void AddBottomControl(Form form, Control control, bool fromLeft) {
	int h; int d;
	h = form.ClientSize.Height;
	// The gap is DeltaX, or the font height when DeltaX is 0.
	d = (DeltaX != 0 ? DeltaX : form.Font.Height);
	// A RightEdge of 0 means the row is empty, so the first right-side control is placed from the
	// client width.
	if (RightEdge == 0) RightEdge = form.ClientSize.Width;
	control.Parent = form;
	control.Anchor = (AnchorStyles.Bottom | (fromLeft ?
						     AnchorStyles.Left :
						     AnchorStyles.Right));
	control.Top = h - d - control.Height;
	if (fromLeft) {
	    control.Left = LeftEdge + d;
	    LeftEdge = control.Right;
	} else {
	    control.Left = RightEdge - d - control.Width;
	    RightEdge = control.Left;
	}
	// TotalWidth adds each control's width plus one gap.
	TotalWidth += control.Width + d;
    }
}
