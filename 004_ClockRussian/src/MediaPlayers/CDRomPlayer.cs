/*
 * Finds every CD-ROM drive once in Init and keeps them in a static list. It drives each tray by
 * sending a door command through the inherited Open, SetInfo and Close calls, one short session
 * per command. Init must run before any static door method. TurnDoors and OpenDoors stop after the
 * first drive whose command succeeds.
 */
using System.Collections;
using System.IO;

public class CDRomPlayer : MediaPlayerBase{

 private static ArrayList cdRoms;
 private char letter;
 private bool doorOpen;
 private DriveInfo drive;

 public static void ShutDoors() {
   foreach(CDRomPlayer player in cdRoms) {
     player.ShutDoor();
   }
 }

 public static void TurnDoors() {
   foreach(CDRomPlayer player in cdRoms) {
     if(player.TurnDoor()) return;
   }
 }

 public static void OpenDoors() {
   foreach(CDRomPlayer player in cdRoms) {
     if(player.OpenDoor()) return;
   }
 }

 public static void MakeDoors() {
   foreach(CDRomPlayer player in cdRoms) {
     if(player.IsReady) player.OpenDoor(); else player.ShutDoor();
   }
 }

 public bool Open() {
   Close();
   return Open(letter+":",type);
 }

 /// <summary>
 /// Reading this also clears the cached flag once the drive reports ready, so true survives only
 /// while the drive is not ready.
 /// </summary>
 public bool IsDoorOpen { get { return doorOpen = doorOpen && !IsReady; } }
 public bool OpenDoor() { return doorOpen = SendInfo("door open"); }
 /// <summary>
 /// doorOpen turns false, and true is returned, only when the close command succeeds.
 /// </summary>
 public bool ShutDoor() { return !(doorOpen = !SendInfo("door closed")); }

 public bool TurnDoor() {
   bool open = IsDoorOpen;
   return open && ShutDoor() || !open && OpenDoor();
 }

 protected bool SendInfo(string info) {
   bool done = Open() && SetInfo(info);
   Close();
   return done;
 }

 // static

 public static void Init()
 {
   cdRoms = new ArrayList();
   var drives = DriveInfo.GetDrives();
   foreach(var d in drives) {
     if(d.DriveType == DriveType.CDRom)
       cdRoms.Add(new CDRomPlayer(d));
   }
 }

 // constructor ------------------------------------------------------

 public CDRomPlayer(DriveInfo drive) : base("cdaudio", "Drive" + drive.Name[0])
 {
   this.drive = drive;
   letter = drive.Name[0];
 }

 public bool IsReady { get { return drive.IsReady; } }
}
