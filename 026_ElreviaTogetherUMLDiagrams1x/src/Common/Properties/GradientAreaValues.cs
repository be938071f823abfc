/*
 * Lists three gradient-area choices as 'GradientArea.' values: the whole shape, the caption alone,
 * or the caption with its compartments.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Properties
{
	public struct GradientAreaValues
	{
		public const string WHOLE_SHAPE = "GradientArea.WholeShape";
		public const string CAPTION = "GradientArea.Caption";
		public const string CAPTION_COMPARTMENTS = "GradientArea.CaptionAndCompartments";
	}
}
