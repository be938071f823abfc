/*
 * Lists the two gradient directions, horizontal and vertical, as 'GradientMode.' values.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Properties
{
	public struct GradientModeValues
	{
		public const string HORIZONTAL = "GradientMode.Horizontal";
		public const string VERTICAL = "GradientMode.Vertical";
	}
}
