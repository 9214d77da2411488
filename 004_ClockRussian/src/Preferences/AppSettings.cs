/*
 * Reads three appSettings keys. The flags are true only for the exact lowercase value "true", and
 * DataFolder defaults to "Russian" when the key is missing.
 */
using System.Configuration;

/// <summary>
/// Где хранятся данные (appSettings в Watch.exe.config)
/// </summary>
internal static class AppSettings
{
	public static bool InRemovable
	{
		get { return ConfigurationManager.AppSettings["InRemovable"] == "true"; }
	}

	public static bool InDocuments
	{
		get { return ConfigurationManager.AppSettings["InDocuments"] == "true"; }
	}

	public static string DataFolder
	{
		get { return ConfigurationManager.AppSettings["DataFolder"] ?? "Russian"; }
	}
}
