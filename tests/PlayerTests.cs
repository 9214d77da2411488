/*
 * Plays silent WAV files through PlayerControl. The files are written into a temporary folder that
 * belongs to one test instance and that Dispose deletes. The tests cover moving to the next list
 * item, skipping an unreadable item, pause and resume, saving and reloading an m3u list, and CD
 * door commands that are checked in a log. Tests that wait for playback use Pump, which keeps the
 * Windows Forms message loop running until a condition holds or time runs out.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The player behind the chimes, alarms and playlists (PlayerControl → MediaPlayer → AudioPlayer over MCI), and the CD trays.
public class PlayerTests : IDisposable
{
    /// <summary>
    /// The GUID makes each test instance's folder distinct, so runs never share files.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "PlayerTests" + Guid.NewGuid().ToString("N"));

    public PlayerTests() { Directory.CreateDirectory(folder); }
    public void Dispose() { Directory.Delete(folder, true); }

    // a silent 8 kHz mono 8-bit WAV of the given length
    string Wav(string name, int ms)
    {
        string path = Path.Combine(folder, name);
        // At 8000 one-byte mono samples per second there are 8 data bytes per millisecond: 300 ms
        // gives 2400 bytes and a RIFF size of 36 + 2400 = 2436.
        int count = 8 * ms;
        using (var writer = new BinaryWriter(File.Create(path)))
        {
            // The fields are the RIFF size, then the 16-byte fmt chunk: PCM format 1, 1 channel,
            // 8000 Hz, 8000 bytes per second, block align 1 and 8 bits per sample. The data length
            // comes last.
            writer.Write("RIFF".ToCharArray()); writer.Write(36 + count); writer.Write("WAVEfmt ".ToCharArray());
            writer.Write(16); writer.Write((short)1); writer.Write((short)1); writer.Write(8000); writer.Write(8000);
            writer.Write((short)1); writer.Write((short)8); writer.Write("data".ToCharArray()); writer.Write(count);
            writer.Write(new byte[count]);
        }
        return path;
    }

    /// <summary>
    /// Pump runs DoEvents every 10 ms until ms have passed, or stops earlier once until returns
    /// true. With no condition it always waits the full time.
    /// </summary>
    static void Pump(int ms, Func<bool> until = null)
    {
        DateTime end = DateTime.Now.AddMilliseconds(ms);
        while (DateTime.Now < end && (until == null || !until())) { Application.DoEvents(); Thread.Sleep(10); }
    }

    [Fact]
    public void PlaylistMovesToTheNextItemWhenTheFirstEnds()
    {
        string first = Wav("1.wav", 300), second = Wav("2.wav", 5000);
        var player = new PlayerControl("TestList");
        player.AddToList(first);
        player.AddToList(second);
        player.PlayZero();
        Assert.Equal(first, player.Player.PlayedItem);
        // Allows up to 15 s for the 300 ms first item to end and the list to advance to index 1.
        Pump(15000, () => player.CurrentIndex == 1);
        Assert.Equal(second, player.Player.PlayedItem);
        Assert.True(player.InPlaying);
        player.StopItem();
    }

    [Fact]
    public void AnUnplayableItemIsSkipped()
    {
        string bad = Path.Combine(folder, "0.wav"), good = Wav("1.wav", 2000);
        // The file has a .wav name but text content, so it cannot be played.
        File.WriteAllText(bad, "not a sound");
        var player = new PlayerControl("TestSkip");
        player.AddToList(bad);
        player.AddToList(good);
        player.PlayZero();
        // PlayZero is expected to pass over the unplayable first item and start the second one.
        Assert.Equal(1, player.CurrentIndex);
        Assert.True(player.InPlaying);
        Assert.Contains("0 -", player.FullTitleList);
        player.StopItem();
    }

    [Fact]
    public void PauseAndResumeKeepThePosition()
    {
        var player = new PlayerControl("TestPause");
        Assert.True(player.PlaySound(Wav("1.wav", 5000)));
        // Waits 1.3 s so the position, shown as m:ss, reads "0:01" when paused.
        Thread.Sleep(1300);
        player.PauseResume();
        Assert.True(player.InPause);
        string position = player.Player.Position;
        Assert.Equal("0:01", position);
        // While paused, 1.2 s pass without changing the position.
        Thread.Sleep(1200);
        Assert.Equal(position, player.Player.Position);
        player.PauseResume();
        Assert.False(player.InPause);
        // One more second after resuming gives "0:02". The 5000 ms file reports "0:05" as its
        // length.
        Thread.Sleep(1000);
        Assert.Equal("0:02", player.Player.Position);
        Assert.Equal("0:05", player.Player.Length);
        player.StopItem();
        Assert.False(player.IsOpen);
    }

    [Fact]
    public void SavedPlaylistLoadsBackTheSameList()
    {
        string list = Path.Combine(folder, "Список.m3u");
        var player = new PlayerControl("TestSave");
        player.AddToList(Wav("Мелодия.wav", 100));
        player.AddToList(Wav("B side.wav", 100));
        Assert.True(player.SavePlayList(list));
        var loaded = new PlayerControl("TestLoad");
        Assert.True(loaded.LoadPlayList(list));
        Assert.Equal(2, loaded.ItemsCount);
        for (int index = 0; index < 2; index++)
        {
            Assert.Equal(player.Player.ItemInList(index), loaded.Player.ItemInList(index));
            Assert.Equal(player.GetTitle(index), loaded.GetTitle(index));
        }
        Assert.Equal("Список", loaded.PlayListName);
    }

    [Fact]
    public void DoorCommandsReachTheDrive()
    {
        // The log comes from STUBS_LOG, or else from stubs.log under TMPDIR or /tmp.
        string log = Environment.GetEnvironmentVariable("STUBS_LOG")
            ?? Path.Combine(Environment.GetEnvironmentVariable("TMPDIR") ?? "/tmp", "stubs.log");
        // Records the log's current length so that only lines appended by this test are searched.
        long start = File.Exists(log) ? new FileInfo(log).Length : 0;
        // The root "/" is passed as the drive.
        var drive = new CDRomPlayer(new DriveInfo("/"));
        Assert.True(drive.OpenDoor());
        Assert.True(drive.ShutDoor());
        using (var reader = new StreamReader(log))
        {
            reader.BaseStream.Position = start;
            string added = reader.ReadToEnd();
            Assert.Contains("winmm set Drive/ door open\n", added);
            Assert.Contains("winmm set Drive/ door closed\n", added);
        }
    }

    [Fact]
    public void APlayerThatIsItsOwnPlayingControlTakesEachMouseMoveOnce()
    {
        var player = new PlayerControl("TestSelf");
        int moves = 0;
        // The handler throws on a second call, so the test fails if OnMouseMove hands the event
        // back to the player that is its own PlayingControl.
        player.MouseMove += delegate { if (++moves > 1) throw new InvalidOperationException("the move came back"); };
        player.PlayingControl = player;
        Behind.Call(player, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 1, 1, 0));
        Assert.Equal(1, moves);
    }
}
