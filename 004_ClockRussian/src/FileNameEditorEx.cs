/*
 * Extends the file-name property editor so its open-file dialogs share one title, filter and
 * starting folder. Each dialog the editor initializes is kept in a static list. The public
 * SetDialogValues stores new values and applies them to every listed dialog, and a value
 * Common.IsEmpty accepts leaves that dialog setting unchanged.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

internal class FileNameEditorEx : FileNameEditor 
{
	static string _title = null;
	static string _filter = null;
	static string _folder = null;
	
	static ArrayList fileDialogs = new ArrayList();

	protected override void InitializeDialog(OpenFileDialog fileDialog) {
		base.InitializeDialog(fileDialog);
		// The check keeps a reused dialog from being listed twice.
		if (!fileDialogs.Contains(fileDialog))
		    fileDialogs.Add(fileDialog);
		SetDialogValues();
	}

	public static void SetDialogValues(string title, string filter, string folder) {
	    _title = title;
	    _filter = filter;
	    _folder = folder;
	    SetDialogValues();
	}
	
	private static void SetDialogValues() {
	    foreach (OpenFileDialog o in fileDialogs) {
		if (!Common.IsEmpty(_title))
		    o.Title = _title;
		if (!Common.IsEmpty(_filter))
		    o.Filter = _filter;
		if (!Common.IsEmpty(_folder))
		    o.InitialDirectory = _folder;
	    }
	}
	
}
