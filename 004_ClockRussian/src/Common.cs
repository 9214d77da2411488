/*
 * Shared static helpers for a Windows Forms clock program. They cover menu items, setting
 * properties by reflection from invariant strings, placing and clamping windows inside the screen
 * working area, clamping numbers, and string and clock-time formatting with an hour offset. They
 * also find files through cached existence checks, build extension tables and dialog filters, and
 * load and save string lists. The static constructor fills the extension tables from the
 * registry's file classes, or from /etc/mime.types when the registry has none. The lookups in
 * GetTrueExtension, WithExtension and the media and image checks depend on those tables. The file
 * and folder caches, ShiftHour and the space-detection flag are process-wide state that every
 * caller shares.
 */
using System;
using System.IO;

using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Globalization;

using System.Text;
using System.Reflection;
using System.ComponentModel;
using System.Collections.Specialized;

using Microsoft.Win32;

static class Common
{
	#region 0.Set
	public static FlatStyle buttonStyle = FlatStyle.Popup;

	#endregion
	#region 1.Menu
	/// <summary>
	/// Each menu helper forwards to MenuItemEx, so menu construction goes through that class.
	/// </summary>
	public static MenuItem AddMenuItem(Menu menu, string text, EventHandler onClick, Shortcut key)
	{
		return MenuItemEx.Add(menu, text, onClick, key);
	}

	public static MenuItem AddMenuItem(Menu menu, string text, EventHandler onClick)
	{
		return MenuItemEx.Add(menu, text, onClick);
	}

	public static MenuItem AddMenuItem(Menu menu, MenuItem menuItem)
	{
		return MenuItemEx.Add(menu, menuItem);
	}

	public static MenuItem AddSplitter(Menu menu)
	{
		return MenuItemEx.AddSplitter(menu);
	}

	public static MenuItem NewMenuItem(string text)
	{
		return new MenuItemEx(text);
	}

	public static bool HasItems(Menu menu)
	{
		return menu.MenuItems.Count > 0;
	}

	#endregion

	#region 2. InvokeMethod, SetProperty, SetFont, ToXXX

	/// <summary>
	/// Looks up a public instance method by name and calls it. A missing or ambiguous method, wrong
	/// arguments, or an exception thrown inside the method is swallowed and gives null, the same
	/// result as a void method.
	/// </summary>
	public static object InvokeMethod(object obj, string method, object[] parameters)
	{
		try
		{
			return obj.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance).Invoke(obj, parameters);
		}
		catch
		{
		}

