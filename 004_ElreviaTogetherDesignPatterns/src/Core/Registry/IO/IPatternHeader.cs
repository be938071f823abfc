/*
 * Contract for loading a pattern header file and reading its properties and version.
 */
namespace Elrevia.Together.DesignPatterns.Core.Registry.IO
{
	internal interface IPatternHeader
	{
		bool Load(string sFileName);
		string GetProperty(string sName);
		long GetVersion();
	}
}
