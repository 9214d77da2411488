/*
 * Chooses which of up to three builds named Watch.exe, Watch07.exe and WatchXP.exe to launch, then
 * starts it. Each present file's product version is read, along with whether its description
 * mentions Vista. Builds older than the newest are deleted, and the survivors are renamed so that
 * Watch.exe matches the running system. Any exception ends the run with an error message box.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

class Program
{
    [STAThread]
    public static void Main()
    {
        try
        {
            // Systems with a major version of 6 or higher take the Vista branch.
            bool runOnVista = Environment.OSVersion.Version.Major >= 6;
            // The file names below are relative, so the working directory is first set to the
            // executable's folder.
            Directory.SetCurrentDirectory(Application.StartupPath);
            bool watchExists = File.Exists("Watch.exe");
            bool watch07Exists = File.Exists("Watch07.exe");
            bool watchXPExists = File.Exists("WatchXP.exe");
            Version noVersion = new Version("0.0.0.0");
            bool watchIsVista = false, watch07IsVista = false, watchXPIsVista = false;
            Version watchVersion = watchExists ? GetVersion("Watch.exe", out watchIsVista) : noVersion;
            Version watch07Version = watch07Exists ? GetVersion("Watch07.exe", out watch07IsVista) : noVersion;
            Version watchXPVersion = watchXPExists ? GetVersion("WatchXP.exe", out watchXPIsVista) : noVersion;
            // Example: Watch 1.2, Watch07 1.3 and WatchXP 1.3 give a latest of 1.3, so only
            // Watch.exe is deleted, because equal versions are kept.
            Version latestVersion = watchVersion > watch07Version ? watchVersion : watch07Version;
            if (watchXPVersion > latestVersion) latestVersion = watchXPVersion;
            if (watchExists && watchVersion < latestVersion)
            {
                File.Delete("Watch.exe");
                watchExists = false;
                watchIsVista = !runOnVista;    // no Watch.exe now: the swap for this system names its newest build Watch.exe
            }
            if (watch07Exists && watch07Version < latestVersion)
            {
                File.Delete("Watch07.exe");
                watch07Exists = watch07IsVista = false;
            }
            // WatchXP.exe is also deleted when its description mentions Vista.
            if (watchXPExists && (watchXPIsVista || watchXPVersion < latestVersion))
            {
                File.Delete("WatchXP.exe");
                watchXPExists = watchXPIsVista = false;
            }
            // On Vista, when Watch.exe is missing or is not a Vista build, Watch07.exe becomes
            // Watch.exe and the old Watch.exe first replaces WatchXP.exe.
            if (runOnVista && !watchIsVista)
            {
                if (watch07Exists)
                {
                    if (watchExists)
                    {
                        if (watchXPExists)
                        {
                            File.Delete("WatchXP.exe");
                            Thread.Sleep(200);
                        }
                        File.Move("Watch.exe", "WatchXP.exe");
                        Thread.Sleep(200);
                    }
                    File.Move("Watch07.exe", "Watch.exe");
                }
            }
            // This is the same swap for non-Vista systems, with the WatchXP and Watch07 names
            // exchanged.
            if (!runOnVista && watchIsVista)
            {
                if (watchXPExists)
                {
                    if (watchExists)
                    {
                        if (watch07Exists)
                        {
                            File.Delete("Watch07.exe");
                            Thread.Sleep(200);
                        }
                        File.Move("Watch.exe", "Watch07.exe");
                        Thread.Sleep(200);
                    }
                    File.Move("WatchXP.exe", "Watch.exe");
                }
            }
            if (!File.Exists("Watch.exe") && (watchXPExists || watch07Exists)) File.Move(watchXPExists ? "WatchXP.exe" : "Watch07.exe", "Watch.exe");   // no build for this system: the other one
            Process.Start("Watch.exe");
        }
        catch (Exception e) { MessageBox.Show(e.Message, "RunClock", MessageBoxButtons.OK, MessageBoxIcon.Error); }
    }
    private static Version GetVersion(string fileName, out bool isVista)
    {
        FileVersionInfo vi = FileVersionInfo.GetVersionInfo(fileName);
        // The match is case-sensitive.
        isVista = vi.FileDescription.IndexOf("Vista") >= 0;
        // The version comes from the product version fields, not the file version.
        return new Version(vi.ProductMajorPart, vi.ProductMinorPart, vi.ProductBuildPart, vi.ProductPrivatePart);
    }
}
