/*
 * Checks preferences: bounds and change notices from ClockPreferences setters, ClockConfig save
 * and load, and refusal of other file headers. It also checks the PreferencesForm grid's
 * categories, scheme save and load, defaults, weekday rotation and property sets. Private members
 * are reached by reflection. The MainForm-based tests share one cached MainForm, and tests that
 * swap static configs restore them in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using FontsClock;
using Xunit;

// Settings, schemes and property sets (issue 4; jobs J10, J12-J14)
public class PreferencesTests : IDisposable
{
	/// <summary>
	/// Covers public and private, static and instance members, so private static fields such as
	/// formPreferences can be reached.
	/// </summary>
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
	readonly string folder = Path.Combine(Path.GetTempPath(), "PreferencesTests" + Guid.NewGuid().ToString("N"));

	public PreferencesTests()
	{
		Directory.CreateDirectory(folder);
		Behind.InProgramFolder();
	}

	public void Dispose()
	{
		Directory.SetCurrentDirectory(Path.GetTempPath());
		Directory.Delete(folder, true);
	}

	/// <summary>
	/// Takes the first method whose parameter types equal the arguments' runtime types exactly, so
	/// a (byte)69 picks a byte overload. Arguments must be non-null because GetType is called on
	/// each. A Type target invokes a static method.
	/// </summary>
	static object Call(object target, string name, params object[] args)
	{
		Type type = target as Type ?? target.GetType();
		MethodInfo method = type.GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length
			&& m.GetParameters().Select(p => p.ParameterType).SequenceEqual(args.Select(a => a.GetType())));
		return method.Invoke(target is Type ? null : target, args);
	}

	static T Field<T>(Type type, string name)
	{
		// Reads static fields only, since GetValue gets null.
		return (T)type.GetField(name, Any).GetValue(null);
	}

	static object[] Values(Config config)
	{
		// Compares only public instance fields, in reflection order; properties and private fields
		// are not included.
		return config.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.GetValue(config)).ToArray();
	}

	[Fact]
	public void SetterBoundsTheValueAndNotifiesItsReasonOnlyOnChange()
	{
		List<byte> reasons = new List<byte>();
		AcceptChanges old = PreferencesBase.AcceptChanges;
		PreferencesBase.AcceptChanges = reason => reasons.Add(reason);
		Config oldConfig = PreferencesBase.config;
		ClockConfig oldClockConfig = ClockPreferences.clockConfig;
		try
		{
			ClockConfig config = new ClockConfig();
			ClockPreferences.clockConfig = config;
			PreferencesBase.config = config;
			ClockPreferences preferences = new ClockPreferences();
			// 200 is bounded to 90 and 0 to 1. Setting 1 again changes nothing, so only two
			// notices with reason 150 are recorded.
			preferences.СохранятьСтарые = 200;
			Assert.Equal(90, config.KeepAlarms);
			preferences.СохранятьСтарые = 0;
			Assert.Equal(1, config.KeepAlarms);
			preferences.СохранятьСтарые = 1;
			Assert.Equal(new byte[] { 150, 150 }, reasons);
		}
		finally
		{
			PreferencesBase.AcceptChanges = old;
			PreferencesBase.config = oldConfig;
			ClockPreferences.clockConfig = oldClockConfig;
		}
	}

	[Fact]
	public void ConfigWrittenThroughFileWriterReadsBackEqualAndOtherVersionOrTagIsRefused()
	{
		string path = Path.Combine(folder, "Scheme.cfg");
		ClockConfig written = new ClockConfig();
		written.KeepAlarms = 33;
		written.ClockName = "Москва";
		written.Opacity = 0.5;
		written.ShowDate = !written.ShowDate;
		written.ClearPast = ClearPast.Никогда;
		written.helpBackColor = Color.FromArgb(1, 2, 3);
		written.prefViewFont = new Font("DejaVu Sans", 12f, FontStyle.Bold);
		written.PreferencesBounds = new Rectangle(1, 2, 300, 400);
		written.Save(path);
		ClockConfig read = new ClockConfig();
		Assert.True(read.Load(path));
		Assert.Equal(Values(written), Values(read));

		// Writes a bare header of a byte, a string and an int 0. Load must return false and leave
		// every public field at its default value.
		foreach (var head in new[] { Tuple.Create((byte)9, "Rus"), Tuple.Create((byte)10, "Eng") })
		{
			using (FileWriter writer = new FileWriter(path))
			{
				writer.Write(head.Item1);
				writer.Write(head.Item2);
				writer.Write(0);
			}
			ClockConfig refused = new ClockConfig();
			Assert.False(refused.Load(path));
			Assert.Equal(Values(new ClockConfig()), Values(refused));
		}
	}

	static MainForm main;
	// The program wires its preferences window to its one MainForm once; other tests' forms may be gone
	static MainForm Main
	{
		get
		{
			if (main != null && !main.IsDisposed) return main;
			PreferencesBase.AcceptChanges = null;
			typeof(MainForm).GetField("formPreferences", Any).SetValue(null, null);
			return main = new MainForm();
		}
	}
	static SchemesConfig Schemes
	{
		get { return Field<SchemesConfig>(typeof(MainForm), "schemes"); }
	}

	GridItem ShowGrid(out PropertyGrid grid)
	{
		PreferencesForm form = Field<PreferencesForm>(typeof(MainForm), "formPreferences");
		form.Show();
		grid = (PropertyGrid)typeof(PreferencesForm).GetField("grid", Any).GetValue(form);
		// Climbs Parent links from the selected item to the grid's root, which holds the category
		// items.
		GridItem root = grid.SelectedGridItem;
		while (root.Parent != null) root = root.Parent;
		return root;
	}

	[Fact]
	public void GridShowsEveryCategoryAndSchemeChangesReachMainForm()
	{
		MainForm form = Main;
		PropertyGrid grid;
		GridItem root = ShowGrid(out grid);
		// The first two characters of each category label, sorted, must give exactly these 26
		// codes.
		Assert.Equal("1a 1b 2a 3a 4a 4b 4c 4d 4e 4f 4g 5a 5b 5c 5d 5e 5f 6a 6b 6c 6d 6e 6f 6g 7a 7b",
			string.Join(" ", root.GridItems.Cast<GridItem>().Select(item => item.Label.Substring(0, 2)).OrderBy(code => code)));
		Config.UserSchemesPath = folder;
		Schemes.UserSchemes = true;
		string path = Path.Combine(folder, "Mine.cfg");
		// Sets KeepAlarms to 33 and saves to path, then sets 5 and loads from path. Reading 33
		// afterwards shows the loaded file reached MainForm.config.
		foreach (string name in new[] { "СохранитьСхему", "ЗагрузитьСхему" })
		{
			GridItem item = root.GridItems["1b. Схемы"].GridItems[name];
			grid.SelectedGridItem = item;
			MainForm.config.KeepAlarms = name == "СохранитьСхему" ? 33 : 5;
			item.PropertyDescriptor.SetValue(grid.SelectedObject, path);
		}
		Assert.True(File.Exists(path));
		Assert.Equal(33, MainForm.config.KeepAlarms);
	}

	[Fact]
	public void DefaultsRestoreEverywhere()
	{
		MainForm form = Main;
		MainForm.config.KeepAlarms = 44;
		Call(form, "DefaultPreferences");
		// Afterwards 7 is expected, and the three config references must all point to the same
		// object.
		Assert.Equal(7, MainForm.config.KeepAlarms);
		Assert.Same(MainForm.config, PreferencesBase.config);
		Assert.Same(MainForm.config, ClockPreferences.clockConfig);
		Assert.Same(MainForm.config, Field<PreferencesForm>(typeof(MainForm), "formPreferences").config);
	}

	[Fact]
	public void RotationLoadsTheSchemeOfTheWeekday()
	{
		MainForm form = Main;
		string old = Config.PreferencesPath;
		Config.UserSchemesPath = folder;
		SchemesConfig schemes = Schemes;
		schemes.UserSchemes = schemes.RotateSchemes = true;
		schemes.RotateName = "Week3";
		// DayOfWeek counts Sunday as 0, which maps to 7: Wednesday (3) gives Week3.cfg and Sunday
		// gives Week7.cfg.
		int day = (int)Common.Today.DayOfWeek;
		string path = Path.Combine(folder, "Week" + (day == 0 ? 7 : day) + ".cfg");
		new ClockConfig { KeepAlarms = 21 }.Save(path);
		try
		{
			// Rotation must load today's file and point PreferencesPath at it. The finally block
			// puts the path back.
			Assert.True((bool)Call(form, "SetRotateScheme", true));
			Assert.Equal(path, Config.PreferencesPath);
			Assert.Equal(21, MainForm.config.KeepAlarms);
		}
		finally
		{
			schemes.RotateSchemes = false;
			Config.PreferencesPath = old;
		}
	}

	[Fact]
	public void PropertySetIsWrittenAndReadBack()
	{
		MainForm form = Main;
		SchemesConfig schemes = Schemes;
		schemes.PropersFolder = folder;
		schemes.SaveProprs = schemes.LoadProprs = "Set";
		// After the property is registered, reason 69 writes KeepAlarms to Set.prs as
		// "СохранятьСтарые: 12". Reason 68 reads the file back over the later 50.
		Call(typeof(MainForm), "AddToProperties", "СохранятьСтарые");
		MainForm.config.KeepAlarms = 12;
		Call(form, "AcceptChanges", (byte)69);
		Assert.Contains("СохранятьСтарые: 12", File.ReadAllLines(Path.Combine(folder, "Set.prs")));
		MainForm.config.KeepAlarms = 50;
		Call(form, "AcceptChanges", (byte)68);
		Assert.Equal(12, MainForm.config.KeepAlarms);
	}
}
