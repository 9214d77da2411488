using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

// Shared by the clock's tests: the clock's window created behind the trial check, and its private entry points
// (keys, menu items, handlers) reached the way the program's own events reach them.
static class Behind
{
	public const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

	// target is an instance, or a Type for a static member
	public static T Get<T>(object target, string name)
	{
		// A Type as target reads static members, with a null instance.
		Type type = target as Type ?? target.GetType();
		object instance = target is Type ? null : target;
		// Walks up the base types with DeclaredOnly, since a base class's private members are not
		// returned through a derived type.
		for (; type != null; type = type.BaseType)
		{
			FieldInfo field = type.GetField(name, Any | BindingFlags.DeclaredOnly);
			// A field is preferred to a property of the same name.
			if (field != null) return (T)field.GetValue(instance);
			PropertyInfo property = type.GetProperty(name, Any | BindingFlags.DeclaredOnly);
			if (property != null) return (T)property.GetValue(instance);
		}
		throw new MissingMemberException(name);
	}
	public static object Call(object target, string name, params object[] args)
	{
		Type type = target as Type ?? target.GetType();
		object instance = target is Type ? null : target;
		for (; type != null; type = type.BaseType)
		{
			foreach (MethodInfo method in type.GetMethods(Any | BindingFlags.DeclaredOnly))
			{
				// Matched on name and parameter count only. The first such overload in the most
				// derived type is called, whatever the argument types.
				if (method.Name == name && method.GetParameters().Length == args.Length)
					return method.Invoke(instance, args);
			}
		}
		throw new MissingMethodException(name);
	}

