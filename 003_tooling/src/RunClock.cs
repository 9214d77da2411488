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
            bool runOnVista = Environment.OSVersion.Version.Major >= 6;
            Directory.SetCurrentDirectory(Application.StartupPath);
            bool exeXpExists = File.Exists("Watch.exe");
            bool exeVistaExists = File.Exists("Watch07.exe");
            bool exeXpXpExists = File.Exists("WatchXP.exe");
            Version exeXpVersion = new Version("0.0.0.0");
            bool exeXpIsVista = false;
            bool exeVistaIsVista;
            bool exeXpXpIsVista = exeXpIsVista;
            exeVistaIsVista = exeXpIsVista;
            bool exeXpIsVista2 = exeXpIsVista;
            Version exeXpVersion2 = exeXpExists ? GetVersion("Watch.exe", out exeXpIsVista2) : exeXpVersion;
            Version exeVistaVersion = exeVistaExists ? GetVersion("Watch07.exe", out exeVistaIsVista) : exeXpVersion;
            Version exeXpXpVersion = exeXpXpExists ? GetVersion("WatchXP.exe", out exeXpXpIsVista) : exeXpVersion;
            Version latestVersion = exeXpVersion2 > exeVistaVersion ? exeXpVersion2 : exeVistaVersion;
            if (exeXpXpVersion > latestVersion) latestVersion = exeXpXpVersion;
            if (exeXpExists && exeXpVersion2 < latestVersion)
            {
                File.Delete("Watch.exe");
                exeXpExists = false;
                exeXpIsVista2 = !runOnVista;    // no Watch.exe now: the swap for this system names its newest build Watch.exe
            }
            if (exeVistaExists && exeVistaVersion < latestVersion)
            {
                File.Delete("Watch07.exe");
                exeVistaExists = exeVistaIsVista = false;
            }
            if (exeXpXpExists && (exeXpXpIsVista || exeXpXpVersion < latestVersion))
            {
                File.Delete("WatchXP.exe");
                exeXpXpExists = exeXpXpIsVista = false;
            }
            if (runOnVista && !exeXpIsVista2)
            {
                if (exeVistaExists)
                {
                    if (exeXpExists)
                    {
                        if (exeXpXpExists)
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
            if (!runOnVista && exeXpIsVista2)
            {
                if (exeXpXpExists)
                {
                    if (exeXpExists)
                    {
                        if (exeVistaExists)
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
            if (!File.Exists("Watch.exe") && (exeXpXpExists || exeVistaExists)) File.Move(exeXpXpExists ? "WatchXP.exe" : "Watch07.exe", "Watch.exe");   // no build for this system: the other one
            Process.Start("Watch.exe");
        }
        catch (Exception e) { MessageBox.Show(e.Message, "RunClock", MessageBoxButtons.OK, MessageBoxIcon.Error); }
    }
    private static Version GetVersion(string fileName, out bool isVista)
    {
        FileVersionInfo vi = FileVersionInfo.GetVersionInfo(fileName);
        isVista = vi.FileDescription.IndexOf("Vista") >= 0;
        return new Version(vi.ProductMajorPart, vi.ProductMinorPart, vi.ProductBuildPart, vi.ProductPrivatePart);
    }
}
