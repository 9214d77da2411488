/*
 * Central setters for preference fields. Each one adjusts the incoming value, assigns it, and
 * reports a change through the AcceptChanges delegate with a reason code. Most setters go through
 * Set, which assigns and reports only when the value really differs. The file-name setters that
 * take a reason always report, while the folder-only overloads never report. Value rules such as
 * ranges, trimming, defaults and stripped folders are applied before the comparison, so an input
 * that normalises to the current value causes no notification.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

/// <summary>
/// Общее для предпочтений: установка значения с проверкой и уведомление о причине изменения
/// </summary>
internal class PreferencesBase
{
	public static Config config;
	public static AcceptChanges AcceptChanges;

	/// <summary>
	/// With no AcceptChanges delegate attached, changes are assigned silently.
	/// </summary>
	static void Changed(byte reason)
	{
		if (AcceptChanges != null) AcceptChanges(reason);
	}

	static void Set<T>(ref T target, T value, byte reason)
	{
		// object.Equals compares boxed values, so enums, structs and strings compare by value.
		if (!Equals(target, value))
		{
			target = value;
			Changed(reason);
		}
	}

	public static void SetInt32(ref int target, int value, int min, int max, byte reason)
	{
		// The value passes through Common.ValidateValue with the bounds before the comparison, so
		// only the validated value is stored and compared.
		Set(ref target, Common.ValidateValue(value, min, max), reason);
	}
	public static void SetInt32(ref int target, int value, int min, int max)
	{
		// Reason.Nothing is still reported to AcceptChanges when the value changes.
		SetInt32(ref target, value, min, max, Reason.Nothing);
	}
	public static void SetInt32(ref int target, int value, byte reason)
	{
		Set(ref target, value, reason);
	}
	public static void SetByte(ref byte target, byte value, byte min, byte max, byte reason)
	{
		Set(ref target, Common.ValidateValue(value, min, max), reason);
	}
	public static void SetOpacity(ref double target, double value, byte reason)
	{
		Set(ref target, Common.ValidateValue(value, 0.0, 1.0), reason);
	}
	public static void SetTimeSpan(ref TimeSpan target, TimeSpan value, byte reason)
	{
		Set(ref target, value, reason);
	}
	public static void SetSize(ref Size target, Size value, byte reason)
	{
		Set(ref target, value, reason);
	}

	public static void SetColor(ref Color target, Color value, byte reason)
	{
		SetColor(ref target, value, false, reason);
	}
	/// <summary>
	/// Transparent - только если allowTransparent
	/// </summary>
	public static void SetColor(ref Color target, Color value, bool allowTransparent, byte reason)
	{
		// A transparent colour is dropped without notice when it is not allowed, and the old
		// colour stays.
		if (value == Color.Transparent && !allowTransparent) return;
		Set(ref target, value, reason);
	}
	public static void SetFont(ref Font target, Font value, byte reason)
	{
		// Notifies only when Common.SetFont reports a change.
		if (Common.SetFont(ref target, value)) Changed(reason);
	}
	public static void SetFont(ref Font target, Font value)
	{
		SetFont(ref target, value, Reason.Nothing);
	}
	public static void SetString(ref string target, string value, string defaultValue, byte reason)
	{
		// An empty value becomes the default; any other value is trimmed. In the overload below,
		// null becomes "" and nothing is trimmed.
		Set(ref target, Common.IsEmpty(value) ? defaultValue : value.Trim(), reason);
	}
	public static void SetString(ref string target, string value, byte reason)
	{
		Set(ref target, value == null ? "" : value, reason);
	}

	public static void SetAlarmDays(ref AlarmDays target, AlarmDays value, byte reason) { Set(ref target, value, reason); }
	public static void SetClearPast(ref ClearPast target, ClearPast value, byte reason) { Set(ref target, value, reason); }
	public static void SetAlignment(ref Alignment target, Alignment value, byte reason) { Set(ref target, value, reason); }
	public static void SetBorderType(ref BorderType target, BorderType value, byte reason) { Set(ref target, value, reason); }
	public static void SetButtonStyle(ref ButtonStyle target, ButtonStyle value, byte reason) { Set(ref target, value, reason); }
	public static void SetFormBorder(ref FormBorder target, FormBorder value, byte reason) { Set(ref target, value, reason); }
	public static void SetDrawType(ref DrawType target, DrawType value, byte reason) { Set(ref target, value, reason); }
	public static void SetIconDraw(ref IconDraw target, IconDraw value, byte reason) { Set(ref target, value, reason); }
	public static void SetIconDrawType(ref IconDrawType target, IconDrawType value, byte reason) { Set(ref target, value, reason); }
	public static void SetGradientMode(ref GradientMode target, GradientMode value, byte reason) { Set(ref target, value, reason); }
	public static void SetFillDigits(ref FillDigits target, FillDigits value, byte reason) { Set(ref target, value, reason); }
	public static void SetDigitalMode(ref DigitalMode target, DigitalMode value, byte reason) { Set(ref target, value, reason); }
	public static void SetWhatTheName(ref WhatTheName target, WhatTheName value, byte reason) { Set(ref target, value, reason); }
	public static void SetCulture(ref Culture target, Culture value, byte reason) { Set(ref target, value, reason); }
	public static void SetCultureInfo(ref CultureInfo target, CultureInfo value, byte reason)
	{
		// A null culture is ignored, and the current one stays.
		if (value != null) Set(ref target, value, reason);
	}
	/// <summary>
	/// Только код клавиши, без Ctrl, Alt, Shift
	/// </summary>
	public static void SetUsedKeyCode(ref Keys target, Keys value, byte reason)
	{
		// Masking with KeyCode strips the modifiers, so Ctrl+F5 is stored as F5.
		Set(ref target, value & Keys.KeyCode, reason);
	}

	/// <summary>
	/// Имя файла без каталога folder и без расширения ext; причина сообщается всегда - по ней файл загружается или сохраняется
	/// </summary>
	public static void SetFileName(ref string target, string value, string defaultName, string folder, string ext, bool open, byte reason)
	{
		// Always assigns and always notifies, even when the name is unchanged, because the reason
		// itself triggers the load or save.
		target = Common.IsEmpty(value) ? defaultName : Common.RemoveFileNameExt(Common.RemoveFolderName(value.Trim(), folder), ext);
		Changed(reason);
	}
	/// <summary>
	/// Имя файла в target, его каталог в folderField
	/// </summary>
	public static void SetFileName(ref string target, string value, string defaultName, string folder, string ext, ref string folderField)
	{
		// Fills folderField from the given path's folder and reports no change.
		target = Common.IsEmpty(value) ? defaultName : Common.RemoveFileNameExt(Common.RemoveFolderName(value.Trim(), ref folderField), ext);
	}
	public static void SetImageName(ref string target, string imageFile, string defaultName, string imagesFolder, ref string folderField, byte reason)
	{
		string folder = folderField;
		// An empty imageFile gives the default name and keeps the current folder. Otherwise the
		// folder is taken from the path.
		string name = Common.IsEmpty(imageFile) ? defaultName : Common.RemoveFolderName(imageFile.Trim(), ref folder);
		// The folder is then stored relative to imagesFolder.
		folder = Common.RemoveFolderName(folder, imagesFolder);
		// Notifies when either the name or the folder differs, so moving the same file name to
		// another folder still counts as a change.
		if (name != target || folder != folderField)
		{
			target = name;
			folderField = folder;
			Changed(reason);
		}
	}
	public static void SetSoundName(ref string target, string value, string defaultName, string folder, byte reason)
	{
		Set(ref target, Common.IsEmpty(value) ? defaultName : Common.RemoveFolderName(value.Trim(), folder), reason);
	}
	public static void SetFolderName(ref string target, string value, string baseFolder, string defaultName)
	{
		// Stores the folder relative to baseFolder, or defaultName when the value is empty,
		// without notifying.
		target = Common.IsEmpty(value) ? defaultName : Common.RemoveFolderName(value.Trim(), baseFolder);
	}
}
