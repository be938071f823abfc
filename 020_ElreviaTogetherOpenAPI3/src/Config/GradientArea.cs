/*
 * Three gradient areas numbered 1 to 3; EVERYTHING_BUT_BACKGROUND equals CaptionAndCompartments,
 * and zero names none.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum GradientArea
	{
		WholeShape = 1,
		Caption = 2,
		CaptionAndCompartments = 3,
		WHOLE_SHAPE = WholeShape,
		CAPTION = Caption,
		EVERYTHING_BUT_BACKGROUND = CaptionAndCompartments,
	}
}
