/*
 * Draws constraints on diagrams. ConstraintViewmap creates a ConstraintShape20 for each
 * constraint. That shape shows the constraint's "$body" in braces, inside a scrollable,
 * non-wrapping text shape on a note figure, and edits the body in place. ConstraintDecorator
 * paints an OCL icon on elements that reference constraints. Its isApplicable method scans the
 * element's "@mod__constraintReferencedElement" properties and resolves each value as a model
 * element. It applies only when at least one value resolves and the decorator's error flag matches
 * the detected error state.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Figure;
using Elrevia.Together.DrawingSurface.Shapes.Figure;


using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.Ocl.Model.ModelPerformers;


namespace Elrevia.Together.Ocl.Model.Shapes
{
	public class ConstraintDecorator : IDiagramElementDecorator, IShapeDecorator
	{
		ConstraintIcon icon;
		/// <summary>
		/// The error state this decorator stands for. isApplicable compares it with the detected
		/// state, so only the matching icon of a registered true/false pair is drawn.
		/// </summary>
		bool myError;

		public ConstraintDecorator(bool oclError, float rx, float ry, int anchor)
		{
			icon = new ConstraintIcon(oclError, rx, ry, anchor);
			myError = oclError;
		}

		public DecoratorApplicability isApplicable(IDiagramElement diagel)
		{
			bool hasLinks = false;
			bool hasError = false;
			try
			{
				PropertyEnumeration props;
				props = diagel.ElementEntity.properties(
					"@mod__constraintReferencedElement");

				while (props.hasMoreElements())
				{
					Property p = props.next();
					String constrName = p.getName();
					String constrRef = p.getValue();
					// Each property value is treated as an element reference; values that do not
					// resolve to an Entity are ignored.
					Entity constraint = ModelAccess.getInstance().findElement(constrRef) as Entity;
					if (constraint != null)
					{
						hasLinks = true;

						if (hasError)
						{
							break;
						}
					}
				}
			}
			catch
			{
				// Any exception while reading or resolving references hides the decorator instead
				// of propagating.
				return DecoratorApplicability.NO;
			}

			// The XOR is true when the detected and expected error states differ. For example,
			// with links present and hasError false, myError true gives NO and myError false gives
			// YES.
			if (!hasLinks || hasError ^ myError)
			{
				return DecoratorApplicability.NO;
			}
			return DecoratorApplicability.YES;
		}

		public void paint(IShape shape, IDrawingGraphics g)
		{
			icon.paint(g, shape.DisplayBox);
		}

		public System.Drawing.Rectangle getBounds(IShape shape)
		{
			// Rounds the icon's float bounds, computed relative to the shape's display box, to
			// whole pixels.
			return System.Drawing.Rectangle.Round(icon.getBounds(shape.DisplayBox));
		}

		class ConstraintIcon : Elrevia.Together.DrawingSurface.Icons.ImageIcon
		{
			public ConstraintIcon(bool oclError, float rx, float ry, int anchor) 
				: base(null, rx, ry, anchor)
			{
				System.Drawing.Bitmap bitmap;
				// The bitmap name is chosen by the error flag, so error and normal decorators show
				// different icons.
				bitmap = ResourcesAccess.ResManager.CoreResourceProvider().GetBitmap(oclError ? "dei_ocl_error" : "dei_ocl_normal");
				// Pure green pixels in the bitmap become transparent when drawn.
				bitmap.MakeTransparent(System.Drawing.Color.FromArgb(0, 255, 0));
				setBitmap(bitmap);
			}
		}
	}

	public class ConstraintViewmap : MutableNodeViewmap
	{
		public ConstraintViewmap()
			: base()
		{
		}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
		{
			return new ConstraintShape20(reference, parent);
		}
	}

	public class ConstraintShape20 : TopShape
	{
		private const String STYLE_OCL_ERRORS = "oclErrors";
		private MultiTextShape myTextShape;
		private IShapeInplace myInplace;

		public ConstraintShape20(Reference reference, IDiagramElement parent) : base(reference, parent)
		{
			myTextShape = new MultiTextShape();
			myTextShape.WordWrap = false;
			ScrollableShape scrollableShape = new ScrollableShape();
			scrollableShape.ContentContainer.add(myTextShape);
			DefaultContainer.add(scrollableShape);
			// A single inplace editor serves the whole shape: BaseShapeInplace and getShapeInplace
			// both return it, whatever point is given.
			myInplace = new OclTextShapeInplace(this, this);
		}

		public override IShapeInplace BaseShapeInplace
		{
			get
			{
				return myInplace;
			}
		}

		public override IShapeInplace getShapeInplace(System.Drawing.Point p)
		{
			return myInplace;
		}

		protected override Boolean AllowRoundCorners
		{
			get
			{
				return true;
			}
		}

		protected override AbstractFigure createRoundCornerFigure(int x, int y)
		{
			return new RoundNoteFigure(x, y);
		}

		protected override AbstractFigure createSquareCornerFigure()
		{
			return new NoteFigure();
		}

		class OclTextShapeInplace : PropertyShapeInplace
		{
			/// <summary>
			/// Edits the "$body" property through a "TextArea" editor and uses the diagram's style
			/// font rather than its own.
			/// </summary>
			public OclTextShapeInplace(IDiagramElement diagel, Elrevia.Together.DrawingSurface.Shapes.Node.INodeShape shape) :
				base(diagel, shape, "TextArea", "$body")
			{
			}

			public override System.Drawing.Font Font
			{
				get
				{
					return Element.Diagram.Style.Font;
				}
			}

		}

		protected override void doSpecificUpdate()
		{
			// For example, a body of "self.age > 0" is shown as "{self.age > 0}". A null body
			// concatenates as empty and gives "{}".
			myTextShape.Text = "{" + ElementEntity.getPropertyValue("$body") + "}";
			setHyperlinkStyle();
		}

		public override System.Collections.Specialized.StringCollection getLabelCollection()
		{
			System.Collections.Specialized.StringCollection res = base.getLabelCollection();
			// Adds the braced body text, so the label collection includes the constraint text
			// along with the base labels.
			res.Add(myTextShape.Text);
			return res;
		}
	}
}
