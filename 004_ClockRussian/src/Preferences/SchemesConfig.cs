using System;
using System.Runtime.InteropServices;

/// <summary>
/// Схемы: какие загружать, сохранять, чередовать и в каком каталоге
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal class SchemesConfig : ConfigBase
{
	public string LoadScheme = "Default";
	public string SaveScheme = "Clock";
	public string RotateName = "Week";
	public string LoadProprs = "Selected";
	public string SaveProprs = "Selected";
	public string PropersFolder = Config.UserSchemesPath;
	public bool SecondMenu = true;
	public bool UserSchemes = false;
	public bool RotateSchemes = false;

	/// <summary>
	/// Частный (пользовательский) или общий каталог схем
	/// </summary>
	public string SchemesFolder
	{
		get { return UserSchemes ? Config.UserSchemesPath : Config.ComnSchemesPath; }
		set { UserSchemes = string.Compare(value, Config.ComnSchemesPath, true) != 0; }
	}
}
