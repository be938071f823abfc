/*
 * Gives three internal link-type values under 'link.type.': association, aggregation and
 * composition.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Properties
{
	internal struct LinkTypeValues 
	{
		public const string ASSOCIATION = "link.type.association";
		public const string AGGREGATION = "link.type.aggregation";
		public const string COMPOSITION = "link.type.composition";
	}
}
