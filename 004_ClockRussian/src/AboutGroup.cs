/*
 * Builds a titled group box that shows multiline text beside a square, framed panel holding a
 * control passed in by the caller, and lays them out again on every resize. The constructor sizes
 * the group from the number of text lines. OnSizeChanged then finds the children by position: the
 * group box comes first, and inside it the panel comes before the label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

class AboutGroup : ScrollableControl
{
    public AboutGroup(Control controlMovie, string strTitle, string strText)
    {
        // Font size drops from 10 to 9 points when Program.LargeFonts is set.
        Font = new Font("Comic Sans MS", Program.LargeFonts ? 9f : 10f);

        string[] strs = strText.Split('\n');
        int count = strs.Length;

        Label label = new Label();
        Panel panel = new Panel();
        GroupBox groupBox = new GroupBox();

        groupBox.Parent = this;
        groupBox.Text = strTitle;
        groupBox.Dock = DockStyle.Top;
        groupBox.FlatStyle = FlatStyle.System;

        // border is the group box's frame and caption overhead. The height allows 13 pixels per
        // text line plus two spare lines; for example, 3 lines give 65 pixels plus the border.
        int border = groupBox.Height - groupBox.DisplayRectangle.Height;
        groupBox.Height = 13*(count+2) + border;
        this.Height = groupBox.Height + 12;

        panel.Parent = groupBox;
        panel.BorderStyle = BorderStyle.Fixed3D;

        controlMovie.Parent = panel;
        controlMovie.Dock = DockStyle.Fill;

        label.Text = strText;
        label.Parent = groupBox;
        label.TextAlign = ContentAlignment.MiddleCenter;
    }
    protected override void OnSizeChanged(EventArgs ea)
    {
        base.OnSizeChanged(ea);

        // This also runs when the constructor sets Height, while the group box has no children
        // yet, so the empty check below returns early at that point.
        Control ctrl = Controls[0];
        ControlCollection cc = ctrl.Controls;

        if ( cc.Count == 0 )
            return;

        int sz = ctrl.ClientSize.Width - 4;
        int bs = this.FontHeight/2 + 4;
        int cs = ctrl.ClientSize.Height - bs - 4;

        // The indexes follow the add order in the constructor: the panel is added first, then the
        // label.
        Control ctl = cc[0];
        Control txl = cc[1];

        txl.Left = 16; 
        txl.Top = bs + 4;
        txl.Height = cs - 8;
        txl.Width  = sz - txl.Left - 16;

        ctl.Top = bs;
        ctl.Height = cs;
        // The panel is forced square with side cs and pinned to the right edge. The label's width
        // is then recomputed so it ends 16 pixels left of the panel.
        ctl.Width = cs; // quadric
        ctl.Left = sz - ctl.Width;

        txl.Width = ctl.Left - txl.Left - 16;
    }
}
