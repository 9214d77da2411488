using System;
using System.Runtime.InteropServices;
using System.Text;

// A device of winmm's MCI, driven by command strings on its alias.
public class MediaPlayerBase{

 [DllImport("winmm.dll")]
 private static extern int mciSendString(string command, StringBuilder returned, int length, IntPtr callback);

 protected string type, alias;

 public MediaPlayerBase(string type, string alias){
   this.type = type; this.alias = alias;
 }

 public bool Open(string element, string type) {
   // The element is quoted so a path with spaces is passed as one argument. MCI returns 0 on
   // success.
   return mciSendString("open \"" + element + "\" type " + type + " alias " + alias, null, 0, IntPtr.Zero) == 0;
 }
 public void Close() { Send("close", ""); }
 public bool SetInfo(string info) { return Send("set", " " + info) != null; }

 // "verb alias args": the device's answer, null on error
 protected string Send(string verb, string args) { return Send(verb, args, IntPtr.Zero); }
 protected string Send(string verb, string args, IntPtr callback) {
   // Answers longer than the 128-character buffer are cut.
   StringBuilder returned = new StringBuilder(128);
   // args is appended straight after the alias, so it must start with a space, as SetInfo does.
   return mciSendString(verb + " " + alias + args, returned, returned.Capacity, callback) == 0 ? returned.ToString() : null;
 }
}
