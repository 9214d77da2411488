/*
 * Plays sound files asynchronously through the Windows sndPlaySound call. Open checks that the
 * file exists and, if it is no larger than MaxInMemory bytes, reads it into a static cache that
 * all instances share. PlaySound plays the cached bytes, or plays a larger file by name. Stop
 * plays null, which halts the current sound. Pause and resume map to stop and play, and no real
 * open or paused state is tracked.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

internal class SoundPlayer : IMediaPlayer {

    /// <summary>
    /// 1 &lt;&lt; 17 is 131072 bytes, the largest file cached in memory.
    /// </summary>
    public static int MaxInMemory = (1 << 17);
    /// <summary>
    /// Maps each file path to its bytes; entries are never removed.
    /// </summary>
    private static ListDictionary list = new ListDictionary();
    string sound;

    [Flags]
    private enum PlaySoundFlags : int {
	Async        = 0x0001,
	NoDefault    = 0x0002,
	InMemory     = 0x0004,
	Loop         = 0x0008,
	NoStop       = 0x0010,
	NoWait       = 0x00002000,
	Alias        = 0x00010000,
	AliasID      = 0x00110000,
	FileName     = 0x00020000,
	Resource     = 0x00040000,
	Purge        = 0x0040,
	Associated   = 0x0080
    }
    
    [DllImport("winmm.dll", EntryPoint="sndPlaySound")]
    private static extern int sndPlaySound(byte[] inMem, PlaySoundFlags flags);

    [DllImport("winmm.dll", EntryPoint="sndPlaySound")]
    private static extern int sndPlaySound(string sound, PlaySoundFlags flags);

    public bool Play()	   { return PlaySound(sound); }
    public bool Stop()	   { return PlaySound(null); }
    public bool Pause()	   { return Stop(); }
    public bool Resume()   { return Play(); }
    public void Close()	   {		    }
    public bool IsOpen	   { get { return true; } }
    public bool InPause	   { get { return false; } }
    public bool PauseResume() { return Stop(); }
    public Control NotifyControl { set { } }

    public bool HasInList(string sound) {
	return (list.Contains(sound));
    }

    public bool Open(string sound) {
	if (sound != null) {
	    if (!list.Contains(sound)) {
		FileInfo file = new FileInfo(sound);
		if (!file.Exists) return false;
		int nbytes = (int) file.Length;
		if (nbytes <= MaxInMemory) {
		    byte[] bytes = new byte[nbytes];
		    if (bytes != null) {
			FileStream stream = file.OpenRead();
			stream.Read(bytes, 0, nbytes);
			stream.Close();
			list.Add(sound, bytes);
			// Pinning keeps the buffer in place while the asynchronous play reads it after the
			// call returns.
			GCHandle.Alloc(bytes, GCHandleType.Pinned);	// kept in the list for good: the asynchronous play reads it after the call
		    }
		}
	    }
	    // A file over the size limit still counts as opened; it is later played by name.
	    this.sound = sound;
	    return true;
	}
	return false;
    }
    
    public bool PlaySound(string sound) {
	if (sound != null) {
	    if (Open(sound)) {
		// Open has already cached the file if it is small enough, so being in the list selects
		// memory play.
		if (!HasInList(sound)) return PlayFile(sound);
		else return PlayMemory((byte[]) list[sound]);
	    }
	    return false;
	}
	// A null sound reaches here and stops any sound that is playing.
	return PlayFile(sound);
    }

    public bool PlayMemory(byte[] inMem) {
	// InMemory makes the array the sound data, and NoDefault skips the system default sound on
	// failure. A nonzero result means the sound started.
	return (sndPlaySound(
	       inMem, PlaySoundFlags.Async |
		      PlaySoundFlags.NoDefault |
		      PlaySoundFlags.InMemory) != 0);
    }
    
    public bool PlayFile(string sound) {
	return (sndPlaySound(
	       sound, PlaySoundFlags.Async |
		      PlaySoundFlags.NoDefault |
		      PlaySoundFlags.FileName) != 0);
    }
}
