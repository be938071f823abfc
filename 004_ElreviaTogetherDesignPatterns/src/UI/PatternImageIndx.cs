/*
 * Image indices: closed folder 0, open folder 1, pattern 2, and pattern off 3.
 */
namespace Elrevia.Together.DesignPatterns.UI
{
	internal enum PatternImageIndx
	{
		ClosedFolder = 0,
		OpenFolder,
		Pattern,
		PatternOff
	}
}
