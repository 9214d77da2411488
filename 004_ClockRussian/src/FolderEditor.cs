/*
 * Lets a property grid pick a folder through a modal FolderBrowserDialog that is shared by every
 * use. It returns the new path on OK and the old value otherwise.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

internal class FolderEditor : UITypeEditor {
    private static FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
    public static string Description { set { folderBrowser.Description = value; } }
    public static string SelectedPath { set { folderBrowser.SelectedPath = value; } }

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
        return UITypeEditorEditStyle.Modal;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object data) {
        string path = (string)data;
        // An empty current value leaves the dialog's previous selection in place.
        if (!Common.IsEmpty(path))
            folderBrowser.SelectedPath = path;
        if (folderBrowser.ShowDialog() == DialogResult.OK)
            return(folderBrowser.SelectedPath);
        return(data);
    }

    public FolderEditor() {
    }
}
