/// <summary>
/// Defines byte codes from Nothing at 0 through 9, where LastReason shares HideOnClose's value as
/// the highest code; being abstract, the class itself cannot be instantiated.
/// </summary>
abstract class Reason
{
	public const byte Nothing = 0;
	public const byte HelpBackColor = 1;
	public const byte HelpTextColor = 2;
	public const byte ViewBackColor = 3;
	public const byte ViewTextColor = 4;
	public const byte LineBackColor = 5;
	public const byte LineTextColor = 6;
	public const byte PrefViewFont = 7;
	public const byte ShowHelpPane = 8;
	public const byte HideOnClose = 9;
	public const byte LastReason = 9;

	protected Reason()
	{
	}
}
