/*
 * Names the three link-type actions with '$link_type.' keys; LinkTypeActionPriorities ranks them
 * under the same constant names.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Actions
{
	public struct LinkTypeAction 
	{
		public const string AGGREGATION = "$link_type.aggregation";
		public const string COMPOSITION = "$link_type.composition";
		public const string ASSOCIATION = "$link_type.association";
	}
}
