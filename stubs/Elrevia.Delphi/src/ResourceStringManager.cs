// Stand-in for the host IDE's Elrevia.Globalization.ResourceStringManager: the parser's error texts
// come from the assembly's "parser.ResourceStrings" resources.
using System.Reflection;
using System.Resources;

namespace Elrevia.Globalization
{
	[System.Serializable]
	public class ResourceStringManager : ResourceManager
	{
		public ResourceStringManager(string baseName, Assembly assembly) : base(baseName, assembly)
		{
		}

		/// <summary>The host sets its resource locale from the IDE's UI language; the stand-in's resources have one locale.</summary>
		public static void InitLocale()
		{
		}
	}
}
