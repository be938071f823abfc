/*
 * Defines three detail levels numbered 1 to 3, plus many aliases; each alias equals one level,
 * e.g. Medium, MEDIUM, FULL and DIAGRAM_DETAIL_MEDIUM all equal Design (2). Since values repeat,
 * ToString may return any name sharing a value, and zero names no member.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum DiagramDetail
	{
		Analysis = 1,
		Design = 2,
		Implementation = 3,
		Medium = Design,
		High = Implementation,
		NAME_ONLY = Analysis, PARTIAL_DETAIL = Design, COMPLETE_DETAIL = Implementation,
		DETAIL_SHORT = Analysis, DETAIL_NORMAL = Design, DETAIL_ALL = Implementation,
		DIAGRAM_DETAIL_MINIMUM = Analysis, DIAGRAM_DETAIL_MEDIUM = Design, DIAGRAM_DETAIL_MAXIMUM = Implementation,
		Names = Analysis,
		AttributesAndOperations = Design,
		Details = Implementation,
		NAME = Analysis, SMALL = Analysis, FULL = Design, MEDIUM = Design, RETURN_TYPE = Design, DETAIL = Implementation, ALL = Implementation,
	}
}
