/*
 * Holds the window bounds, the widths of columns 2 to 5 and the list mode in static fields,
 * loading them from a binary file in the static constructor and writing them back in Save. The
 * file sits beside the program unless that is on a local fixed disk, in which case it goes in the
 * parent of the per-user data folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

static class Preferences {
	public static bool IsLoaded;
		
	public static string CommonPath;
	public static Rectangle FormBounds;
	public static bool ShortList;
	public static int[] ColumnWidths = new int[] {
		80, 50, 50, 50
	};

	static Preferences() {
		string appPath = Path.GetDirectoryName(Application.ExecutablePath);
		bool isDriveLocal = false;	// a network share (\\server\share) has no drive: the data stays beside the program
		try {
			var driveAppPath = new DriveInfo(appPath);
			// A drive counts as local when it is fixed and either has no volume label or is the
			// system drive, matched on its first three characters.
			isDriveLocal = driveAppPath.DriveType == DriveType.Fixed && (string.IsNullOrEmpty(driveAppPath.VolumeLabel)
																 || string.Compare(driveAppPath.Name, 0, Environment.SystemDirectory, 0, 3, ignoreCase: true) == 0 );
		} catch (ArgumentException) {
		}
		CommonPath =  Path.Combine(isDriveLocal ? Path.GetDirectoryName(Application.UserAppDataPath) : appPath,
			"CulturesNext.dat");

		BinaryReader reader = null;
		try {
			// The layout is four Int32 bounds, four Int32 widths and one Boolean; widths are read
			// into a temporary array so a short file keeps the defaults, and IsLoaded is set only
			// after every field is read.
			reader = new BinaryReader(new FileStream(CommonPath, FileMode.Open, FileAccess.Read, FileShare.Read));
			FormBounds.X = reader.ReadInt32();
			FormBounds.Y = reader.ReadInt32();
			FormBounds.Width = reader.ReadInt32();
			FormBounds.Height = reader.ReadInt32();
			int count = ColumnWidths.Length;
			var widths = new int[count];
			for (int index = 0; index < count; index++) {
				widths[index] = reader.ReadInt32();
			}
			widths.CopyTo(ColumnWidths, 0);
			ShortList = reader.ReadBoolean();
			IsLoaded = true;
		} catch {
			// do nothing
		}
		if (reader != null) {
			reader.Close();
		}
	}
	public static void Save() {
		BinaryWriter writer = null;
		try {
			writer = new BinaryWriter(new FileStream(CommonPath, FileMode.Create, FileAccess.Write));
			writer.Write(FormBounds.X);
			writer.Write(FormBounds.Y);
			writer.Write(FormBounds.Width);
			writer.Write(FormBounds.Height);
			for (int index = 0; index < ColumnWidths.Length; index++) {
				writer.Write(ColumnWidths[index]);
			}
			writer.Write(ShortList);
		} catch {
			// Do nothing
		}
		if (writer != null) {
			writer.Close();
		}
	}
}
