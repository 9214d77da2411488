/*
 * Saves and restores the public instance fields of a settings object to a binary file by
 * reflection, and supplies the per-user and program paths those files live in. Save writes a
 * version byte and the tag "Rus", then each field in the order GetFields yields them, base classes
 * first. Load reads the same header and walks the same field list, so both rely on that order
 * matching and on each type case writing and reading the same values. Config adds the stored
 * fields and a static constructor that computes every path once before any static member is used.
 */
using System;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections;
using System.Globalization;

[StructLayout(LayoutKind.Sequential)]
internal abstract class ConfigBase
	{
	/// <summary>
	/// Load rejects a file whose leading byte differs from this value; a derived class can override
	/// it to give its own format a separate number.
	/// </summary>
	protected virtual byte CurrentVersion
		{ get { return 10; } }

	/// <summary>
	/// Builds the type chain from the most derived type up to, but not including, object, then
	/// walks it backwards so base-class fields come first. Only public instance fields are taken,
	/// so static paths and properties are never stored; for Config the list is ConfigBase's fields
	/// (none) followed by Config's colors, font, flags and bounds.
	/// </summary>
	private ArrayList GetFields()
		{
		Type type = GetType();
		ArrayList typeTree = new ArrayList();
		ArrayList fieldTree = new ArrayList();

		// list types
		do { typeTree.Add(type);
			type = type.BaseType;
			}
		while (type != typeof(object));

		// collect declared fields, base types first
		for (int i = typeTree.Count - 1; i >= 0; i--)
			fieldTree.AddRange(
				((Type)typeTree[i]).GetFields(
				BindingFlags.DeclaredOnly |
				BindingFlags.Public |
				BindingFlags.Instance));
		return fieldTree;
		}
	/// <summary>
	/// Returns false when the file is missing or its header doesn't match. Otherwise it returns
	/// true even if an exception stops reading midway, leaving the fields already read set and the
	/// rest at their prior values.
	/// </summary>
	public bool Load(string filePath)
		{
		if (!File.Exists(filePath = Common.TestSchemeExt(filePath)))
			return false;

		bool loadedOK = true;
		bool failed = false;
		// Becomes true only when the tag matched, which is what lets a file with the right tag but
		// a different version be deleted below.
		bool reading = false;
		FileReader rdr = null;

		try
			{
			rdr = new FileReader(filePath);

			byte version = rdr.ReadByte();
			reading = (rdr.ReadString() == "Rus");

			// A wrong version or tag jumps straight to the catch with loadedOK false, so no field
			// is touched.
			if (version != CurrentVersion || !reading)
				{
				loadedOK = false;
				throw new Exception();
				}

			IEnumerator enm = GetFields().GetEnumerator();

			while (enm.MoveNext())
				{
				FieldInfo field = (FieldInfo)enm.Current;
				Type fieldType = field.FieldType;

				// Once the reader reports it can no longer read, the remaining fields keep their
				// current values.
				if (!rdr.CanRead)
					break;

				// Enums are read as their underlying integer and converted back. An enum with any
				// other underlying type reads nothing, just as Save writes nothing for it, so the
				// stream stays aligned.
				if (fieldType.IsEnum)
					{
					switch (Enum.GetUnderlyingType(
						fieldType).Name)
						{
						case "Int64":
							field.SetValue(this,
								Enum.ToObject(
								fieldType,
								rdr.ReadInt64()));
							break;
						case "Int32":
							field.SetValue(this,
								Enum.ToObject(
								fieldType,
								rdr.ReadInt32()));
							break;
						case "Int16":
							field.SetValue(this,
								Enum.ToObject(
								fieldType,
								rdr.ReadInt16()));
							break;
						case "Byte":
							field.SetValue(this,
								Enum.ToObject(
								fieldType,
								rdr.ReadByte()));
							break;
						}
					continue;
					}
				switch (fieldType.Name)
					{
					case "Boolean":
						field.SetValue(
							this, rdr.ReadBoolean());
						break;
					case "Decimal":
						field.SetValue(
							this, rdr.ReadDecimal());
						break;
					case "String":
						field.SetValue(
							this, rdr.ReadString());
						break;
					case "Double":
						field.SetValue(
							this, rdr.ReadDouble());
						break;
					case "Single":
						field.SetValue(
							this, rdr.ReadSingle());
						break;
					case "Int64":
						field.SetValue(
							this, rdr.ReadInt64());
						break;
					case "Int32":
						field.SetValue(
							this, rdr.ReadInt32());
						break;
					case "Int16":
						field.SetValue(
							this, rdr.ReadInt16());
						break;
					case "Byte":
						field.SetValue(
							this, rdr.ReadByte());
						break;
					case "Char":
						field.SetValue(
							this, rdr.ReadChar());
						break;
					case "DateTime":
						field.SetValue(this,
							DateTime.FromFileTime(
							rdr.ReadInt64()));
						break;
					case "TimeSpan":
						field.SetValue(this,
							TimeSpan.FromTicks(
							rdr.ReadInt64()));
						break;
					case "Size":
						field.SetValue(this,
							new Size(
							rdr.ReadInt32(),
							rdr.ReadInt32()));
						break;
					case "Point":
						field.SetValue(this,
							new Point(
							rdr.ReadInt32(),
							rdr.ReadInt32()));
						break;
					case "Rectangle":
						field.SetValue(this,
							new Rectangle(
							rdr.ReadInt32(),
							rdr.ReadInt32(),
							rdr.ReadInt32(),
							rdr.ReadInt32()));
						break;
					case "Color":
						field.SetValue(this,
							Common.GetColor(
							rdr.ReadInt32(),
							rdr.ReadInt32()));
						break;
					case "Font":
						string name = rdr.ReadString();
						float size = rdr.ReadSingle();
						// All three font values are always read to stay in step with the stream.
						FontStyle style = (FontStyle)rdr.ReadInt32();

						// The font is replaced only when the name is longer than four characters
						// and the size is above 5. For example, "Arial" at 9 is applied, while an
						// empty name leaves the default font.
						if (name.Length > 4 && size > 5)
							field.SetValue(this,
								new Font(name, size, style));
						break;
					case "CultureInfo":
						field.SetValue(this,
							new CultureInfo(
							rdr.ReadInt32()));
						break;
					case "InputLanguage":
						field.SetValue(this,
							InputLanguage.FromCulture(
							new CultureInfo(
							rdr.ReadInt32())));
						break;
					// Unknown types consume no bytes, matching Save's default case.
					default:
						// unknown type
						break;
					}
				}
			}
		catch
			{
			failed = true;
			}
		finally
			{ if (rdr != null) rdr.Close(); }

		// After a failure the file is deleted in two cases: the tag matched but the version did
		// not, or the header was fine but reading failed and the file is named Default. A wrong
		// tag leaves the file alone.
		if (failed)
			if (!loadedOK && reading)
				File.Delete(filePath);
			else
				if (loadedOK &&
					Path.GetFileNameWithoutExtension(
					filePath) == "Default")
					File.Delete(filePath);

		return loadedOK;
		}
	/// <summary>
	/// Writes the same header and field sequence that Load reads; any exception is swallowed and
	/// the writer is still closed.
	/// </summary>
	public void Save(string filePath)
		{
		FileWriter wtr = null;
		filePath = Common.TestSchemeExt(filePath);

		try
			{
			wtr = new FileWriter(filePath);
			wtr.Write(CurrentVersion);
			wtr.Write("Rus");
			IEnumerator enm = GetFields().GetEnumerator();

			while (enm.MoveNext())
				{
				FieldInfo field = (FieldInfo)enm.Current;
				Type fieldType = field.FieldType;
				object value = field.GetValue(this);

				// Enums are written by their underlying type, so the switch below treats them like
				// plain integers.
				if (fieldType.IsEnum)
					fieldType = Enum.GetUnderlyingType(
						fieldType);

				switch (fieldType.Name)
					{
					case "String":
						// A null string is stored as an empty one, so after Load the field is
						// never null.
						wtr.Write(value == null ? "" : (string)value);
						break;
					case "Boolean":
						wtr.Write((bool)value);
						break;
					case "Decimal":
						wtr.Write((decimal)value);
						break;
					case "Double":
						wtr.Write((double)value);
						break;
					case "Single":
						wtr.Write((float)value);
						break;
					case "Int64":
						wtr.Write((Int64)value);
						break;
					case "Int32":
						wtr.Write((Int32)value);
						break;
					case "Int16":
						wtr.Write((Int16)value);
						break;
					case "Byte":
						wtr.Write((byte)value);
						break;
					case "Char":
						wtr.Write((char)value);
						break;
					case "DateTime":
						// Stored as a file time and restored with FromFileTime, which gives local
						// time.
						wtr.Write(((DateTime)value).ToFileTime());
						break;
					case "TimeSpan":
						wtr.Write(((TimeSpan)value).Ticks);
						break;
					case "Size":
						wtr.Write(((Size)value).Width);
						wtr.Write(((Size)value).Height);
						break;
					case "Point":
						wtr.Write(((Point)value).X);
						wtr.Write(((Point)value).Y);
						break;
					case "Rectangle":
						Rectangle r = (Rectangle)value;
						wtr.Write(r.X); wtr.Write(r.Y);
						wtr.Write(r.Width); wtr.Write(r.Height);
						break;
					case "Color":
						Color c = (Color)value;
						// Both the ARGB value and the known-color number are stored, and Load
						// passes both to Common.GetColor.
						wtr.Write(c.ToArgb());
						wtr.Write((Int32)c.ToKnownColor());
						break;
					case "Font":
						Font f = (Font)value;
						wtr.Write(f.Name);
						wtr.Write(f.Size);
						wtr.Write((Int32)f.Style);
						break;
					case "CultureInfo":
						wtr.Write(((CultureInfo)value).LCID);
						break;
					case "InputLanguage":
						wtr.Write(((InputLanguage)value).Culture.LCID);
						break;
					default:
						break; // unknown type
					}
				}
			}
		catch
			{
			}
		finally
			{
			if (wtr != null) wtr.Close();
			}
		}
	}
