/*
 * Shows an about window with three parts. A read-only text box fills the middle with the HelpAbout
 * resource text. An AboutGroup at the top shows strHelpAbout beside a RibbonInSky control. A
 * HelpButtons strip sits at the bottom, and its close button only hides the form, so the same
 * instance can be shown again. The start size depends on Program.LargeFonts, and the window is
 * centered through Common.
 */
using System; 
using System.Drawing;
using System.Windows.Forms;

 
 
 
internal class HelpAbout : EscapeForm
{
    public HelpAbout(string strProduct, string strHelpAbout)
    {
        // Main form Text and borders

        this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
        this.Text = " " + strProduct + " - О программе";
        ownPainted = false;

        this.MinimizeBox = false;
        this.ShowInTaskbar = false;
        CaptureBySize = false;
     
        this.DockPadding.All = 14;
        
        string str;
        int i;
        string fileInfo;
        string[] lines;

        TextBox textBox = new TextBox();
        // Added first, so docking lays it out after the top and bottom controls and it fills the
        // space they leave. It also stays Controls[0] for OnVisibleChanged.
        textBox.Parent = this;
        textBox.Dock = DockStyle.Fill;
        textBox.WordWrap = true;
        textBox.Multiline = true;
        textBox.ReadOnly = true;
        textBox.BackColor = SystemColors.Window;
        textBox.ScrollBars = ScrollBars.Vertical;

        // Retrieve if about-string content has resource

        textBox.Font = new System.Drawing.Font("Arial", 9.0F);

        // Looks up resources by this form's type, so the HelpAbout string comes from this class's
        // own resources.
        System.Resources.ResourceManager rm = new System.Resources.ResourceManager(this.GetType());

       #region HelpAbout

        fileInfo = rm.GetString("HelpAbout");

        // With no such resource the text box stays empty.
        if ( fileInfo != null )
        {
            lines = fileInfo.Split('\n');
            i = lines.Length-1;
            str = lines[i];
            // When the last line ends with ": ", the version of the assembly that defines Object
            // is appended to it.
            if ( str.EndsWith(": ") ) lines[i] = str + 
                    typeof(Object).Assembly.GetName().Version;
            textBox.Lines = lines;
        }
        textBox.Select(0, 0);
       #endregion
        
       #region About Grp

        AboutGroup grpAbout = new AboutGroup(new RibbonInSky(),
                                             " Инфо ",
                                             strHelpAbout);
        grpAbout.Parent = this;
        grpAbout.Dock = DockStyle.Top;

       #endregion
       #region help&exit

        HelpButtons helpButtons = new HelpButtons("Cайт", "Письмо", "&Закрыть", strProduct);
        helpButtons.Parent = this;
        helpButtons.Dock = DockStyle.Bottom;
        Button cb = helpButtons.CancelButton;

        this.CancelButton = cb;
        // Hiding instead of closing keeps the form alive for later display.
        cb.Click += new EventHandler(Cancel_Click);

       #endregion

        this.ClientSize = Program.LargeFonts ? new Size(412, 555) : new Size(338, 536);
        // The user may shrink the window by 22×111 pixels and grow it by 222×333 pixels from its
        // starting size.
        this.MinimumSize = this.Size - new Size(22,111);
        this.MaximumSize = this.Size + new Size(222,333);

        this.StartPosition = FormStartPosition.Manual;
        Common.CenterToScreen(this);
    }
    void Cancel_Click(object sender, EventArgs ea)
    {
        this.Hide();
    }
    protected override void OnVisibleChanged(EventArgs ea)
    {
        Controls[0].Focus(); // No selection in textBox

        base.OnVisibleChanged(ea);
    }
}
