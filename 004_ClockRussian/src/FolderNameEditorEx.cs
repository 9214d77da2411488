/*
 * Extends the folder-name editor to show a shared static Description in its browser and to expose
 * the chosen path. DirectoryPath works only after InitializeDialog has stored the browser.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

internal class FolderNameEditorEx : FolderNameEditor 
{
            public static String Description;

	FolderBrowser folderBrowser;

	protected override void InitializeDialog(FolderBrowser folderBrowser) {
		this.folderBrowser = folderBrowser;
		// A null Description keeps the browser's own text.
		if (Description != null)
		    folderBrowser.Description = Description;	
	}
	
	public String DirectoryPath {
	    get {
		return folderBrowser.DirectoryPath;
	    }
	}
}
