/*
 * Fixed clue values: 0 for none, 10–99999 for brackets, 100000 for a life-line tail.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{

	internal class VerticalClue
	{
		internal static readonly int NULL_CLUE = 0;
		internal static readonly int BRACKET_MIN_CLUE = 10;
		internal static readonly int BRACKET_MAX_CLUE = 99999;
		internal static readonly int LIFE_LINE_TAIL_CLUE = 100000;
	}
}
