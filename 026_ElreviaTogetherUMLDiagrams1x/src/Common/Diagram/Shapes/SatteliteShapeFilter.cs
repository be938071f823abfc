namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
	using Elrevia.Together.Diagram.Basics.Diagram;
	using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
	using Elrevia.Together.Diagram.Basics.Diagram.Util;

	/// <summary>
	/// Hides the satellites that show one property of their element.
	/// </summary>
	public class SatteliteShapeFilter : BaseFilter
	{
		private System.String myPropertyName;

		public SatteliteShapeFilter (System.String category, System.String propertyName) : base(category)
		{
			myPropertyName = propertyName;
		}

		public override bool isToHide(IDiagramElement diagramElement)
		{
			PropertySatelliteShape satellite = diagramElement as PropertySatelliteShape;
			return satellite != null && satellite.PropertyName == myPropertyName;
		}
	}
}
