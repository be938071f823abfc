/*
 * Ranks the link-type actions 1, 2 and 3: aggregation, composition, association.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Actions
{
	internal struct LinkTypeActionPriorities
	{
		public const int AGGREGATION = 1;
		public const int COMPOSITION = 2;
		public const int ASSOCIATION = 3;
	}
}
