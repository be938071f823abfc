namespace Elrevia.Together.Diagram.Basics.Diagram.Viewmap.Decorator {

	using System;
	using System.Drawing;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.DrawingSurface;
	using Elrevia.Together.Diagram.Basics.Diagram.Shapes.Icons;
	
	/// <summary>
	/// Shape decorator, paints a lock diagram on the top-right corner of the shape. 
	/// 
	/// <code>
	/// // Registers a lock decorator to the diagram element type that corresponds 
	/// // to the class identifier
	/// viewMapModuleAccess().registerDecorator("Class",
	///     Elrevia.Together.Diagram.Basics.Diagram.Viewmap.Decorator.LockedDecorator);
	/// </code>
	/// </summary>
	public class LockedDecorator
        : IDiagramElementDecorator, IShapeDecorator
    {
	
		/// <summary>
		/// The default locked icon.
		/// </summary>
		private class DefaultLockedIcon: LockedIcon
        {
			/// <summary>
			/// Constructor of a DefaultLockedIcon. 
			/// </summary>
			internal  DefaultLockedIcon()
				: base(- 16, - 8, 12)
			{}
			
            /// <summary>
            /// Empty setters fix the icon at the offsets given to its constructor; outside moves
            /// are ignored.
            /// </summary>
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
        /// An icon representing the locked diagram element.  
        /// </summary>
        private LockedIcon icon;
		
		/// <summary>
		/// Constructor of a LockedDecorator. 
		/// </summary>
		public LockedDecorator()
		{
            // Subclasses may swap the icon through DecorationIcon.
            DecorationIcon = new DefaultLockedIcon();
		}
		
		/// <summary>
		/// Determines whether or not the decorator applies for the passed diagram element.
		/// <b>Decorator applicability</b>
		/// <ul>
		/// <li>Yes - if the passed diagram element 
		///         is a top-level element and the underlying model element
		///         is read-only</li>
		/// <li>Maybe - if the passed diagram element is a top-level element</li>
		/// <li>No - if the passed diagram element is not a top-level element</li>
		/// </ul>
		/// </summary>
		/// <param name="diagel">the diagram element to check</param>
        /// <returns><see cref="DecoratorApplicability"/></returns>
		public DecoratorApplicability isApplicable(IDiagramElement diagel)
		{
			DecoratorApplicability result = DecoratorApplicability.No;
			
			// Only top-level nodes that are not property references qualify; everything else is
			// No.
			if (diagel is IDiagramNode && 
				Elrevia.Together.Diagram.Basics.Diagram.Util.DEUtil.IsTopLevelElement(diagel) &&
				!diagel.ElementReference.IsPropertyReference)
			{
				// Read-only is set on either the element's entity or the diagram; values compare
				// as the exact text "True".
				if (
                    System.Boolean.TrueString.Equals(diagel.ElementEntity.getPropertyValue("$ReadOnly")) || 
                    System.Boolean.TrueString.Equals(diagel.Diagram.DiagramReference.getPropertyValue("$ReadOnly")))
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

		public void paint(IShape shape, IDrawingGraphics g) 
		{
			// The icon is placed relative to the shape's display box.
			icon.paint(g, shape.DisplayBox);
		}
		
		public Rectangle getBounds(IShape shape) 
		{
			// The icon bounds are float; rounded to whole pixels.
			return Rectangle.Round(icon.getBounds(shape.DisplayBox));
		}

        protected LockedIcon DecorationIcon
        {
            get { return this.icon; }
            set { this.icon = value; }
        }
    }
}
