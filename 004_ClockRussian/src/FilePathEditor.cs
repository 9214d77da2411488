/*
 * Property-grid editor that edits a string path through a modal file dialog, open or save as
 * chosen by the subclass constructor. The title, filter and starting folder are static, set
 * through SetDialogValues and shared by all instances.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;

namespace Watch {
  class FilePathEditor : UITypeEditor {
    public static void SetDialogValues(string title, string filter, string folder) {
      FilePathEditor.title = title; FilePathEditor.filter = filter; FilePathEditor.folder = folder;
    }
    private static string title, filter, folder;
    private bool open;
    protected FilePathEditor(bool open) { this.open = open; }
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) { return UITypeEditorEditStyle.Modal; }
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object data) {
      String path = (String)data;
      // folder is passed by ref, so Common.OpenSaveFile can change the shared starting folder;
      // when it returns false, the incoming value is kept.
      if (Common.OpenSaveFile(open, ref folder, filter, ref path, title)) {
        return path;
      }
      return data;
    }
  }
  class OpenFileEditor : FilePathEditor { public OpenFileEditor() : base(true) { } }
  class SaveFileEditor : FilePathEditor { public SaveFileEditor() : base(false) { } }
}
