using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FontsClock;
using Xunit;

// The culture choosers of the clock (issue 8, job J15): a choice goes through MainForm's handler into the settings.
public class CulturesFormTests : IDisposable
{
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

	/// <summary>
	/// A null target reads a static field.
	/// </summary>
	static object Field(Type type, object target, string name) { return type.GetField(name, Any).GetValue(target); }

	/// <summary>
	/// Each MainForm built here finds its face picture under Watch.exe's folder.
	/// </summary>
	public CulturesFormTests() { Behind.InProgramFolder(); }

	// the choosers outlive their clock (Mono leaves owned forms undisposed): none stays shown over later tests' forms
	public void Dispose()
	{
		foreach (string chooser in new[] { "specCulture", "currCulture" }) ((Form)Field(typeof(MainForm), null, chooser))?.Dispose();
	}

	// MainForm shows the chooser with the setting selected; the user double-clicks (or presses Enter on) a row
	static CulturesForm Choose(MainForm main, string chooserField, string show, CultureInfo setting, string name)
	{
		typeof(MainForm).GetMethod(show, Any).Invoke(main, new object[] { true });
		CulturesForm chooser = (CulturesForm)Field(typeof(MainForm), null, chooserField);
		Assert.True(chooser.Visible);
		// The chooser opens with the current setting selected.
		Assert.Equal(setting, chooser.CultureInfo);
		ListView list = (ListView)Field(typeof(CulturesForm), chooser, "list");
		list.Items.Cast<ListViewItem>().Single(item => ((CultureInfo)item.Tag).Name == name).Selected = true;
		// Double-click and Enter on a row both raise ItemActivate, which this call raises
		// directly.
		typeof(ListView).GetMethod("OnItemActivate", Any).Invoke(list, new object[] { EventArgs.Empty });
		return chooser;
	}

	[Fact]
	public void ChoosingTheCaptionLanguageChangesTheSettingAndTheClockDayName()
	{
		using (MainForm main = new MainForm())
		{
			Clock clock = (Clock)Field(typeof(MainForm), null, "clock");
			clock.WhatTheName = WhatTheName.ДеньНедели;
			Choose(main, "specCulture", "SetSpecCulture", MainForm.config.SpecCulture, "ru-RU");
			Assert.Equal("ru-RU", MainForm.config.SpecCulture.Name);
			string day = (string)typeof(Clock).GetProperty("NameText", Any).GetValue(clock);
			Assert.Equal(new CultureInfo("ru-RU").DateTimeFormat.GetDayName(DateTime.Now.DayOfWeek), day);
		}
	}

	[Fact]
	public void ChoosingTheProgramLanguageChangesTheSettingAndTheThreadCulture()
	{
		// Choosing the program language changes the thread's cultures, so they are restored in the
		// finally block.
		CultureInfo culture = Thread.CurrentThread.CurrentCulture, uiCulture = Thread.CurrentThread.CurrentUICulture;
		((Form)Field(typeof(MainForm), null, "currCulture"))?.Dispose();	// a chooser left by an earlier clock keeps its dead owner
		try
		{
			using (MainForm main = new MainForm())
			{
				MainForm.config.CurrCulture = new CultureInfo("en-GB");
				CulturesForm chooser = Choose(main, "currCulture", "SetCurrCulture", MainForm.config.CurrCulture, "de-AT");
				Assert.Equal("de-AT", MainForm.config.CurrCulture.Name);
				Assert.Equal("de-AT", Thread.CurrentThread.CurrentCulture.Name);
				// Setting the selection from code is not a choice: the settings and thread keep
				// de-AT.
				chooser.CultureInfo = new CultureInfo("fr-FR");    // MainForm's own selection is no choice
				Assert.Equal("de-AT", MainForm.config.CurrCulture.Name);
				Assert.Equal("fr-FR", chooser.CultureInfo.Name);
			}
		}
		finally
		{
			Thread.CurrentThread.CurrentCulture = culture;
			Thread.CurrentThread.CurrentUICulture = uiCulture;
		}
	}
}
