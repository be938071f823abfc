namespace Elrevia.Together.Diagram.Basics.Diagram.Viewmap.Decorator {
	using System.Drawing;
	
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.DrawingSurface;

	using Elrevia.Together.Diagram.Basics.Diagram.Shapes.Icons;
	
	/// <summary>
	/// Dummy decorator implementation which is not applicable to any diagram element
	/// and does not paint anything.
	/// 
	/// Can be used to disable any previous decoration
	/// </summary>
	public class NoDecorator: IDiagramElementDecorator, IShapeDecorator
	{
		/// <summary>
		/// Returning No for every element and empty bounds means nothing is painted or hit-tested.
		/// </summary>
		public NoDecorator()
		{}
		
		public DecoratorApplicability isApplicable(IDiagramElement diagel)
		{
			return DecoratorApplicability.No;
		}

		public void paint(IShape shape, IDrawingGraphics g) {}
		
		public Rectangle getBounds(IShape shape) 
		{
			return Rectangle.Empty;
		}
    }
}
