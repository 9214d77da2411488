using System;
using System.Windows.Forms;

// Plays a sound file through MCI under the player's name as alias; the end of a track is notified to NotifyControl (MM_MCINOTIFY).
public class AudioPlayer : MediaPlayerBase{

 private bool isOpen;
 private int volume = 1000;
 private Control notifyControl;

 public AudioPlayer(string playerName) : base("mpegvideo", playerName) {}

 public bool IsOpen { get { return isOpen; } }
 public bool InPause { get { return isOpen && Send("status", " mode") == "paused"; } }

 public bool Open(string filePath) {
   Close();
   // Volume is re-sent only after a successful open.
   if(isOpen = Open(filePath, type)) Volume = volume;
   return isOpen;
 }
 public bool PlaySound(string filePath) { return Open(filePath) && Play(); }
 public new void Close() { base.Close(); isOpen = false; }

 public bool Play() {
   if(notifyControl == null) return Send("play", "") != null;
   return Send("play", " notify", notifyControl.Handle) != null;
 }
 /// <summary>
 /// Seeking back makes the next Play start from the beginning.
 /// </summary>
 public bool Stop() { return Send("stop", "") != null && Send("seek", " to start") != null; }
 public bool Pause() { return Send("pause", "") != null; }
 public bool Resume() { return Send("resume", "") != null; }
 public bool PauseResume() { return InPause ? Resume() : Pause(); }

 // in ms
 public int Duration { get { return Status("length"); } }
 public string Length { get { return Format(Duration); } }
 public string Position { get { return GetPosition(false); } }
 public string GetPosition(bool remained) {
   int position = Status("position");
   return Format(remained ? Duration - position : position);
 }

 // 0..1000, kept for the next open
 public int Volume {
   get { return volume; }
   set { volume = Math.Max(0, Math.Min(1000, value)); if(isOpen) Send("setaudio", " volume to " + volume); }
 }
 // 1..100, for the next sound
 public int NextVolume { get { return volume / 10; } set { volume = value * 10; } }
 // a step of a key is 1/100, a notch of the wheel (120) too
 public int NewVolume(int delta) { return Volume += delta % 120 == 0 ? delta / 12 : delta * 10; }

 public Control NotifyControl { set { notifyControl = value; } }

 private int Status(string item) {
   int value; return int.TryParse(Send("status", " " + item), out value) ? value : 0;
 }
 private static string Format(int ms) {
   TimeSpan time = TimeSpan.FromMilliseconds(Math.Max(0, ms));
   // 3725000 ms gives "1:02:05"; 65000 gives "1:05".
   return time.Hours > 0 ? time.ToString(@"h\:mm\:ss") : time.ToString(@"m\:ss");
 }
}
