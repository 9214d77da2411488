/*
 * Property-grid editor that picks a folder through one static FolderBrowserDialog shared by all
 * instances; its description and starting path are set through the static setters.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;

namespace Watch {
  class FolderPathEditor : UITypeEditor {
    // 値を変更するのにダイアログボックスを使用することをPropretyGridに知らせる
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
      return UITypeEditorEditStyle.Modal;
    }
    //ダイアログボックスで値を選択
    public override object EditValue(ITypeDescriptorContext context,IServiceProvider provider,object data) {
      // The cast throws if the edited value is not a string; a cancelled dialog returns the
      // incoming path.
      String path = (String)data;
      if (folderBrowser.ShowDialog() == DialogResult.OK) {
        path = folderBrowser.SelectedPath;
      }
      return path;  //選択したフォルダ名を返す
    }
    /// <summary>
    /// Because the dialog is static, the last selected folder stays as its SelectedPath for the
    /// next edit.
    /// </summary>
    private static FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
    public static String Description { set { folderBrowser.Description = value; } }
    public static String SelectedPath { set { folderBrowser.SelectedPath = value; } }
  }
}
