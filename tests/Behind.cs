using System;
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
		Type type = target as Type ?? target.GetType();
		object instance = target is Type ? null : target;
		for (; type != null; type = type.BaseType)
		{
			FieldInfo field = type.GetField(name, Any | BindingFlags.DeclaredOnly);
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
		// its minute ticks a look for alarms that the next idle time would do, and a left click on its tray icon is remembered
		Program.IsClosing = false;
		foreach (string flag in new[] { "isInitiated", "exiting", "lookForAlarm", "mouseIconLeft" }) typeof(MainForm).GetField(flag, Any).SetValue(null, false);
		// the program's folder is Watch.exe's, not the test host's (the face picture is looked for under it)
		Config.ApplicationPath = System.IO.Path.GetDirectoryName(typeof(MainForm).Assembly.Location);
		MainForm main = new MainForm();
		Program.IsClosing = false;	// its trial check's Application.Exit closed the forms left open, which marks the program closing
		main.Show();
		// the quit that its Application.Exit posted is taken here, not by the first dialog the clock opens
		bool reached = false;
		main.BeginInvoke((MethodInvoker)delegate { reached = true; });
		while (!reached) Application.DoEvents();
		return main;
	}
	// The clock's settings as a test found them, put back field by field when it ends: the program keeps its one ClockConfig
	public sealed class Settings : IDisposable
	{
		readonly object saved = Call(MainForm.config, "MemberwiseClone");
		public void Dispose()
		{
			for (Type type = typeof(ClockConfig); type != typeof(object); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(Any | BindingFlags.DeclaredOnly))
					if (!field.IsStatic) field.SetValue(MainForm.config, field.GetValue(saved));
		}
	}
	// A key as the form receives it from the message loop
	public static bool Key(Control control, Keys keys)
	{
		return (bool)Call(control, "ProcessDialogKey", keys);
	}
	// Holds the modifier keys (Keys.None releases them) as Control.ModifierKeys reads them: Mono's X11 keyboard state
	public static void Hold(Keys modifiers)
	{
		Type x11 = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11");
		object keyboard = x11.GetField("Keyboard", Any).GetValue(null);
		byte[] state = (byte[])keyboard.GetType().GetField("key_state_table", Any).GetValue(keyboard);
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
			Call(form, "DestroyHandle");
		}
	}
	// Clicks the item of that caption in a menu or its submenus, as the user does
	public static void Click(Menu menu, string caption)
	{
		MenuItem item = Find(menu, caption) ?? throw new ArgumentException(caption);
		item.PerformClick();
	}
	public static MenuItem Find(Menu menu, string caption)
	{
		foreach (MenuItem item in menu.MenuItems)
		{
			if (item.Text == caption) return item;
			MenuItem found = Find(item, caption);
			if (found != null) return found;
		}
		return null;
	}
}