/// <summary>
/// Its public instance fields, in declaration order, form the stored layout after the header: six
/// colors, the font, five flags, then PreferencesBounds. Adding or reordering fields shifts that
/// layout, and older files still pass the version check unless CurrentVersion changes.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal class Config : ConfigBase
	{
	/// <summary>
	/// UserAppDataPath depends on AppSettings.InDocuments, which picks either a subfolder of the
	/// documents scheme folder or the parent of the application's user data folder. All the
	/// InUserAppData paths below are built from it, so it must be assigned first.
	/// </summary>
	static Config()
		{
		ApplicationPath = Path.GetDirectoryName(
			Application.ExecutablePath);
		UserCmnDataPath = Environment.GetFolderPath(
			Environment.SpecialFolder.Personal);
		UserPrgDataPath = Path.Combine(
			UserCmnDataPath, "Clock Schemes");
		UserAppDataPath = AppSettings.InDocuments ?
			Path.Combine(UserPrgDataPath, AppSettings.DataFolder) :
			Path.GetDirectoryName(Application.UserAppDataPath);
		AlarmBoundsPath = InUserAppData(
			"AlarmBounds" + Program.FontsSuffix + ".cfg");
		DefaultPrefPath = InUserAppData(
			"PreferencesRus" + Program.FontsSuffix);
		PreferencesPath = InUserAppData(
			"PreferencesRus" + Program.FontsSuffix);
		SetSchemesPath = InUserAppData(
			"SchemesRus");
		UserImageFolder = InUserAppData(
			"Russian");
		ComnSchemesPath = Path.Combine(
			ApplicationPath, "Clock Schemes");
		UserSchemesPath = Path.Combine(
			UserPrgDataPath, "Russian");
		Common.TestForDirectory(UserSchemesPath);
		Common.TestForDirectory(UserImageFolder);
		}
	public Color helpBackColor = Color.BlanchedAlmond;
	public Color helpTextColor = Color.Maroon;
	public Color viewBackColor = Color.White;
	public Color viewTextColor = Color.Black;
	public Color lineBackColor = Color.AntiqueWhite;
	public Color lineTextColor = Color.SaddleBrown;
	public Font prefViewFont =
		new Font("Tahoma", 9.0f);
	public bool setPrefFont = false;

	public bool hideOnClose    = true;
	public bool showHelpPane   = true;
	public bool closedGroups   = true;
	public bool prefByEscape   = true;
	public Rectangle PreferencesBounds;
	public static string ApplicationPath;
	public static string UserCmnDataPath;
	public static string UserPrgDataPath;
	public static string UserAppDataPath;
	public static string AlarmBoundsPath;
	public static string DefaultPrefPath;
	public static string PreferencesPath;
	public static string SetSchemesPath;
	public static string UserImageFolder;
	public static string ComnSchemesPath;
	public static string UserSchemesPath;
	/// <summary>
	/// Includes a non-zero Common.ShiftHour with its sign in the name: 3 gives AlarmInfos+3.dat, -2
	/// gives AlarmInfos-2.dat and 0 gives AlarmInfos.dat, all inside UserAppDataPath.
	/// </summary>
	public static string AlarmInfosPath
		{
		get {
			string fileName = "AlarmInfos";

			if (Common.ShiftHour != 0)
				{
				if (Common.ShiftHour > 0)
					fileName += "+";

				fileName += Common.ShiftHour.ToString();
				}
			fileName += ".dat";

			return InUserAppData(fileName);
			}
		}
	public static string InUserAppData(string subName)
		{ return Path.Combine(UserAppDataPath, subName); }
	}
