namespace Elrevia.Together.Diagram.Basics.Diagram.Viewmap.Decorator {
	using System.Drawing;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.DrawingSurface;
	using Elrevia.Together.Diagram.Basics.Diagram.Shapes.Icons;

	/// <summary>
	/// Shortcut decorator, used only within shape viewmaps.
	/// The decoration is an icon displayed in the upper left corner of the shape.
	/// 
	/// <p><h3>Decorator usage</h3>
	/// To use the decorator use the ViewMapModuleAccess instance
	/// decoratorRegistry() and method register*Decorator:
	/// <code>
	/// ViewMapModuleAccess.Instance.decoratorRegistry().registerNodeDecorator("Test", Elrevia.Together.Diagram.Basics.Diagram.Viewmap.Decorator.ShortcutDecorator) ;
	/// </code>
	/// 
	/// </p><h3>Decorator behavior</h3>
	/// Doesn't use tool tips or mouse listeners right now.
	/// </summary>
	public class ShortcutDecorator: IDiagramElementDecorator, IShapeDecorator
    {
		/// <summary>
		/// A simple standard icon which represents a shortcut.
		/// 
		/// Size is 9x9.
		/// The "drawable" area is [4..8,1..7]
		/// </summary>
        private class DefaultShortcutIcon: ShortcutIcon
        {
            /// <summary>
            /// Empty setters fix the icon at the constructor offsets; outside moves are ignored.
            /// </summary>
            internal DefaultShortcutIcon()
                : base(4f, -8, 9)
            {
            }

            public override PointF AbsLocation
            {
                set
                {
                }
            }

            public override PointF RelLocation
            {
                set
                {
                }
            }
        }

        /// <summary>
        /// An icon representing the diagram element.  
        /// </summary>
        private ShortcutIcon icon;
		
		/// <summary>
		/// Constructor of a ShortcutDecorator. 
		/// </summary>
		public ShortcutDecorator()
		{
            DecorationIcon = new DefaultShortcutIcon();
		}
		
		/// <summary>
		/// Determines whether or not the decorator applies for the passed diagram element.
		/// <b>Decorator applicability</b>
		/// <ul>
		/// <li>Yes - if the passed diagram element 
		///         is a top-level element and the underlying model element
		///         is imported</li>
		/// <li>Maybe - if the passed diagram element is a top-level element</li>
		/// <li>No - if the passed diagram element is not a top-level element</li>
		/// </ul>
		/// </summary>
		/// <param name="diagel">the diagram element to check</param>
        /// <returns><see cref="DecoratorApplicability"/></returns>
		public virtual DecoratorApplicability isApplicable(IDiagramElement diagel)
		{
			DecoratorApplicability result = DecoratorApplicability.No;
			
			// Only top-level nodes that are not property references qualify; everything else is
			// No.
			if (diagel is IDiagramNode && 
				Elrevia.Together.Diagram.Basics.Diagram.Util.DEUtil.IsTopLevelElement(diagel) &&
				!diagel.ElementReference.IsPropertyReference)
			{
				// Yes when the reference carries "$imported", the same mark ShortcutFilter hides
				// by.
				if (diagel.ElementReference.hasProperty("$imported"))
				{
                    result = DecoratorApplicability.Yes;
				} 
				else 
				{
                    result = DecoratorApplicability.Maybe;
				}
			}
				
			return result;
		}

		public virtual void paint(IShape shape, IDrawingGraphics g) 
		{
			icon.paint(g, shape.DisplayBox);
		}
		
		public virtual Rectangle getBounds(IShape shape) 
		{
			// The icon bounds are float; rounded to whole pixels.
			return Rectangle.Round(icon.getBounds(shape.DisplayBox));
		}
    
        protected ShortcutIcon DecorationIcon
        {
            get { return this.icon; }
            set { this.icon = value; }
        }
    }
}
