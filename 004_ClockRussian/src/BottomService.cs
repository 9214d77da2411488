using System.Windows.Forms;

internal abstract class BottomService {
    
    public static int DeltaX;
    public static int LeftEdge;
    public static int RightEdge;
    public static int TotalWidth;

    public static void AddBottomFromLeft(Form form, Control control) {
	AddBottomControl(form, control, true);
    }
    
    public static void AddBottomFromRight(Form form, Control control) {
	AddBottomControl(form, control, false);
    }
    
    public static void AddBottomControl(Form form, Control control, bool fromLeft) {
	int h; int d;
	h = form.ClientSize.Height;
	d = (DeltaX != 0 ? DeltaX : form.Font.Height);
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
	TotalWidth += control.Width + d;
    }
}
