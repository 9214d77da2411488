/*
 * Wraps an AudioPlayer around either one file or a playlist. The playlist is held as three
 * parallel lists (paths, cleaned titles, playable flags), and every add, swap, sort and clear must
 * keep them aligned by index. singleMode decides which source the Play* and Played* members use:
 * opening a plain file sets it, and loading a playlist clears it. currentIndex marks the played
 * entry and is -1 when there is none. Playlists are read from #EXTINF/path line pairs, may be
 * sorted or shuffled, and are written back with relative paths when every song sits under the
 * playlist's folder.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

public class MediaPlayer{

 private AudioPlayer player;

 private bool repeated , sortList, shuffled, singleMode;

 private string name,path,listName,listPath;

 private ArrayList listPaths = new ArrayList(); // stocke les chemins d'accès
 private ArrayList listNames = new ArrayList(); // nettoyée des caractères (=>songs)
 private ArrayList listOpens = new ArrayList(); // ok si le media est lisible par le player

 /// <summary>
 /// -1 means no entry is selected, and IsValid rejects it; countInTitle caps the tooltip at 12
 /// titles unless it is changed.
 /// </summary>
 private int currentIndex = -1;
 private int countInTitle = 12;
 /// <summary>
 /// The window last built by GetTitleList, exposed as FirstTipIndex and LastTipIndex.
 /// </summary>
 private int firstIndex, lastIndex;

 // Public ------------------------------------------------------
 public MediaPlayer(string playerName){ 
   player = new AudioPlayer(playerName);
 }
 // status ---------------------------------------
 public bool IsOpen { get { return player.IsOpen; } }
 public bool Play()   { return player.Play(); }
 public bool Stop()   { return player.Stop(); }

 /// <summary>
 /// Close also leaves single mode, so later Play* calls use the list again.
 /// </summary>
 public void Close(){ if(IsOpen) { player.Stop(); player.Close(); } singleMode = false; }

 // open
 public bool Open(string filePath) {
  if(!File.Exists(filePath)) return false;
  if(Common.IsPlayList(filePath)) return LoadPlayList(filePath);
  name = Path.GetFileNameWithoutExtension(path = filePath);
  singleMode = true; return player.Open(filePath);
 }

 public bool PlaySound(string filePath) {
  if(!File.Exists(filePath)) return false;
  // A playlist that loads starts at its first entry; if loading fails, the file itself is handed
  // to the player.
  if(Common.IsPlayList(filePath) && LoadPlayList(filePath)) { PlayZero(); return true; }
  name = Path.GetFileNameWithoutExtension(path = filePath);
  singleMode = true; return player.PlaySound(filePath);
 }

 public bool Pause()  { return player.Pause(); }
 public bool Resume() { return player.Resume(); }
 public bool PauseResume() { 
  // When nothing plays, the current index is replayed with forcing, and the result reports whether
  // an index ended up valid.
  if(IsPlaying) return player.PauseResume();
  else { PlayThis(); return IsValidIndex; }  
 }
 public bool InPause { get { return player.InPause; } }
 public string Length{ get { return player.Length; } }
 public string Position { get { return player.Position; } }
 public int Duration { get { return player.Duration; } }
 // sound value
 public int Volume { get { return player.Volume; } set { player.Volume = value; } }
 public int NextVolume { get { return player.NextVolume; } set { player.NextVolume = value; } }
 public int NewVolume(int delta) { return player.NewVolume(delta); }

 // notify control
 public Control NotifyControl { set{ player.NotifyControl = value; } }

 // get pos
 public string GetPosition(bool remained) { return player.GetPosition(remained); }

 // List --------------------------------------------------------------

 public void AddToList(string filePath) {
   // A playlist is appended to the current list instead of replacing it.
   if(Common.IsPlayList(filePath)) LoadPlayList(filePath,true); else AddToList(filePath,null);
 }
 public void AddToList(string path, string name) {
   // Paths already listed are ignored, so paths stay unique. Titles are trimmed of the marker
   // characters that GetTitleList adds.
   if(!listPaths.Contains(path)) {
     if(Common.IsEmpty(name)) name = Path.GetFileNameWithoutExtension(path);
     listOpens.Add(true);
     listPaths.Add(path);
     listNames.Add(name.Trim(" #-_>≥".ToCharArray()));
   }
 }

 public void ClearList() {
   Close();
   listName = null; listPath = null;
   currentIndex = -1;
   listPaths.Clear(); listNames.Clear(); listOpens.Clear();
 }

 /// <summary>
 /// The setter uses TestIndex with wrapping: with 5 items, setting 7 gives 0, setting -3 gives 0,
 /// and an empty list gives -1.
 /// </summary>
 public int CurrentIndex { get { return currentIndex; } set { currentIndex = TestIndex(value,true); } }

 public bool Repeated { set { repeated = value; } }
 public bool SortList { set { sortList = value; } }
 public bool Shuffled { set { shuffled = value; } }

 public void SetNext()        { CurrentIndex += 1; }
 public void SetNext(int index){ CurrentIndex = index; }

 public void PlayZero() { if(!singleMode) PlayInList(0); }
 public void PlayLast() { if(!singleMode) PlayInList(LastIndex); }
 /// <summary>
 /// The index moves before the call; without repeat or force, stepping past either end sets -1 and
 /// nothing plays.
 /// </summary>
 public void PlayNext() { if(!singleMode) PlayInList(++currentIndex); }
 public void PlayPrev() { if(!singleMode) PlayInList(--currentIndex); }
 public void PlayNext(int index) { if(!singleMode) PlayInList(index,true); }
 public void PlayThis() { PlayNext(currentIndex); }

 // Propriétés Get Only --------------------------------

 public string ItemInList(int index) { return GetPath(index); }
 public string NameInList(int index) { return GetTitle(index); }

 public bool SingleMode {
   get { return singleMode; } set { singleMode = value; }
 }

 public bool HasToPlay { get { return ItemsCount > 0; } }
 public bool HasToSort { get { return ItemsCount > 1; } }
 /// <summary>
 /// True when the first two titles both start with a digit; LoadPlayList then skips shuffling.
 /// </summary>
 public bool WithOrder { get { return HasToSort && Char.IsDigit(GetTitle(0),0) && Char.IsDigit(GetTitle(1),0); } }

 public int LastIndex { get { return ItemsCount-1; } }
 public int ItemsCount { get { return listPaths.Count; } }
 /// <summary>
 /// One-based position of the current entry, 0 when none.
 /// </summary>
 public int PlayedIndex { get { return currentIndex+1; } }
 public int CountInTitle { set { countInTitle = value; } }

 public string PlayedItem{ get { 
    if(!singleMode) { if(!IsValidIndex) return null; else return ItemInList(currentIndex); }
    else return path;
  } }

 public string PlayedTitle{ get {
    if(!singleMode) { if(!IsValidIndex) return null; else return NameInList(currentIndex); }
    else return name;
  } }

 public string PlayListName{ get { return singleMode ? null : listName; } }
 public string PlayListPath{ get { return singleMode ? null : listPath; } }

 public int FirstTipIndex { get { return firstIndex; } }
 public int LastTipIndex { get { return lastIndex; } }

 public bool IsValidIndex { get { return IsValid(currentIndex); } }
 public bool CanToPlay { get { return HasToPlay && currentIndex >= 0 && currentIndex < ItemsCount; } }
 /// <summary>
 /// This does not check pause, only that the player is open and that a list entry or a single file
 /// is active.
 /// </summary>
 public bool IsPlaying { get {
   return (IsValidIndex || SingleMode)
     && player.IsOpen;
  } }
 // --------------------------------------

 public bool IsValid(int index) { return index >= 0 && index < ItemsCount; }
 public string GetPath (int index) { return IsValid(index) ? (string)listPaths[index] : null; }
 public string GetTitle(int index) { return IsValid(index) ? (string)listNames[index] : null; }

 public string GetTitleList(bool stopAfter, int stopNext) {
   if(singleMode) return name;
   int count = ItemsCount;
   if(count == 0) return null;
   if(count == 1) return GetTitle(0); 
   int countTip = Math.Min(count,countInTitle); // limite le nombre de musiques pour la tooltip, pour ne pas saturer
   int maxIndex = count-1;
   int lastTip  = countTip-1;
   string list = null;
   bool valIndex = IsValidIndex;
   firstIndex = 0; lastIndex = Math.Min(maxIndex,lastTip);
   if(valIndex && countTip < count && currentIndex >= lastTip) {
     if(count-currentIndex < countTip) { firstIndex = count-countTip; lastIndex = maxIndex; }
     else { firstIndex = currentIndex-1; lastIndex = firstIndex + countTip; }
   }
   for(int i = firstIndex; i <= lastIndex; i++) {
     if(i > firstIndex) list += '\n';
     bool isStop = i == stopNext;
     // Marks: "_ " for a stop point after the current entry, "≥ " for the current entry when
     // playback stops after it, ">" for the current entry otherwise, and a space for all others.
     if(isStop && i > currentIndex) list += "_ "; 
     else if(i == currentIndex) list += stopAfter || isStop ? "≥ " : ">"; else list += ' '; 
     list += GetTitle(i);
     // " -" flags entries that failed to play.
     if(!(bool)listOpens[i]) list += " -";
   }
   // The suffix signals entries beyond the window.
   if(lastIndex < maxIndex) list += " | … …";
   return list;
 }

 // actions --------------------------------------
 // outil

 private int TestIndex(int index, bool over) {
   int maxIndex = LastIndex;
   if(maxIndex == -1) return -1;
   // over chooses between wrapping to 0 and clamping to the last index when the index runs past
   // the end.
   if(index < 0) index = 0; if(index>maxIndex) index = over ? 0 : maxIndex;
   return index;
 }

 public void PlayInList(int index) { PlayInList(index,false); }
 public void PlayInList(int index, bool force) {
   Close();
   // Forcing or repeat wraps out-of-range indexes; otherwise they become -1. For example, with
   // repeat on and 5 items, PlayNext from 4 gives 5, which wraps to 0.
   if(force || repeated) index = TestIndex(index, repeated); else if(!IsValid(index)) index = -1;
   currentIndex = index;
   if(IsValidIndex) {
     // Every entry except the first waits 2 seconds before playing.
     if(index != 0) Thread.Sleep(2000);
     bool ok;
     do {
       // An entry that fails is flagged false and skipped, moving forward until one plays; if none
       // does, currentIndex ends at ItemsCount, which is not valid.
       listOpens[currentIndex] = ok = player.PlaySound(ItemInList(currentIndex));
       if(ok) break;
       currentIndex++;
     } while(currentIndex <= LastIndex);      
   }
 }

 // Liste ------------------------------------------

 public bool LoadPlayList(string filePath) { return LoadPlayList(filePath,false); }
 public bool LoadPlayList(string filePath, bool addToList) {
   if(Common.IsPlayList(filePath) && File.Exists(filePath)) {
     StreamReader file = null;
     try {
       file = new StreamReader(filePath);
       string lastPath = Path.GetDirectoryName(filePath);
       // Appending drops the list name, since the list no longer matches one file.
       if(addToList) { listName = null; listPath = null; }
       else { ClearList(); listName = Path.GetFileNameWithoutExtension(listPath = filePath); }
       string line, title = null, song = null;
       int len, pos, end;
       while((line = file.ReadLine()) != null) { len = line.Length;
         // Lines under 5 characters cannot hold a path or tag.
         if(len < 5) continue; //1ère c'est la plus rapide à tester
         if(line[0]=='#') {
           if(len < 8) continue; // @"#EXTINF:0,"
           if(Common.Substring(line,8).ToUpper() == "#EXTINF:") {
             // Skips the duration digits so the title starts after the comma. "#EXTINF:215,Song"
             // gives pos 11, cut 12 and title "Song"; without a comma, the title is everything
             // after the tag.
             pos = 8; if(pos < len && Char.IsDigit(line,pos)) for(end = line.Length; pos < end && Char.IsDigit(line,pos); pos++);
             int cut = pos < len && line[pos]==',' ? pos+1 : 8;
             title = line.Substring(cut);
           }
         } else song = Path.IsPathRooted(line) ? line : Path.Combine(lastPath,line);
         if(song != null && song.Length >= 6) { AddToList(song,title); song = null; title = null; }
       }
     }
     catch {}
     if(file != null) file.Close();
     singleMode = false;
     // Sorting takes precedence over shuffling.
     if(sortList) SortTheList(true);
     else if(shuffled && !WithOrder) ShuffleList(true);
     return true;
   }
   return false;
 }

 /// <summary>
 /// The same positions are swapped in all three lists so they stay aligned.
 /// </summary>
 private void Swap(int index1, int index2) { Swap(listNames,index1,index2); Swap(listPaths,index1,index2); Swap(listOpens,index1,index2); }
 private void Swap(ArrayList list, int index1, int index2) { 
   object val = list[index1]; list[index1] = list[index2]; list[index2] = val;
 }

 public void ShuffleList(bool notify) {
  if(HasToSort) {
    string current = IsPlaying ? PlayedTitle : null;
    Random rand = new Random(DateTime.Now.Millisecond); // sorte de mélange
    // Makes count*8 random swaps; equal picks are nudged to the next index, wrapping to 0 at the
    // end.
    for(int i = 0, count = ItemsCount; i < count*8; i++) {
      int index1 = rand.Next(count), index2 = rand.Next(count);
      if(index1 == index2) index1++;
      if(index1 == count) index1 = 0; // on s'assure qu'on a pas d'erreur index out
      Swap(index1,index2);
    }
    // The playing title is found again and moved to index 0. When nothing plays, IndexOf(null)
    // gives -1.
    currentIndex = listNames.IndexOf(current);
    if(currentIndex > 0) { Swap(currentIndex,0); currentIndex = 0; } // lit le premier morceau
    if(notify && ListShuffled != null)
      ListShuffled.Invoke(this, EventArgs.Empty);
  }
 } public EventHandler ListShuffled;

 public void SortTheList(bool notify) {
  if(HasToSort) {
    string current = IsPlaying ? PlayedTitle : null;
    Array tmpNames = listNames.ToArray();
    Array tmpPaths = listPaths.ToArray();
    Array tmpOpens = listOpens.ToArray();
    // Both sorts use identical name keys, so flags and paths land in the same order as the sorted
    // names.
    Array.Sort(listNames.ToArray(), tmpOpens); // the same keys: the same order as the paths
    Array.Sort(tmpNames, tmpPaths);
    listNames.Clear(); listNames.AddRange(tmpNames);
    listPaths.Clear(); listPaths.AddRange(tmpPaths);
    listOpens.Clear(); listOpens.AddRange(tmpOpens);
    // The current entry is found again by title, giving -1 if nothing was playing.
    currentIndex = listNames.IndexOf(current);
    if(notify && ListIsSorted != null)
      ListIsSorted.Invoke(this, null);
  }
 } public EventHandler ListIsSorted;

 public bool SavePlayList(string filePath) {
   if(HasToPlay && Common.IsPlayList(filePath)) {
     StreamWriter file = null; ;
     try {
       // The folder prefix is lowercased and ends with a separator. Paths become relative only if
       // every song starts with it, compared case-insensitively.
       string pre = Path.GetDirectoryName(filePath).ToLower();
       if(!pre.EndsWith(Path.DirectorySeparatorChar.ToString())) pre += Path.DirectorySeparatorChar;
       bool rel = true; int len = pre.Length;
       foreach(string song in listPaths) { if(!song.ToLower().StartsWith(pre)) { rel = false; break; } }
       file = new StreamWriter(filePath,false,Encoding.UTF8);
       file.WriteLine("#EXTM3U");
       for(int i = 0, count=ItemsCount; i < count; i++) {
         string path = GetPath(i);
         if(rel) path = path.Substring(len);
         // No duration is written; on reading, the comma sits at position 8, so the title starts
         // at 9.
         file.WriteLine("#EXTINF:"+','+GetTitle(i));
         file.WriteLine(path);
       }         
     } catch { if(file != null) file.Close(); return false; }
     if(file != null) file.Close();
     // After a successful save, the list takes this file's name and path.
     listName = Path.GetFileNameWithoutExtension(listPath = filePath);
     return true;
   }
   return false;
 }
}
