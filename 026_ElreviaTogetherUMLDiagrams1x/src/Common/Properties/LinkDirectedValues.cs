/*
 * Gives three internal link-direction values under 'link.directed.': automatic, directed and
 * undirected.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Properties
{
	internal struct LinkDirectedValues 
	{
		public const string AUTOMATIC = "link.directed.automatic";
		public const string DIRECTED = "link.directed.directed";
		public const string UNDIRECTED = "link.directed.undirected";
	}
}
