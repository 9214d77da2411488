/*
 * Starts the form unless a window titled "Cultures List" already exists, in which case that window
 * is restored and brought forward; returns ExitCode, which stays 0 unless a row was picked.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

static class Program {
	public static int ExitCode;

	[DllImport("User32.dll")]
	private static extern IntPtr FindWindow(string className, string caption);

	[DllImport("User32.dll")]
	private static extern void SetForegroundWindow(IntPtr hWnd);

	[DllImport("User32.dll")]
	private static extern void ShowWindow(IntPtr hWnd, int cmdShow);

	[DllImport("User32.dll")]
	private static extern bool IsIconic(IntPtr hWnd);

	[STAThread]
	public static int Main() {
		var hWnd = FindWindow(null, "Cultures List");
		if (hWnd != IntPtr.Zero) {
			if (IsIconic(hWnd)) ShowWindow(hWnd, 9);	// restore
			SetForegroundWindow(hWnd);
		} else {
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}
		return ExitCode;
	}
}
