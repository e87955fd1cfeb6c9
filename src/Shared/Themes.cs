/*
 * Lists three theme choices: black, silver and blue.
 */
namespace SyroMex
{
	public enum ThemeSelection
	{
		EBlack,
		ESilver,
		EBlue
	}
}
