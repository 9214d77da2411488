/*
 * Runs RunClock.exe under mono in a temporary folder of generated Watch builds, then checks which
 * build it started and which files remain. Build emits an assembly whose title and informational
 * version appear in its version resource. Its Main writes the description to a relative "started"
 * path, which resolves against the started process's working directory. Run waits for RunClock to
 * exit, then polls for that file in the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using Xunit;

// RunClock (003_tooling) run as a process in a folder of clock builds that the test makes: each build's Main
// writes its description to "started", so the test sees which one RunClock started as Watch.exe.
public class RunClockTests : IDisposable
{
	readonly string folder = Path.Combine(Path.GetTempPath(), "runclock-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Major version 6 or above means Vista or later.
	/// </summary>
	static readonly bool runOnVista = Environment.OSVersion.Version.Major >= 6;    // as RunClock decides

	public RunClockTests()
	{
		Directory.CreateDirectory(folder);
		File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RunClock.exe"), Path.Combine(folder, "RunClock.exe"));
	}

	public void Dispose() { Directory.Delete(folder, true); }

	void Build(string file, string version, string description)
	{
		var builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("Watch"), AssemblyBuilderAccess.Save, folder);
		builder.SetCustomAttribute(new CustomAttributeBuilder(typeof(AssemblyTitleAttribute).GetConstructor(new[] { typeof(string) }), new object[] { description }));
		builder.SetCustomAttribute(new CustomAttributeBuilder(typeof(AssemblyInformationalVersionAttribute).GetConstructor(new[] { typeof(string) }), new object[] { version }));
		// Makes the title attribute readable by FileVersionInfo as FileDescription, which
		// Description depends on.
		builder.DefineVersionInfoResource();
		TypeBuilder type = builder.DefineDynamicModule("Watch", file).DefineType("Program");
		MethodBuilder main = type.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), Type.EmptyTypes);
		ILGenerator il = main.GetILGenerator();
		// The emitted body is File.WriteAllText("started", description) followed by return.
		il.Emit(OpCodes.Ldstr, "started");
		il.Emit(OpCodes.Ldstr, description);
		il.Emit(OpCodes.Call, typeof(File).GetMethod("WriteAllText", new[] { typeof(string), typeof(string) }));
		il.Emit(OpCodes.Ret);
		type.CreateType();
		builder.SetEntryPoint(main);
		builder.Save(file);
	}

	string Run()
	{
		using (Process process = Process.Start("mono", "\"" + Path.Combine(folder, "RunClock.exe") + "\""))
			Assert.True(process.WaitForExit(30000));
		string started = Path.Combine(folder, "started");
		// Polls up to 100 × 100 ms for a non-empty "started" file.
		for (int wait = 0; wait < 100 && !(File.Exists(started) && new FileInfo(started).Length > 0); wait++) Thread.Sleep(100);
		return File.ReadAllText(started);
	}

	string Description(string file) { return FileVersionInfo.GetVersionInfo(Path.Combine(folder, file)).FileDescription; }

	string[] Files() { return Directory.GetFiles(folder, "Watch*.exe").Select(Path.GetFileName).OrderBy(name => name).ToArray(); }

	[Fact]
	public void KeepsTheNewestNamesThemForTheSystemAndStartsWatch()
	{
		// Watch.exe holds the other system's build and an equally new build for this system sits
		// under another name. Afterwards this system's build must be Watch.exe, and exactly one
		// other Watch file may remain.
		Build("Watch.exe", "2.1.3.4", runOnVista ? "Clock XP" : "Clock Vista");
		Build(runOnVista ? "Watch07.exe" : "WatchXP.exe", "2.1.3.4", runOnVista ? "Clock Vista" : "Clock XP");
		Build(runOnVista ? "WatchXP.exe" : "Watch07.exe", "2.1.3.3", "Clock older");
		string system = runOnVista ? "Clock Vista" : "Clock XP";
		Assert.Equal(system, Run());
		Assert.Equal(new[] { "Watch.exe", runOnVista ? "WatchXP.exe" : "Watch07.exe" }, Files());
		Assert.Equal(system, Description("Watch.exe"));
	}

	[Fact]
	public void AVistaBuildNamedWatchXPIsDeleted()
	{
		Build("Watch.exe", "2.1.3.4", runOnVista ? "Clock Vista" : "Clock XP");
		// WatchXP.exe here carries a Vista description and must be deleted.
		Build("WatchXP.exe", "2.1.3.4", "Clock Vista");
		Assert.Equal(runOnVista ? "Clock Vista" : "Clock XP", Run());
		Assert.Equal(new[] { "Watch.exe" }, Files());
	}

	[Fact]
	public void AnOlderWatchGivesWayToTheNewerBuildOfTheOtherSystem()
	{
		Build("Watch.exe", "2.1.3.3", "Clock older");
		Build(runOnVista ? "WatchXP.exe" : "Watch07.exe", "2.1.3.4", runOnVista ? "Clock XP" : "Clock Vista");
		Assert.Equal(runOnVista ? "Clock XP" : "Clock Vista", Run());
		Assert.Equal(new[] { "Watch.exe" }, Files());
	}
}
