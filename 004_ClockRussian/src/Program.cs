/*
 * Entry point and shared application state. The static constructor enables visual styles, detects
 * large fonts (a default font taller than 13 pixels) and hooks the exception events before Main
 * runs. Main first needs the native DLL to accept registration. It then records the program's
 * folder in the registry unless running from removable media, and runs MainForm. The class also
 * tracks open forms: listAdded holds registered forms, and listForms is rebuilt from it with
 * MainForm first for CloseChildren and Forms.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

internal static class Program
{
    
    public static bool LargeFonts;
    public static bool IsClosing;
    public static MainForm MainForm;
    public static Form PrefForm;
    public static Form LastForm;
    
    /// <summary>
    /// listAdded keeps every registered form; listForms is rebuilt from it on each change.
    /// </summary>
    static System.Collections.ArrayList listAdded = new System.Collections.ArrayList();
    static System.Collections.ArrayList listForms = new System.Collections.ArrayList();

    [DllImport("ClockDll.dll")]
    public static extern bool RegisterSupport(bool bAddUsage);

    [DllImport("ClockDll.dll")]
    public static extern bool ContinueRunning();

    [DllImport("ClockDll.dll")]
    public static extern bool CheckUsageCount();

    static Program ()
    {
        Application.EnableVisualStyles();

        // The system button style is used only when visual styles actually render.
        if ( Application.RenderWithVisualStyles )
            Common.buttonStyle = FlatStyle.System;

        LargeFonts = Control.DefaultFont.Height > 13;

        Application.ThreadException +=
            new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);

        AppDomain.CurrentDomain.UnhandledException +=
            new UnhandledExceptionEventHandler(AppDomain_UnhandledException);
    }

    /// <summary>
    /// Divides by the default font height with 13 as the base; for example, with a 16-pixel font,
    /// 123 becomes 1599/16 = 99. Multiplying first keeps integer precision.
    /// </summary>
    public static int  GetUnscaledSize(int size)
    {
        if ( !LargeFonts        ) return size;
        else return size * 13/ Control.DefaultFont.Height;
    }
    public static int  GetScaledSize(int size)
    {
        // With a 16-pixel font, 100 becomes 1600/13 = 123.
        if ( !LargeFonts        ) return size;
        else return size * Control.DefaultFont.Height/13;
    }
    public static Size GetScaledSize(Size size)
    {
        if ( !LargeFonts        )
            return size;
        else 
            return new Size(GetScaledSize(size.Width), GetScaledSize(size.Height));
    }
    public static string  FontsSuffix
    {
        get { return LargeFonts ? "LF" : "SF"; }
    }
    [STAThread]
    public static void Main()
    {
        // Check first condition

        if ( !TestTrial() )
            return;

        // The registry key's default value is set to the executable's folder.
        if ( !AppSettings.InRemovable )
        {
            Microsoft.Win32.RegistryKey key =
                Microsoft.Win32.Registry.CurrentUser.
                    CreateSubKey(@"Software\Alrotor'S.oftware\Clock Russian");

            key.SetValue(null, Path.GetDirectoryName(Application.ExecutablePath));
            key.Close();
        }
        Application.Run(MainForm = new MainForm());
    }

    public static void StartProcess(string path)
    {
        // Any failure to start the process is swallowed, so a bad path or address has no visible
        // effect.
        try
        {
           System.Diagnostics.Process.Start(path);
        }
        catch 
        {
        }
    }
    public static string GetAddress(int index)
    {
        // Index 0 gives the web site; any other index gives the mail address.
        return index == 0 ? "http://www.clocksite.example/" : "info@clocksite.example";
    }
    public static void OpenAddress(int index)
    {
        StartProcess(GetAddress(index));
    }
    /// <summary>
    /// Because this handler is attached, UI-thread exceptions come here instead of the standard
    /// error dialog, and the handler ignores them.
    /// </summary>
    static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs ea)
    {
    }
    static void AppDomain_UnhandledException(object sender, UnhandledExceptionEventArgs ea)
    {
    }

    public static bool CloseChildren(bool all)
    {
        bool anyClosed = false;

        // MainForm and forms that are not visible are skipped. When all is false, the loop stops
        // after hiding the first form it finds.
        foreach ( Form form in listForms )
        {
            if ( form == MainForm || !Common.IsVisible(form) )
                continue;

            form.Hide();
            anyClosed = true;

            if ( !all )
                break;
        }
        return anyClosed;
    }
    public static void RemoveFromList(Form form)
    {
        // While IsClosing is set, the list is left unchanged.
        if ( IsClosing )
            return;

        listAdded.Remove(form);
        MakeFormsList();
    }
    public static void AddFormToList(Form form)
    {
        // A form is registered once only; repeated calls just rebuild the list.
        if ( !listAdded.Contains(form) )
            listAdded.Add(form);

        MakeFormsList();
    }
    public static void MakeFormsList()
    {
        listForms.Clear();

        if ( MainForm != null )
            listForms.Add(MainForm);

        foreach ( Form form in listAdded )
        {
            // Forms that Common.IsValid rejects are left out of listForms but stay in listAdded.
            if ( Common.IsValid(form) && !listForms.Contains(form) )
            {
                listForms.Add(form);
            }
        }
    }
    public static System.Collections.IEnumerable Forms
    {
        get { return listForms; }
    }
    public static void Goodwill()
    {
        string lang = "Russian";

        // lang is fixed to "Russian", so this check keeps it as is.
        if ( lang != "French" && lang != "Russian") 
             lang = "English"; 

        StartProcess(
            "http://www.clocksite.example/IndexF.html?Lang=" +
            lang + "&Name=Registration"
        );
    }
    static bool TestTrial()
    {
        // If the native DLL refuses, MainForm.TestStartUp(true) runs and Main returns before any
        // form is created.
        if ( !RegisterSupport(true) ) //  Obligatory dll for registration
        {
            MainForm.TestStartUp(true);
            return false;
        }
        return true;
    }
    public static bool IsToShow
    {
        get
        {
            try
            {
                // Any exception while reading the DLL file makes this false.
                return GetToShow() == 0xE4DE1D40u;
            }
            catch
            {
                return false;
            }
        }
    }
    private static uint GetToShow()
    {
        // The reader is disposed after GetMedia returns, even if it throws.
        using ( FileReader reader = 
            new FileReader( Path.Combine(Application.StartupPath, "ClockDll.dll")) )
            return reader.GetMedia();
    }
}