		return null;
	}

	public static void SetProperty(object obj, string property, object objValue)
	{
		// A null object is ignored. A missing property gives a null PropertyInfo, and the overload
		// below swallows the exception this causes.
		if (obj != null) SetProperty(obj, GetPropertyInfo(obj, property), objValue);
	}

	public static PropertyInfo GetPropertyInfo(object obj, string property)
	{
		return obj.GetType().GetProperty(property, BindingFlags.Public | BindingFlags.Instance);
	}

	/// <summary>
	/// Any failure from the setter, a read-only property or a mismatched value type is swallowed,
	/// so the caller cannot tell whether the value was stored.
	/// </summary>
	public static void SetProperty(object obj, PropertyInfo info, object objValue)
	{
		try
		{
			info.SetValue(obj, objValue, null);
		}
		catch
		{
		}
	}

	public static object GetProperty(object obj, PropertyInfo info)
	{
		try
		{
			return info.GetValue(obj, null);
		}
		catch
		{
			return null;
		}
	}

	/// <summary>
	/// True only when the property exists, can be read and holds a boolean true. A missing property
	/// makes GetProperty catch the null-reference failure and return null, which gives false.
	/// </summary>
	public static bool GetBoolProperty(object obj, string property)
	{
		object objValue = GetProperty(obj, GetPropertyInfo(obj, property));
		return (objValue != null) && (objValue is bool) && (bool)objValue;
	}

	/// <summary>
	/// The first value passed to SetProperty(object, string, string) decides whether stored string
	/// values carry a leading space. The flag is then cleared, so that decision holds until
	/// something sets TestValueForSpace back to true.
	/// </summary>
	public static bool TestValueForSpace = true;
	static bool isSpacedValues;

	/// <summary>
	/// Empty text is skipped for every property type except string. A leading space is always
	/// dropped for non-string properties. For string properties it is dropped only when the first
	/// value seen was spaced. For example, if the first value is " 12", a later " Name" becomes
	/// "Name". If the first value is "12", a later " Name" keeps its space, while an int value " 5"
	/// still becomes "5". A conversion failure leaves the property unchanged.
	/// </summary>
	public static void SetProperty(object obj, string property, string strValue)
	{
		PropertyInfo info = GetPropertyInfo(obj, property);
		if (info != null)
		{
			Type type = info.PropertyType;
			bool stringProperty = (type == typeof(string));
			if (stringProperty || !IsEmpty(strValue))
			{
				bool spacedValue = !IsEmpty(strValue) && (strValue[0] == ' ');

				if (Common.TestValueForSpace)
				{
					Common.TestValueForSpace = false;
					isSpacedValues = spacedValue;
				}

				TypeConverter converter = GetTypeConverter(type);
				if (converter != null)
				{
					if (spacedValue && (isSpacedValues || !stringProperty))
					{
						strValue = Substring(strValue);
					}
					try
					{
						SetProperty(obj, info, converter.ConvertFromInvariantString(strValue));
					}
					catch {}
				}
			}
		}
	}

	/// <summary>
	/// Returns null when the property is missing or its type has no converter here. An unreadable
	/// property converts the null that GetProperty returns.
	/// </summary>
	public static string GetPropertyAsString(object obj, string property)
	{
		PropertyInfo info = GetPropertyInfo(obj, property);
		if (info != null)
		{
			TypeConverter converter = GetTypeConverter(info.PropertyType);
			if (converter != null)
			{
				return converter.ConvertToInvariantString(GetProperty(obj, info));
			}
		}
		return null;
	}

	/// <summary>
	/// Enums get an EnumConverter. Other types are matched only by their simple Type.Name, and any
	/// unlisted type returns null, which makes the string setter skip the value.
	/// </summary>
	public static TypeConverter GetTypeConverter(Type type)
	{
		if (type.IsEnum)
		{
			return new EnumConverter(type);
		}

		switch (type.Name)
		{
			case "Boolean": return new BooleanConverter();
			case "Decimal": return new DecimalConverter();
			case "String": return new StringConverter();
			case "Double": return new DoubleConverter();
			case "Single": return new SingleConverter();
			case "Int64": return new Int64Converter();
			case "Int32": return new Int32Converter();
			case "Int16": return new Int16Converter();
			case "Byte": return new ByteConverter();
			case "Char": return new CharConverter();

			case "Font": return new FontConverter();
			case "Size": return new SizeConverter();
			case "Point": return new PointConverter();
			case "Color": return new ColorConverter();

			case "DateTime": return new DateTimeConverter();
			case "TimeSpan": return new TimeSpanConverter();
			case "Rectangle": return new RectangleConverter();

			case "CultureInfo": return new CultureInfoConverter();
		}

		return null;
	}

	/// <summary>
	/// Replaces the reference and returns true only for a non-null font that is a different
	/// instance. The old font is not disposed here.
	/// </summary>
	public static bool SetFont(ref Font target, Font source)
	{
		if ((source != null) && (!object.ReferenceEquals(target, source)))
		{
			target = source;
			return true;
		}
		return false;
	}

	/// <summary>
	/// These conversions cast by numeric value, so each pair of enums must share the same member
	/// numbering. Going through Convert.ToByte throws OverflowException for values outside 0 to
	/// 255.
	/// </summary>
	public static BackType ToBackType(IconDraw draw)
	{
		return (BackType)Enum.ToObject(typeof(BackType), Convert.ToByte(draw));
	}

	public static BorderStyle ToBorderStyle(BorderType border)
	{
		return (BorderStyle)Enum.ToObject(typeof(BorderStyle), Convert.ToByte(border));
	}

	public static FormBorderStyle ToFormBorderStyle(FormBorder border)
	{
		return (FormBorderStyle)Enum.ToObject(typeof(FormBorderStyle), Convert.ToByte(border));
	}

	public static FlatStyle ToFlatStyle(ButtonStyle style)
	{
		return (FlatStyle)Enum.ToObject(typeof(FlatStyle), Convert.ToInt32(style));
	}

	public static System.Drawing.Drawing2D.LinearGradientMode ToLinearGradientMode(GradientMode mode)
	{
		return (System.Drawing.Drawing2D.LinearGradientMode)Enum.ToObject(typeof(System.Drawing.Drawing2D.LinearGradientMode), Convert.ToByte(mode));
	}

	public static bool IsVisible(Control control)
	{
		return IsValid(control) && control.Visible;
	}

	/// <summary>
	/// A control counts as valid while it is non-null and neither being disposed nor already
	/// disposed.
	/// </summary>
	public static bool IsValid(Control control)
	{
		return (control != null) && !control.Disposing && !control.IsDisposed;
	}

	#endregion
	#region 3.CenterToScreen, DockToForm

	public static Form CenterToScreen(Form form)
	{
		form.Location = CenterToScreen(form.Bounds);
		return form;
	}

	/// <summary>
	/// Centers in the primary working area. For a 1920x1040 area at the origin and an 800x600
	/// rectangle, the result is (560, 220). A rectangle larger than the area gets a negative
	/// offset.
	/// </summary>
	public static Point CenterToScreen(Rectangle rect)
	{
		Rectangle rectWork = SystemInformation.WorkingArea;

		return new Point(rectWork.Left + ((rectWork.Width - rect.Width) / 2),
						 rectWork.Top + ((rectWork.Height - rect.Height) / 2));
	}

	/// <summary>
	/// Adds one space at each end that lacks one, so "Tip" becomes " Tip ". Null or whitespace-only
	/// text is returned unchanged.
	/// </summary>
	public static string InSpace(string str)
	{
		if (!IsEmpty(str))
		{
			if (str[0] != ' ') str = ' ' + str;
			if (str[str.Length - 1] != ' ') str += ' ';
		}
		return str;
	}

	/// <summary>
	/// Padding is applied only when visual styles are off or the OS major version is 5 or lower.
	/// Multi-line text is padded line by line.
	/// </summary>
	public static string GetShownTip(string helpText)
	{
		if (!IsEmpty(helpText) && (!Application.RenderWithVisualStyles || (Environment.OSVersion.Version.Major <= 5)))
		{
			if (helpText.IndexOf('\n') < 0)
			{
				helpText = InSpace(helpText);
			}
			else
			{
				string[] helpTips = helpText.Split('\n');
				for (int h = helpTips.Length - 1; h >= 0; h--)
				{
					helpTips[h] = InSpace(helpTips[h]);
				}
				helpText = string.Join("\n", helpTips);
			}
		}

		return helpText;
	}

	public static void SetToolTip(ToolTip toolTip, Control control, string helpText)
	{
		toolTip.SetToolTip(control, GetShownTip(helpText));
	}

	public static void SetFont(Control control, Font font)
	{
		control.Font = (font != null) ? font : Control.DefaultFont;
	}

	/// <summary>
	/// Measures with the control's own font and rounds up to whole pixels. The temporary Graphics
	/// is disposed before returning.
	/// </summary>
	public static Size GetSize(Control control, string str)
	{
		Graphics grfx = control.CreateGraphics();

		SizeF size = grfx.MeasureString(str, control.Font);

		grfx.Dispose();

		return Size.Ceiling(size);
	}

	/// <summary>
	/// Removes only the first '&amp;' before measuring, so "&amp;File" is measured as "File".
	/// </summary>
	public static int GetLegendWidth(string str, Graphics grfx, Font font)
	{
		int index = str.IndexOf('&');
		if (index >= 0)
		{
			str = str.Remove(index, 1);
		}

		return (int)Math.Ceiling(grfx.MeasureString(str, font).Width);
	}

	/// <summary>
	/// Places the form beside main, on the right when the working area has room and otherwise on
	/// the left. It is aligned with main's top or bottom edge. Main's bounds are clamped as a local
	/// copy only, so main does not move. For example, with the working area's right edge at 1920,
	/// main's right edge at 1500 and a form 300 wide, 1920-1500-300 = 120 &gt; 0, so X = 1500. A
	/// form 420 wide gives 0, which is not positive, so it goes to the left.
	/// </summary>
	public static void DockToForm(Form main, Form form, bool top)
	{
		Rectangle rect = main.Bounds;
		Rectangle rectForm = form.Bounds;

		Common.TestBounds(ref rect);

		rectForm.Y = top ? rect.Top : rect.Bottom - rectForm.Height;
		rectForm.X = ((SystemInformation.WorkingArea.Right - rect.Right) - rectForm.Width > 0) ? rect.Right : rect.Left - rectForm.Width;

		Common.TestBounds(ref rectForm);

		form.Bounds = rectForm;
	}

	/// <summary>
	/// Moves the origin to the given center and flips Y so that positive Y points up. Both calls
	/// prepend, so calling TransformGraphicsBack with the same center afterwards restores the
	/// previous transform.
	/// </summary>
	public static void TransformGraphics(Graphics grfx, float xCenter, float yCenter)
	{
		grfx.TranslateTransform(xCenter, yCenter);
		grfx.ScaleTransform(1, -1);
	}

	public static void TransformGraphicsBack(Graphics grfx, float xCenter, float yCenter)
	{
		grfx.ScaleTransform(1, -1);
		grfx.TranslateTransform(-xCenter, -yCenter);
	}

	#endregion
	#region 4.Rectangle, Bounds

	/// <summary>
	/// Modifier state is read from Control.ModifierKeys at each access, not stored.
	/// </summary>
	public static bool IsAlt
	{
		get { return (Control.ModifierKeys & Keys.Alt) != 0; }
	}

	public static bool IsShift
	{
		get { return (Control.ModifierKeys & Keys.Shift) != 0; }
	}

	public static bool IsControl
	{
		get { return (Control.ModifierKeys & Keys.Control) != 0; }
	}

	public static bool IsModifiers
	{
		get { return IsShift || IsControl || IsAlt; }
	}

	/// <summary>
	/// A zero or negative width or height also counts as empty.
	/// </summary>
	public static bool IsEmpty(Rectangle rect)
	{
		return rect.IsEmpty || rect.Width <= 0 || rect.Height <= 0;
	}

	/// <summary>
	/// Bit 1 of align treats X as a distance from the working area's right edge, and bit 2 treats Y
	/// as a distance from its bottom edge. With the right edge at 1920, X=10 and width 200, bit 1
	/// gives X = 1920-10-200 = 1710. The result is then clamped. An empty rectangle is returned
	/// unchanged.
	/// </summary>
	public static Rectangle TestBounds(Rectangle rect, byte align)
	{
		if (!IsEmpty(rect))
		{
			Rectangle rectWork = SystemInformation.WorkingArea;

			if ((align & 1) != 0) rect.X = rectWork.Right  - rect.X - rect.Width;
			if ((align & 2) != 0) rect.Y = rectWork.Bottom - rect.Y - rect.Height;

			TestBounds(ref rect);
		}
		return rect;
	}

	public static void TestBounds(ref Rectangle rect)
	{
		TestBounds(ref rect, SystemInformation.WorkingArea);
	}

	/// <summary>
	/// Moves the rectangle without resizing it. The top and left edges are fixed first, then the
	/// right and bottom. So a source wider than the destination ends flush right and sticks out on
	/// the left. For example, a destination 0..1000 and a source at X=-50 with width 1200 shift to
	/// X=0, then to X=-200.
	/// </summary>
	public static void TestBounds(ref Rectangle rectSrc, Rectangle rectDst)
	{
		if (!IsEmpty(rectSrc))
		{
			if (rectDst.Top > rectSrc.Top) rectSrc.Offset(0, rectDst.Top - rectSrc.Top);
			if (rectDst.Left > rectSrc.Left) rectSrc.Offset(rectDst.Left - rectSrc.Left, 0);

			if (rectSrc.Right > rectDst.Right) rectSrc.Offset(rectDst.Right - rectSrc.Right, 0);
			if (rectSrc.Bottom > rectDst.Bottom) rectSrc.Offset(0, rectDst.Bottom - rectSrc.Bottom);
		}
	}

	#endregion

	#region 5.TestValue

	public static byte ValidateValue(byte val, byte min, byte max)
	{
		if (val < min) return min;
		if (val > max) return max;
		return val;
	}

	/// <summary>
	/// A bound of -1 means no limit on that side, so ValidateValue(150, 0, -1) returns 150 and
	/// ValidateValue(-5, 0, -1) returns 0. A real bound of -1 cannot be expressed.
	/// </summary>
	public static int ValidateValue(int val, int min, int max)
	{
		if ((min != -1) && (val < min)) return min;
		if ((max != -1) && (val > max)) return max;
		return val;
	}

	public static double ValidateValue(double val, double min, double max)
	{
		if (val < min) return min;
		if (val > max) return max;
		return val;
	}
	#endregion
	#region 6.String & DateTime

	/// <summary>
	/// Null and whitespace-only strings both count as empty.
	/// </summary>
	public static bool IsEmpty(string str)
	{
		return (str == null) || (str.Trim().Length == 0);
	}

	/// <summary>
	/// Drops the first character. Callers check for non-empty text first, because Substring(1) on
	/// "" throws.
	/// </summary>
	public static string Substring(string str)
	{
		return str.Substring(1);
	}

	public static string Substring(string str, int index)
	{
		return str.Substring(0, index);
	}

	/// <summary>
	/// Keeps maxLength-1 characters plus '…', so the result is exactly maxLength long. For example,
	/// "Clockwork" with 5 gives "Cloc…".
	/// </summary>
	public static string Ellipses(string str, int maxLength)
	{
		return (str.Length <= maxLength) ? str : Substring(str, maxLength - 1) + '…';
	}

	/// <summary>
	/// Inserts a space before an uppercase letter that follows a character that is neither a space
	/// nor uppercase. "ShowDate" becomes "Show Date" and "ShowTCP" becomes "Show TCP". Text that
	/// already contains a space is returned as is. The result is interned, so equal results share
	/// one instance.
	/// </summary>
	public static string GetSpacedString(string str)
	{
		if (str.IndexOf(' ') >= 0) return str;

		StringBuilder strBuilder = new StringBuilder(str.Length + 8);

		char prevChar = ' ', nextChar;
		foreach (char iChar in str)
		{
			nextChar = iChar;
			if ((prevChar != ' ') && Char.IsUpper(nextChar) && !Char.IsUpper(prevChar))
			{
				strBuilder.Append(' ');
			}
			strBuilder.Append(prevChar = nextChar);
		}

		return string.Intern(strBuilder.ToString());
	}

	/// <summary>
	/// Hour offset added by Now and Today. InSeconds, GetInTime and SetDate use the unshifted
	/// DateTime.Now.
	/// </summary>
	public static int ShiftHour;

	public static DateTime Today
	{
		get	{ return Now.Date; }
	}

	public static DateTime Now
	{
		get { return DateTime.Now.AddHours(ShiftHour); }
	}

	/// <summary>
	/// The array is laid out as the Win32 SYSTEMTIME structure: year, month, day of week, day,
	/// hour, minute, second, milliseconds.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("kernel32.dll")]
	static extern bool SetLocalTime(short[] systemTime);

	/// <summary>
	/// Changes only the date part of the system clock and keeps the current wall-clock time of day.
	/// </summary>
	public static void SetDate(DateTime date)
	{
		DateTime now = DateTime.Now;
		SetLocalTime(new short[] { (short)date.Year, (short)date.Month, (short)date.DayOfWeek, (short)date.Day,
			(short)now.Hour, (short)now.Minute, (short)now.Second, (short)now.Millisecond });
	}

	public static DateTime InSeconds(int secs)
	{
		return DateTime.Now.AddSeconds(secs);
	}

	public static DateTime GetInTime(int msec)
	{
		return DateTime.Now.AddMilliseconds(msec);
	}

	public static string ClockName = "";
	/// <summary>
	/// Builds " &lt;short time&gt;, &lt;long date&gt; " with a leading "Name. " instead of the
	/// space when requested. The time always uses the current culture, and only the date switches
	/// to the invariant culture. With nothing shown and no name the text is two spaces, which
	/// counts as empty and returns null.
	/// </summary>
	public static string GetDateTime(bool showTime, bool showDate, bool nameInTip, bool localized)
	{
		string str = (nameInTip && !IsEmpty(ClockName)) ? ClockName + ". " : " ";

		DateTime dateTime = Now;

		if (showTime)
		{
			str += dateTime.ToShortTimeString();
			if (showDate) str += ", ";
		}

		if (showDate)
		{
			CultureInfo culture = (localized ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture);
			str += dateTime.Date.ToString("D", culture.DateTimeFormat);
		}

		str += ' ';

		return IsEmpty(str) ? null : str;
	}

	#endregion
	#region 7.File, etc

	/// <summary>
	/// Prefers the known color whose index is clrKnown. Otherwise it scans all known colors for one
	/// with the same ARGB, so named colors keep their name, and falls back to a plain ARGB color.
	/// </summary>
	public static Color GetColor(int clrInt32, int clrKnown)
	{
		if (Enum.IsDefined(typeof(KnownColor), clrKnown))
		{
			return Color.FromKnownColor((KnownColor)clrKnown);
		}

		Array values = Enum.GetValues(typeof(KnownColor));
		foreach (KnownColor color in values)
		{
			Color clr = Color.FromKnownColor(color);
			if (clrInt32 == clr.ToArgb()) return clr;
		}

		return Color.FromArgb(clrInt32);
	}

	/// <summary>
	/// Creates a new pen only when it is missing or its color or width differs, and disposes the
	/// old one. Returns true when the reference was replaced.
	/// </summary>
	public static bool SetColor(ref Pen pen, Color color, int width)
	{
		if ((pen == null) || (pen.Color != color) || (pen.Width != width))
		{
			if (pen != null)
			{
				pen.Dispose();
			}

			pen = new Pen(color, width);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same replace-and-dispose rule as the pen overload, keyed on color only.
	/// </summary>
	public static bool SetColor(ref SolidBrush brush, Color color)
	{
		if ((brush == null) || (brush.Color != color))
		{
			if (brush != null)
			{
				brush.Dispose();
			}

			brush = new SolidBrush(color);
			return true;
		}
		return false;
	}

	public static void TestForFileFolder(string path)
	{
		TestForDirectory(Path.GetDirectoryName(path));
	}

	/// <summary>
	/// Creates the folder when missing and returns it for chaining.
	/// </summary>
	public static string TestForDirectory(string folder)
	{
		if (!Directory.Exists(folder))
		{
			Directory.CreateDirectory(folder);
		}

		return folder;
	}

	/// <summary>
	/// Compares case-insensitively with '/' turned into '\' and a trailing backslash added, then
	/// strips that many characters from the original name. For example, folder "C:/Clock" and name
	/// "c:\clock\a.wav" give "a.wav", while "C:\Clock2\x" is left unchanged.
	/// </summary>
	public static string RemoveFolderName(string name, string folder)
	{
		if (IsEmpty(folder) || IsEmpty(name)) return name;

		folder = folder.ToLower().Replace('/', '\\');
		if (!folder.EndsWith(@"\")) folder += '\\';

		if (name.ToLower().Replace('/', '\\').StartsWith(folder))
		{
			name = name.Remove(0, folder.Length);
		}

		return name;
	}

	/// <summary>
	/// Sets folder to the path's directory only when it has one, and returns the bare file name.
	/// </summary>
	public static string RemoveFolderName(string path, ref string folder)
	{
		string dir = Path.GetDirectoryName(path);
		if (!IsEmpty(dir)) folder = dir;

		return Path.GetFileName(path);
	}
	/// <summary>
	/// Existence caches, where E lists paths found and N lists paths not found. Entries are never
	/// removed and are keyed by exact string, so a result stays fixed for the process and different
	/// spellings are cached separately.
	/// </summary>
	static StringCollection filesE = new StringCollection();
	static StringCollection filesN = new StringCollection();

	static StringCollection foldersE = new StringCollection();
	static StringCollection foldersN = new StringCollection();

	static StringCollection filesInE = new StringCollection();
	static StringCollection filesInN = new StringCollection();

	/// <summary>
	/// True when the folder exists and holds at least one file or subfolder.
	/// </summary>
	public static bool FilesExistIn(string path)
	{
		if (filesInE.Contains(path))
		{
			return true;
		}

		if (filesInN.Contains(path))
		{
			return false;
		}

		bool result = DirectoryExists(path) && ((Directory.GetFiles(path).Length > 0) || (Directory.GetDirectories(path).Length > 0));

		if (result)
		{
			filesInE.Add(path);
		}
		else
		{
			filesInN.Add(path);
		}

		return result;
	}

	public static bool DirectoryExists(string path)
	{
		if (foldersE.Contains(path))
		{
			return true;
		}

		if (foldersN.Contains(path))
		{
			return false;
		}

		bool result = Directory.Exists(path);

		if (result)
		{
			foldersE.Add(path);
		}
		else
		{
			foldersN.Add(path);
		}

		return result;
	}

	/// <summary>
	/// Uses fileName alone when the folder is empty or the name is already rooted.
	/// </summary>
	public static bool FileExists(string folderName, string fileName)
   {
		return FileExists((IsEmpty(folderName) || Path.IsPathRooted(fileName)) ? fileName : Path.Combine(folderName, fileName));
	}

	/// <summary>
	/// Relative paths return false without touching the disk or the caches.
	/// </summary>
	public static bool FileExists(string path)
	{
		if (!Path.IsPathRooted(path))
		{
			return false;
		}

		if (filesE.Contains(path))
		{
			return true;
		}

		if (filesN.Contains(path))
		{
			return false;
		}

		bool result = File.Exists(path);

		if (result)
		{
			filesE.Add(path);
		}
		else
		{
			filesN.Add(path);
		}

		return result;
	}

	/// <summary>
	/// For a relative name with a folder, the search runs in this order. First, unless onlyIn is
	/// set, it walks up to the nearest existing folder. Then it checks that folder. If testIn is
	/// set, it searches each subfolder depth-first with onlyIn set. Finally, unless onlyIn is set,
	/// it searches the parent once with onlyIn set, which stops further climbing. For "bell.wav" in
	/// "C:\A\B" with both flags false, it checks C:\A\B\bell.wav and then C:\A\bell.wav. A rooted
	/// name is only checked for existence.
	/// </summary>
	public static string GetFileName(string fileName, string folderName, bool testIn, bool onlyIn)
	{
		if (!Path.IsPathRooted(fileName) && !IsEmpty(folderName))
		{
			if (!onlyIn)
			{
				for (;;)
				{
					if (DirectoryExists(folderName)) break;

					string dir = Path.GetDirectoryName(folderName);
					if (IsEmpty(dir)) break;

					folderName = dir;
				}
			}

			string path = Path.Combine(folderName, fileName);

			if (FileExists(path)) return path;

			if (testIn)
			{
				foreach (string dir in Directory.GetDirectories(folderName))
				{
					path = GetFileName(fileName, dir, testIn, true);
					if (path != null) return path;
				}
			}

			if (!onlyIn)
			{
				folderName = Path.GetDirectoryName(folderName);
				path = GetFileName(fileName, folderName, testIn, true);
				if (path != null) return path;
			}

			return null;
		}

		return FileExists(fileName) ? fileName : null;
	}

	/// <summary>
	/// Image lookups search subfolders and climb to the parent. Sound lookups check only the given
	/// folder.
	/// </summary>
	public static string GetImageFileName(string fileName, string folderName)
	{
		return GetFileName(fileName, folderName, imageExtensions, true, false);
	}

	public static string GetSoundFileName(string fileName, string folderName)
	{
		return GetFileName(fileName, folderName, mediaExtensions, false, true);
	}

	/// <summary>
	/// A name with a recognized extension is searched as given. Otherwise each extension is
	/// appended in table order and the first hit wins.
	/// </summary>
	public static string GetFileName(string fileName, string folderName, string[] exts, bool testIn, bool onlyIn)
	{
		if (Common.WithExtension(fileName))
		{
			return Common.GetFileName(fileName, folderName, testIn, onlyIn);
		}

		foreach (string ext in exts)
		{
			string str = Common.GetFileName(fileName + '.' + ext, folderName, testIn, onlyIn);
			if (str != null) return str;
		}

		return null;
	}

	/// <summary>
	/// All extensions seen during type initialization, lowercase and without the dot, used by
	/// GetTrueExtension.
	/// </summary>
	static string[] wholeExtensions;

	public static string[] imageExtensions;
	public static string[] mediaExtensions;

	public static string[] listsExtensions = new string[]{"m3u", "pls"};
	public static string[] innerExtensions = new string[]{"cfg", "prs"};

	public static string OpenFilter;
	public static string SndsFilter;
	public static string ImgsFilter;

	/// <summary>
	/// Runs once before the first use of Common. It takes registry class keys such as ".MP3" (as
	/// "mp3") and skips keys starting with "._" and one-letter extensions. Video extensions go only
	/// into the open filter, while audio and image extensions are also kept as tables.
	/// </summary>
	static Common()
	{
		StringCollection all   = new StringCollection();
		StringCollection audio = new StringCollection();
		StringCollection video = new StringCollection();
		StringCollection image = new StringCollection();

		RegistryKey classes = Microsoft.Win32.Registry.ClassesRoot;

		foreach (string item in classes.GetSubKeyNames())
		{
			if ((item.Length > 2) && (item[0] == '.') && (item[1] != '_'))
			{
				string extension = Common.Substring(item).ToLower();

				using (RegistryKey itemKey = classes.OpenSubKey(item, false))
				{
					string perceivedType = itemKey.GetValue("PerceivedType") as string;
					if (perceivedType == "audio") audio.Add(extension);
					if (perceivedType == "video") video.Add(extension);
					if (perceivedType == "image") image.Add(extension);
				}

				all.Add(extension);
			}
		}

		// Mono off Windows has no file classes in its registry: the system's MIME table tells the perceived types instead
		if (all.Count == 0 && File.Exists("/etc/mime.types"))
		{
			// Each line reads "type/subtype ext1 ext2 ...". The part before '/' gives the kind.
			// Comment lines and lines without extensions are skipped.
			foreach (string line in File.ReadAllLines("/etc/mime.types"))
			{
				string[] words = line.Split(new char[]{' ', '\t'}, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length < 2 || words[0].StartsWith("#")) continue;
				string perceivedType = words[0].Split('/')[0];
				for (int i = 1; i < words.Length; i++)
				{
					if (perceivedType == "audio") audio.Add(words[i]);
					if (perceivedType == "video") video.Add(words[i]);
					if (perceivedType == "image") image.Add(words[i]);
					all.Add(words[i]);
				}
			}
		}

		all.CopyTo(wholeExtensions = new string[all.Count], 0);

		audio.CopyTo(mediaExtensions = new string[audio.Count], 0);
		image.CopyTo(imageExtensions = new string[image.Count], 0);

		ImgsFilter = GetFilter("Изображения", image);
		SndsFilter = GetFilter(GetFilter("Мелодии", audio), "Списки проигрывания|*.m3u;*.pls");

		// OpenFilter lists, in order: documents, programs, images, video, melodies, play lists and
		// all files.
		OpenFilter = GetFilter(GetFilter(GetFilter("Документы|*.doc;*.docx;*.djvu;*.epub;*.fb2;*.pdf;*.rtf;*.txt;*.chm;*.htm;*.html;*.mhtml;*.xhtml;*.xps", GetFilter("Программы|*.exe;*.lnk", ImgsFilter)), GetFilter("Видео", video)), GetFilter(SndsFilter, "Всё что есть|*.*"));
	}

	/// <summary>
	/// Dialog filters are description|pattern pairs joined by '|', so chaining calls appends more
	/// pairs.
	/// </summary>
	public static string GetFilter(string prev, string next)
	{
		return prev + '|' + next;
	}

	/// <summary>
	/// Builds "*.a;*.b" from the collection. An empty collection yields "name|" with an empty
	/// pattern.
	/// </summary>
	public static string GetFilter(string name, StringCollection exts)
	{
		StringBuilder str = new StringBuilder();

		foreach (string ext in exts)
		{
			if (str.Length != 0)
			{
				str.Append(';');
			}
			str.AppendFormat("*.{0}", ext);
		}

		return GetFilter(name, str.ToString());
	}

	/// <summary>
	/// Array.IndexOf compares with Equals, which for strings is case-sensitive, hence the lowercase
	/// extension tables.
	/// </summary>
	public static bool HasIn(Array array, object item)
	{
		return (Array.IndexOf(array, item) >= 0);
	}

	public static bool IsFileKindOf(string fileName, string[] extensions)
	{
		return HasIn(extensions, GetExtension(fileName));
	}

	/// <summary>
	/// Lowercase extension without the dot, or "" when there is none.
	/// </summary>
	public static string GetExtension(string fileName)
	{
		string str = Path.GetExtension(fileName).ToLower();

		return !IsEmpty(str) ? Common.Substring(str) : "";
	}

	public static bool IsInnerFile(string fileName)
	{
		return IsFileKindOf(fileName, innerExtensions);
	}

	public static bool IsMediaFile(string fileName)
	{
		return IsFileKindOf(fileName, mediaExtensions);
	}

	public static bool IsImageFile(string fileName)
	{
		return IsFileKindOf(fileName, imageExtensions);
	}

	public static bool IsPlayList(string fileName)
	{
		return IsFileKindOf(fileName, listsExtensions);
	}

	public static bool IsProperties(string fileName)
	{
		return GetExtension(fileName) == "prs";
	}

	public static bool WithExtension(string fileName)
	{
		return !IsEmpty(GetTrueExtension(fileName));
	}

	public static string TestIconExt(string name)
	{
		return AddFileNameExt(name, "ico");
	}

	public static string TestSchemeExt(string name)
	{
		return AddFileNameExt(name, "cfg");
	}

	public static string TestProgramExt(string name)
	{
		return AddFileNameExt(name, "exe");
	}

	public static string TestPlayListExt(string name)
	{
		return AddFileNameExt(name, "m3u");
	}

	public static string TestPropertiesExt(string name)
	{
		return AddFileNameExt(name, "prs");
	}

	public static string TestExtension(string ext)
	{
		return (ext[0] != '.') ? '.' + ext : ext;
	}

	/// <summary>
	/// Returns an extension only if it is cfg or prs or appears in wholeExtensions. So "alarm.v2"
	/// counts as having no extension, while "clock.cfg" keeps "cfg".
	/// </summary>
	public static string GetTrueExtension(string fileName)
	{
		string ext = GetExtension(fileName);

		return (IsEmpty(ext) || (!IsInnerFile(fileName) && !HasIn(wholeExtensions, ext))) ? "" : ext;
	}

	/// <summary>
	/// Strips the first extension from exts that matches. If more than one sibling with a listed
	/// extension exists on disk, the full name is kept. For example, "song.mp3" with song.mp3 and
	/// song.wav both present returns "song.mp3".
	/// </summary>
	public static string RemoveFileNameExt(string name, string[] exts)
	{
		string path = name;

		int count = 0;

		foreach (string ext in exts)
		{
			if ((path = RemoveFileNameExt(name, ext)) != name) break;
		}

		foreach (string ext in exts)
		{
			if (File.Exists(path + TestExtension(ext))) count++;
		}

		return (count > 1) ? name : path;
	}

	/// <summary>
	/// Compares case-insensitively and cuts at the last dot.
	/// </summary>
	public static string RemoveFileNameExt(string name, string ext)
	{
		return (string.Compare(Path.GetExtension(name), TestExtension(ext), true) == 0) ? name.Substring(0, name.LastIndexOf('.')) : name;
	}

	/// <summary>
	/// Appends the extension only when the name lacks a recognized one, so "night" becomes
	/// "night.cfg" and "night.cfg" stays as it is.
	/// </summary>
	static string AddFileNameExt(string name, string ext)
	{
		return WithExtension(name) ? name : name + TestExtension(ext);
	}

	#endregion
	#region 8.SaveLoad

	/// <summary>
	/// A rooted fileName is split and overrides folder, and the initial folder is created if
	/// missing. On OK both references receive the chosen path. Cancel or any exception returns
	/// false, though the split may already have changed them. The dialog is disposed in all cases.
	/// </summary>
	public static bool OpenSaveFile(bool open, ref string folder, string filter, ref string fileName, string title)
	{
		FileDialog fileDialog = null;

		try
		{
			fileDialog = open ? (FileDialog)new OpenFileDialog() : (FileDialog)new SaveFileDialog();

			if (filter != null) fileDialog.Filter = filter;
			if (title  != null) fileDialog.Title = title;

			if (!IsEmpty(fileName) && Path.IsPathRooted(fileName))
			{
				folder   = System.IO.Path.GetDirectoryName(fileName);
				fileName = System.IO.Path.GetFileName(fileName);
			}

			fileDialog.FileName = fileName;
			
			if (!IsEmpty(folder))
			{
				fileDialog.InitialDirectory = TestForDirectory(folder);
			}

			if (fileDialog.ShowDialog(Program.MainForm) == DialogResult.OK)
			{
				folder = Path.GetDirectoryName(fileName = fileDialog.FileName);
				return true;
			}
		}
		catch {}
		finally
		{
			if (fileDialog != null) fileDialog.Dispose();
		}

		return false;
	}

	/// <summary>
	/// Creates the folder and overwrites the file as UTF-8. The optional first line "Russian" is
	/// the marker LoadStrings checks. With grouped set, a blank line precedes every line starting
	/// with "[", including the first one. Write errors are swallowed.
	/// </summary>
	public static void SaveStrings(string filePath, StringCollection strings, bool saveLanguage, bool grouped)
	{
		TestForFileFolder(filePath);

		StreamWriter stream = null;

		try
		{
			stream = new StreamWriter(filePath, false, Encoding.UTF8);

			if (saveLanguage)
			{
				stream.Write("Russian" + Environment.NewLine);
			}

			foreach (string line in strings)
			{
				if (grouped && line.StartsWith("["))
				{
					stream.Write(Environment.NewLine);
				}
				stream.Write(line + Environment.NewLine);
			}
		}
		catch {}
		
		if (stream != null) stream.Close();
	}

	/// <summary>
	/// A wrong marker line shows a message and returns false with strings untouched. A missing or
	/// unreadable file also returns false, because Clear runs only after opening succeeds. Without
	/// testLanguage, a marker line is loaded as an ordinary entry.
	/// </summary>
	public static bool LoadStrings(string filePath, StringCollection strings, bool testLanguage)
	{
		TestForFileFolder(filePath);

		StreamReader stream = null;

		try
		{
			stream = new StreamReader(filePath, Encoding.UTF8);

			if (testLanguage && (stream.ReadLine() != "Russian"))
			{
				InfoForm.Show("Неверный язык");
				return false;
			}
	
			strings.Clear();

			string line = "";
			while ((line = stream.ReadLine()) != null)
			{
				strings.Add(line);
			}
		}
		catch
		{
			return false;
		}
		finally
		{
			if (stream != null) stream.Close();
		}

		return true;
	}
}
#endregion
