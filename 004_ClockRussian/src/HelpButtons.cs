/*
 * Bottom button strip for the about window. A close button and a ">" button sit at the right, and
 * two link labels share the rest of the width on the left. The constructor's add order (exit,
 * more, site, mail) is relied on by index in OnSizeChanged, CancelButton and Goodwill_Click. Link
 * clicks pass each link's data to Program.StartProcess, and ">" pops up a one-item menu that calls
 * Program.Goodwill.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

class HelpButtons : ScrollableControl
{
    ContextMenu mnuGoodwill = new ContextMenu();

    public HelpButtons(string strSite, string strMail, string strExit, string strProduct)
    {
        Button btnExit = new Button();
        Button btnMore = new Button();
        LinkLabel llsite = new LinkLabel();
        LinkLabel llmail = new LinkLabel();

        // The strip is one button tall plus 12 pixels. width and height are read afterwards, so
        // the buttons are placed against the bottom edge.
        this.Height = btnExit.Height + 12;
        int width, height;

        width = this.ClientSize.Width;
        height = this.ClientSize.Height;

        btnExit.Parent = this;
        btnMore.Parent = this;

        btnExit.Text = strExit;
        btnMore.Text = ">";
        btnExit.Width = 100;
        btnMore.Width = btnMore.Height;
        btnExit.Top = btnMore.Top = height - btnExit.Height;
        btnExit.FlatStyle = btnMore.FlatStyle = Common.buttonStyle;
        // Anchored top-right, so both buttons follow the right edge when the strip is resized.
        btnExit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnMore.Anchor = AnchorStyles.Top | AnchorStyles.Right;

        btnMore.Left = width - btnMore.Width;
        btnExit.Left = btnMore.Left - btnExit.Width;

        btnMore.Click += new EventHandler(Goodwill_Click);
        mnuGoodwill.MenuItems.Add("Регистрация на сайте", new EventHandler(MenuGoodwill_Click));

        llsite.Parent = this;
        llmail.Parent = this;
        llsite.Font = llmail.Font = new System.Drawing.Font("Comic Sans MS", 9f);
        llsite.Text = strSite;
        llmail.Text = strMail;
        llsite.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        llmail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        llsite.Height = llmail.Height = btnExit.Height;
        llsite.Top = llmail.Top = height - llmail.Height;

        // Each link covers its label's whole text. The link data is what LinkLabel_Clicked hands
        // to StartProcess; the mail link puts strProduct into the subject.
        llsite.Links.Add(0, strSite.Length,
                        "http://www.clocksite.example/");
        llmail.Links.Add(0, strMail.Length,
                        "mailto:info@clocksite.example?subject=Clock" + strProduct);

        llsite.LinkBehavior = LinkBehavior.HoverUnderline;
        llmail.LinkBehavior = LinkBehavior.HoverUnderline;

        LinkLabelLinkClickedEventHandler llh = new
            LinkLabelLinkClickedEventHandler(LinkLabel_Clicked);

        llmail.LinkClicked += llh;
        llsite.LinkClicked += llh;
    }
    protected override void OnSizeChanged(EventArgs ea)
    {
        base.OnSizeChanged(ea);

        ControlCollection cc = Controls;
        // Setting Height in the constructor fires this before any child exists, hence the guard.
        if (cc.Count == 0)
            return;

        Control exit = cc[0];
        Control goodwill = cc[1];
        Control site = cc[2];
        Control mail = cc[3];

        // Each link gets half the width left after the two buttons; for example, 300 - 100 - 23 =
        // 177 gives 88 each. The site label keeps Left 0, and the mail label starts where it ends.
        site.Width = mail.Width = (this.ClientSize.Width - exit.Width - goodwill.Width) / 2;
        mail.Left = site.Right;
    }
    public Button CancelButton
    {
        get { return (Button)this.Controls[0]; }
    }
    void Goodwill_Click(Object obj, EventArgs ea)
    {
        Control ctl = this.Controls[1];
        // The menu opens at the top-right corner of the ">" button, in strip coordinates.
        mnuGoodwill.Show(this, new Point(ctl.Right, ctl.Top));
    }
    void MenuGoodwill_Click(Object obj, EventArgs ea)
    {
        Program.Goodwill();
    }
    void LinkLabel_Clicked(Object obj, LinkLabelLinkClickedEventArgs ea)
    {
        Program.StartProcess((string)ea.Link.LinkData);
    }
}
