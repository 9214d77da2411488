using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The clock's sound jobs through MainForm behind the trial check (issue 10): chimes (J22), playlists (J23), playback (J24),
// volume (J25), drag and drop (J26), CD trays (J27). Sounds are tiny WAV files in a temporary folder (the winmm stand-in
// takes their lengths from the headers and plays nothing); the settings the tests change are put back.
public class PlayerJobsTests : IDisposable
{
	readonly string folder = Path.Combine(Path.GetTempPath(), "PlayerJobsTests" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Field initializers run before the constructor body, so these are the paths from before the
	/// constructor points them at the temporary folder.
	/// </summary>
	readonly string[] paths = { Config.UserAppDataPath, Config.AlarmBoundsPath, Config.PreferencesPath, Config.SetSchemesPath };
	readonly Behind.Settings settings = new Behind.Settings();

	public PlayerJobsTests()
	{
		Directory.CreateDirectory(folder);
		Config.UserAppDataPath = folder;
		Config.AlarmBoundsPath = Path.Combine(folder, "AlarmBounds.cfg");
		Config.PreferencesPath = Path.Combine(folder, "Preferences.cfg");
		Config.SetSchemesPath = Path.Combine(folder, "Schemes");
		// Every sound and list folder points at the temporary folder, so no user file is read or
		// written.
		Cfg.PlaylistsFolder = Cfg.UsrSoundsDir = Cfg.PlayingFolder = folder;
		Cfg.SleepClock = Cfg.LoadSaveList = Cfg.SortPlayList = Cfg.ShuffledList = Cfg.ShuffledNames = Cfg.ShuffleDefault = false;
		Cfg.PlayOnLoadList = true;
		// nextPlaylist is static, so it is cleared here; otherwise a list chosen by an earlier
		// test would carry over.
		typeof(MainForm).GetField("nextPlaylist", Behind.Any).SetValue(null, null);
	}

	public void Dispose()
	{
		// Lists are cleared and players closed before the folder holding their files is deleted.
		Media.ClearList();
		Sound.Close();
		settings.Dispose();
		Config.UserAppDataPath = paths[0];
		Config.AlarmBoundsPath = paths[1];
		Config.PreferencesPath = paths[2];
		Config.SetSchemesPath = paths[3];
		Directory.Delete(folder, true);
	}

	static ClockConfig Cfg { get { return MainForm.config; } }
	static PlayerControl Media { get { return Behind.Get<PlayerControl>(typeof(MainForm), "mediaPlayer"); } }
	static PlayerControl Sound { get { return Behind.Get<PlayerControl>(typeof(MainForm), "soundPlayer"); } }
	static string Shown { get { return Behind.Get<string>(Media, "message"); } }

	// a silent 8 kHz mono 8-bit WAV of the given length
	string Wav(string name, int ms)
	{
		string path = Path.Combine(folder, name);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		using (var writer = new BinaryWriter(File.Create(path)))
		{
			// The RIFF size is 36 + the data size. At 8000 Hz, mono, 8-bit, one millisecond is 8
			// bytes. For example, 3000 ms gives 24000 data bytes and a RIFF size of 24036.
			writer.Write("RIFF".ToCharArray()); writer.Write(36 + 8 * ms); writer.Write("WAVEfmt ".ToCharArray());
			// A 16-byte fmt chunk: PCM (1), 1 channel, 8000 samples a second, 8000 bytes a second.
			writer.Write(16); writer.Write((short)1); writer.Write((short)1); writer.Write(8000); writer.Write(8000);
			// A block align of 1 byte and 8 bits a sample, then the data chunk's size.
			writer.Write((short)1); writer.Write((short)8); writer.Write("data".ToCharArray()); writer.Write(8 * ms);
			writer.Write(new byte[8 * ms]);
		}
		return path;
	}

	// the clock's second timer reaching that time of today from one second before
	static void Tick(int hour, int minute)
	{
		Clock clock = Behind.Get<Clock>(typeof(MainForm), "clock");
		DateTime time = DateTime.Today.AddHours(hour).AddMinutes(minute);
		Behind.Call(clock, "Tick", time.AddSeconds(-1));
		Behind.Call(clock, "Tick", time);
	}

	static void Drop(MainForm main, DragDropEffects effect, params string[] files)
	{
		Behind.Call(main, "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, effect, effect));
	}

	// PauseResume lets one call a second through (and fades the volume meanwhile)
	static void Wait() { Thread.Sleep(1100); }

	[Fact] // J22: the half and quarter chimes play the user's sounds, and nothing in sleep hours
	public void HalfAndQuarterChimesPlayTheirSoundsOutsideSleepHours()
	{
		string half = Wav("NewHalf.wav", 3000), quarter = Wav("Quarter.wav", 3000);
		using (MainForm main = Behind.Clock())
		{
			Tick(12, 30);
			Assert.True(Sound.IsPlaying);
			Assert.Equal(half, Sound.Player.PlayedItem);
			Sound.Close();
			Tick(12, 45);
			Assert.Equal(quarter, Sound.Player.PlayedItem);
			Sound.Close();
			Cfg.SleepClock = true;
			// A sleep window from 00:00 to 23:59:59 takes in 13:15.
			Cfg.SleepFrom = TimeSpan.Zero;
			Cfg.SleepWake = new TimeSpan(23, 59, 59);
			Tick(13, 15);
			// IsOpen false means no sound was opened at all, not merely that it stopped.
			Assert.False(Sound.IsOpen);
			main.Close();
		}
	}

	[Fact] // J22: the hour chime falls back to the half-hour sound; then the trial check (its stand-in refuses) closes the clock
	public void HourChimeFallsBackToTheHalfSoundThenTheTrialCheckClosesTheClock()
	{
		string half = Wav("NewHalf.wav", 3000);
		using (MainForm main = Behind.Clock())
		{
			Tick(13, 0);
			Assert.Equal(half, Behind.Get<string>(Sound.Player, "path"));
			Assert.True(Program.IsClosing);
			Assert.False(main.Visible);
			Assert.False(Sound.IsOpen);
		}
	}

	[Fact] // J23: Ctrl+S saves the list, Ctrl+L loads it back and plays it; with LoadSaveList the list is saved at exit and loaded at start
	public void PlaylistIsSavedAndLoadedByKeysAndAtExitAndStart()
	{
		// PlaylistsFolder is the temporary folder, so the list is saved there under PlayListName.
		string list = Path.Combine(folder, Cfg.PlayListName + ".m3u");
		string[] songs = { Wav("Первая.wav", 60000), Wav("Вторая.wav", 60000) };
		using (MainForm main = Behind.Clock())
		{
			foreach (string song in songs) Media.AddToList(song);
			Assert.True(Behind.Key(main, Keys.Control | Keys.S));
			Assert.Equal("сохранён", Shown);
			Assert.Contains("Вторая.wav", File.ReadAllText(list));
			Behind.Key(main, Keys.Control | Keys.N);
			Assert.False(Media.HasToPlay);
			Behind.Key(main, Keys.Control | Keys.L);
			Assert.Equal(2, Media.ItemsCount);
			Assert.Equal(songs[0], Media.Player.PlayedItem);
			// The list is deleted so that its existence after Close proves it was saved at exit.
			File.Delete(list);
			Cfg.LoadSaveList = true;
			main.Close();
		}
		Assert.True(File.Exists(list));
		// The list is emptied so that the 2 items after the next start can come only from loading.
		Media.ClearList();
		using (MainForm main = Behind.Clock())
		{
			Assert.Equal(2, Media.ItemsCount);
			main.Close();
		}
	}

	// the next modal dialog (file or folder chooser) answered as a user accepting what it proposes, with an extension typed
	// after the proposed file name
	static void AcceptNextDialog(string typed = "")
	{
		System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 };
		timer.Tick += delegate
		{
			// Until a visible modal form appears, the tick returns and the timer keeps polling
			// every 300 ms.
			Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Modal && form.Visible);
			if (dialog == null) return;
			// The timer is disposed before the click, so each call answers exactly one dialog.
			timer.Dispose();
			// The editable combo boxes hold the proposed file name, and the typed text is appended
			// to it.
			foreach (ComboBox name in Descendants(dialog).OfType<ComboBox>().Where(box => box.DropDownStyle == ComboBoxStyle.DropDown))
				name.Text += typed;
			((Button)dialog.AcceptButton).PerformClick();
		};
		timer.Start();
	}
	static IEnumerable<Control> Descendants(Control control)
	{
		return control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));
	}

	[Fact] // J23: Ctrl+Shift+"Проигрывать" loads a chosen folder, Ctrl+Shift+S saves the list under the name the folder gave
	public void FolderChosenInTheDialogIsLoadedAndSavedAsItsOwnList()
	{
		string[] songs = { Wav("Альбом/Первая.wav", 60000), Wav("Альбом/Вторая.wav", 60000) };
		Cfg.PlayingFolder = Path.GetDirectoryName(songs[0]);
		using (MainForm main = Behind.Clock())
		{
			// The held keys make the menu click count as Ctrl+Shift. They are released in finally
			// so that later keys are not changed.
			Behind.Hold(Keys.Control | Keys.Shift);
			try
			{
				// The answer is armed before the click, because the modal dialog keeps Click from
				// returning until it is closed.
				AcceptNextDialog();
				Behind.Click(Behind.Get<ContextMenu>(typeof(MainForm), "menuCommonFull"), "Проигрывать");
				Assert.Equal(2, Media.ItemsCount);
				AcceptNextDialog(".m3u");
				Assert.True(Behind.Key(main, Keys.Control | Keys.Shift | Keys.S));
			}
			finally { Behind.Hold(Keys.None); }
			// The list name is the temporary folder's name followed by ". Альбом".
			string list = Path.Combine(folder, Path.GetFileName(folder) + ". Альбом.m3u");
			Assert.Contains("Вторая.wav", File.ReadAllText(list));
			Assert.Equal(Path.GetFileName(list), Cfg.Playlist);
			main.Close();
		}
	}

	[Fact] // J24: Space plays, pauses and resumes; Ctrl+V plays the last song, "Предыдущее" the one before; "Сортировать" sorts the list
	public void KeysAndMenuItemsControlThePlayback()
	{
		string[] songs = { Wav("c.wav", 60000), Wav("a.wav", 60000), Wav("b.wav", 60000) };
		using (MainForm main = Behind.Clock())
		{
			foreach (string song in songs) Media.AddToList(song);
			Behind.Key(main, Keys.Space);
			Assert.Equal(songs[0], Media.Player.PlayedItem);
			// PauseResume lets only one call a second through, so each Space press waits more than
			// a second.
			Wait();
			Behind.Key(main, Keys.Space);
			Assert.True(Media.InPause);
			Wait();
			Behind.Key(main, Keys.Space);
			Assert.True(Media.InPlaying);
			Wait();
			Behind.Key(main, Keys.Control | Keys.V);
			Assert.Equal(songs[2], Media.Player.PlayedItem);
			ContextMenu menu = Behind.Get<ContextMenu>(typeof(MainForm), "menuCommonFull");
			Behind.Call(menu, "OnPopup", EventArgs.Empty);
			Wait();
			Behind.Click(menu, "Предыдущее");
			Assert.Equal(songs[1], Media.Player.PlayedItem);
			Behind.Click(menu, "Сортировать");
			Assert.Equal("сортирован", Shown);
			// Sorted by name: a, b, c is songs[1], songs[2], songs[0].
			Assert.Equal(new[] { songs[1], songs[2], songs[0] }, new[] { 0, 1, 2 }.Select(Media.Player.ItemInList));
			// the songs' menu, over the player, ticks the song that plays and plays the one chosen
			ContextMenu titles = (ContextMenu)Behind.Call(Behind.Get<Clock>(typeof(MainForm), "clock"), "PlayMenu", Media);
			Wait();
			Behind.Click(titles, "c");
			// The menu was built while "a" played, so its tick stays on "a" after "c" is chosen.
			Assert.Equal(new[] { "a" }, titles.MenuItems.Cast<MenuItem>().Where(item => item.Checked).Select(item => item.Text));
			Assert.Equal(songs[0], Media.Player.PlayedItem);
			main.Close();
		}
	}

	[Fact] // J25: the wheel over the clock and Ctrl+. / Ctrl+, change the music's volume, which is remembered; Ctrl+Shift+M mutes and restores it
	public void WheelAndKeysChangeTheVolumeAndMuteRestoresIt()
	{
		using (MainForm main = Behind.Clock())
		{
			Media.AddToList(Wav("a.wav", 60000));
			Behind.Key(main, Keys.Space);
			int volume = Media.Volume;
			Cursor.Position = main.PointToScreen(new Point(main.Width / 2, main.Height / 2));
			Behind.Call(main, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, 120));
			// One wheel notch (delta 120) raises the volume by 10. The configuration keeps tenths:
			// for example, 60 is stored as 6.
			Assert.Equal(volume + 10, Media.Volume);
			Assert.Equal(Media.Volume / 10, Cfg.MusicVolume);
			Assert.Equal((Media.Volume / 10).ToString(), Shown);
			Behind.Key(main, Keys.Control | Keys.OemPeriod);
			Assert.Equal(volume + 20, Media.Volume);
			Behind.Key(main, Keys.Control | Keys.Oemcomma);
			Behind.Key(main, Keys.Control | Keys.Oemcomma);
			Assert.Equal(volume, Media.Volume);
			Behind.Key(main, Keys.Control | Keys.Shift | Keys.M);
			// MutedVolume is kept in tenths like MusicVolume.
			Assert.Equal(Cfg.MutedVolume * 10, Media.Volume);
			Behind.Key(main, Keys.Control | Keys.Shift | Keys.M);
			Assert.Equal(volume, Media.Volume);
			main.Close();
		}
	}

	[Fact] // J26: a moved folder fills the list and plays, a copied file is added, a linked one plays at once beside the music,
	// a moved playlist replaces the list, a property set is applied; an unsuitable file cannot be dropped
	public void DroppedFilesFillTheListPlayOrApply()
	{
		string album = Path.Combine(folder, "Альбом"), extra = Wav("extra.wav", 60000), now = Wav("now.wav", 60000);
		Wav(Path.Combine("Альбом", "b.wav"), 60000);
		Wav(Path.Combine("Альбом", "CD 2", "a.wav"), 60000);
		string list = Path.Combine(folder, "list.m3u"), properties = Path.Combine(folder, "set.prs"), text = Path.Combine(folder, "note.txt");
		// List entries are relative to the list's folder, so "extra.wav" names folder/extra.wav.
		File.WriteAllText(list, "extra.wav\n");
		File.WriteAllText(properties, "Russian\nФорматИндекса: Т: {1}!\n");
		File.WriteAllText(text, "");
		using (MainForm main = Behind.Clock())
		{
			Func<string, DragDropEffects> over = path =>
			{
				DragEventArgs drag = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { path }), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
				Behind.Call(main, "OnDragOver", drag);
				return drag.Effect;
			};
			Assert.Equal(DragDropEffects.Move, over(album));
			Assert.Equal(DragDropEffects.None, over(text));
			Drop(main, DragDropEffects.Move, album);
			// The dropped folder's own file and the one in its subfolder "CD 2" make 2 items.
			Assert.Equal(2, Media.ItemsCount);
			Assert.True(Media.InPlaying);
			string playing = Media.Player.PlayedItem;
			Drop(main, DragDropEffects.Copy, extra);
			Assert.Equal(3, Media.ItemsCount);
			Assert.Equal(playing, Media.Player.PlayedItem);
			Wait();
			Drop(main, DragDropEffects.Link, now);
			Assert.Equal(now, Sound.Player.PlayedItem);
			// A linked file plays on the sound player and pauses the music meanwhile.
			Assert.True(Media.InPause);
			Sound.Close();
			Drop(main, DragDropEffects.Move, list);
			Assert.Equal(1, Media.ItemsCount);
			Assert.Equal(extra, Media.Player.ItemInList(0));
			Drop(main, DragDropEffects.Move, properties);
			Assert.EndsWith("{1}!", Cfg.FormatIndex);
			main.Close();
		}
	}

	[Fact] // J27: Ctrl+Y opens the trays, Ctrl+Shift+Y shuts them, Alt+Y opens a tray with a disc in; the clock sends the doors over MCI when idle
	public void TrayKeysMoveTheDoors()
	{
		// The previous STUBS_LOG is kept so that it can be put back.
		string log = Path.Combine(folder, "stubs.log"), before = Environment.GetEnvironmentVariable("STUBS_LOG");
		ArrayList drives = Behind.Get<ArrayList>(typeof(CDRomPlayer), "cdRoms");
		Environment.SetEnvironmentVariable("STUBS_LOG", log);
		using (MainForm main = Behind.Clock())
		{
			drives.Add(new CDRomPlayer(new DriveInfo("/"))); // no CD drive here: the root, ready, stands for one with a disc in
			try
			{
				foreach (Keys keys in new[] { Keys.Control | Keys.Y, Keys.Control | Keys.Shift | Keys.Y, Keys.Alt | Keys.Y })
				{
					Behind.Key(main, keys);
					Behind.Call(main, "Application_Idle", main, EventArgs.Empty);
				}
			}
			finally
			{
				// cdRoms is a static list, so the added drive is removed even when a key fails.
				drives.RemoveAt(drives.Count - 1);
				Environment.SetEnvironmentVariable("STUBS_LOG", before);
				main.Close();
			}
		}
		// The log is read after the clock is closed. The three keys give open, closed, open, and
		// Alt+Y opens only the drive with a disc in.
		Assert.Equal("winmm set Drive/ door open\nwinmm set Drive/ door closed\nwinmm set Drive/ door open\n", File.ReadAllText(log));
	}
}
