/*
 * Declares what a sound player offers: opening, checking its cache, playing, pausing, resuming,
 * stopping, closing and a notification target.
 */
using System.Windows.Forms;

public interface IMediaPlayer {
    bool Open(string sound);
    bool HasInList(string sound);
    bool PlaySound(string sound);
    bool IsOpen	   { get; }
    bool InPause   { get; }
    bool Play();
    bool Stop();
    bool Pause();
    bool Resume();
    bool PauseResume();
    void Close();
    Control NotifyControl { set; }
}