	// The clock's window as Program.Main would run it once the trial check has passed
	public static MainForm Clock()
	{
		// a new start: a clock of an earlier test, closed or refused by the trial check, has left the process initiated and exiting,
		// its minute ticks a look for alarms that the next idle time would do, and its tray icon and a left click on it are remembered
		Program.IsClosing = false;
		// These statics outlive a clock within one test process.
		foreach (string flag in new[] { "isInitiated", "exiting", "lookForAlarm", "mouseIconLeft" }) typeof(MainForm).GetField(flag, Any).SetValue(null, false);
		typeof(MainForm).GetField("notifyIcon", Any).SetValue(null, null);
		InProgramFolder();
		MainForm main = new MainForm();
		Program.IsClosing = false;	// its trial check's Application.Exit closed the forms left open, which marks the program closing
		main.Show();
		// the quit that its Application.Exit posted is taken here, not by the first dialog the clock opens
		bool reached = false;
		// The delegate runs only after the messages queued before it, the quit among them.
		main.BeginInvoke((MethodInvoker)delegate { reached = true; });
		while (!reached) Application.DoEvents();
		return main;
	}
	// The program's folder is Watch.exe's, not the test host's: the face picture is looked for under it and under its parent,
	// for each picture kind (under the test host's, that is the whole .NET SDK)
	public static void InProgramFolder()
	{
		Config.ApplicationPath = System.IO.Path.GetDirectoryName(typeof(MainForm).Assembly.Location);
	}
	// The clock's settings as a test found them, put back field by field when it ends: the program keeps its one ClockConfig
	public sealed class Settings : IDisposable
	{
		/// <summary>
		/// MemberwiseClone is protected, so it is reached through Call. The copy is shallow:
		/// changes made inside objects the fields point to are not undone.
		/// </summary>
		readonly object saved = Call(MainForm.config, "MemberwiseClone");
		public void Dispose()
		{
			// Walks up to object so base-class fields are restored too. Statics belong to the type
			// and are left alone.
			for (Type type = typeof(ClockConfig); type != typeof(object); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(Any | BindingFlags.DeclaredOnly))
					if (!field.IsStatic) field.SetValue(MainForm.config, field.GetValue(saved));
		}
	}
	// A key as the form receives it from the message loop
	public static bool Key(Control control, Keys keys)
	{
		// ProcessDialogKey is protected. It returns true when the key was handled.
		return (bool)Call(control, "ProcessDialogKey", keys);
	}
	// Holds the modifier keys (Keys.None releases them) as Control.ModifierKeys reads them: Mono's X11 keyboard state
	public static void Hold(Keys modifiers)
	{
		Type x11 = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11");
		object keyboard = x11.GetField("Keyboard", Any).GetValue(null);
		byte[] state = (byte[])keyboard.GetType().GetField("key_state_table", Any).GetValue(keyboard);
		// The indexes are the values of Keys.ShiftKey, ControlKey and Menu. 0x80 marks a key as
		// down.
		state[0x10] = (byte)((modifiers & Keys.Shift) != 0 ? 0x80 : 0);
		state[0x11] = (byte)((modifiers & Keys.Control) != 0 ? 0x80 : 0);
		state[0x12] = (byte)((modifiers & Keys.Alt) != 0 ? 0x80 : 0);
	}
	// Hides long-lived forms (the alarm lists) and lets their windows and owner go, so that the next clock's trial check
	// (Application.Exit, which disposes every form having a window) and its disposal leave them usable
	public static void Release(params Form[] forms)
	{
		foreach (Form form in forms)
		{
			form.Visible = false;
			form.Owner = null;
			// Only the window is destroyed; the form object stays usable and gets a new window
			// when next shown.
			Call(form, "DestroyHandle");
		}
	}
	// Chooses the item of that caption in a menu or its submenus, as the user does: a right click on the face (Shift held
	// for its settings menu, over the player for its songs) or on the tray icon opens the menu that Mono shows and draws;
	// then, with the modifiers that the test holds, the keys go down to the item, right into each submenu, and Enter
	// chooses it. Each key is a message that the menu's own loop takes (the test thread runs no Application.Run, so no
	// timer ticks there).
	public static void Click(Menu menu, string caption)
	{
		// A caption found in no submenu throws before any menu opens.
		MenuItem item = Find(menu, caption) ?? throw new ArgumentException(caption);
		Application.DoEvents();	// the windows are where the X server has them, as the user sees them before the click
		List<string> path = new List<string>();
		// Captions from the top menu down to the item, one for each level.
		for (MenuItem level = item; level != null; level = level.Parent as MenuItem) path.Insert(0, level.Text);
		ContextMenu top = item.GetContextMenu();
		Clock clock = Get<Clock>(typeof(MainForm), "clock");
		// Read before the right click below sets Shift or nothing. Each step puts these modifiers
		// back while the keys go down.
		Keys held = Control.ModifierKeys;
		int steps = 0;
		Exception failed = null;
		MethodInvoker step = null;
		step = delegate
		{
			Keys key = Keys.Escape;
			try
			{
				Menu current = Get<Menu>(Get<object>(top, "tracker"), "CurrentMenu");
				Control shown = Get<Control>(current, "Wnd");
				// Retries while the menu is not shown. Retries and key steps share one budget of
				// 100.
				if ((shown == null || !shown.Visible) && ++steps <= 100) { clock.BeginInvoke(step); return; }	// not open yet
				Hold(held);
				int depth = 0;
				// Depth is 0 in the top menu, so path[depth] is the caption wanted at the current
				// level.
				for (Menu level = current; level is MenuItem; level = ((MenuItem)level).Parent) depth++;
				shown.Refresh();
				MenuItem selected = Get<MenuItem>(current, "SelectedItem");
				// Down until the wanted item is selected, Right into its submenu, Return on the
				// last level. Past 100 steps the key stays Escape.
				if (++steps <= 100) key = selected == null || selected.Text != path[depth] ? Keys.Down : depth < path.Count - 1 ? Keys.Right : Keys.Return;
			}
			catch (Exception e) { failed = e; }
			// Sent even after an exception, as Escape, so the menu closes and the call below
			// throws instead of hanging.
			Call(top, "ProcessCmdKey", Message.Create(IntPtr.Zero, 0x100, (IntPtr)key, IntPtr.Zero), key);	// WM_KEYDOWN
			// Return or Escape ends the chain; any other key queues the next step.
			if (key != Keys.Return && key != Keys.Escape) clock.BeginInvoke(step);
		};
		// Queued before the menu opens. The menu's own loop, entered below, runs it.
		clock.BeginInvoke(step);
		ContextMenu songs = Get<ContextMenu>(clock, "playMenu");
		if (top == clock.ContextMenu || top == clock.ShiftedMenu || top == songs)
		{
			Hold(top == clock.ShiftedMenu ? Keys.Shift : Keys.None);
			Rectangle over = top == songs ? clock.PlayerControl.BoundRectangle : clock.ClientRectangle;
			Cursor.Position = clock.PointToScreen(over.Location + new Size(over.Width / 2, over.Height / 2));
			// lParam carries the screen point: Y in the high word, X in the low.
			Call(clock, "WndProc", Message.Create(clock.Handle, 0x7B, clock.Handle, (IntPtr)(Cursor.Position.Y << 16 | Cursor.Position.X)));	// WM_CONTEXTMENU
		}
		else
		{
			NotifyIcon icon = Get<ClockNotifyIcon>(typeof(MainForm), "notifyIcon").NotifyIcon;
			// A right press and release on the tray icon opens its menu.
			MouseEventArgs right = new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0);
			Call(icon, "OnMouseDown", right);
			Call(icon, "OnMouseUp", right);
		}
		// A steps count of 0 means the menu loop never ran a step. Above 100, the item was never
		// reached.
		if (failed != null || steps == 0 || steps > 100) throw new InvalidOperationException(caption + " was not chosen", failed);
	}
	public static MenuItem Find(Menu menu, string caption)
	{
		// Depth first: the first item with that caption wins, even if a later submenu holds the
		// same caption.
		foreach (MenuItem item in menu.MenuItems)
		{
			if (item.Text == caption) return item;
			MenuItem found = Find(item, caption);
			if (found != null) return found;
		}
		return null;
	}
}
