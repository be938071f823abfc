/*
 * Draws an operation as an inner member and turns model flags into style on each specific update.
 * Abstract operations become italic with the ABSTRACT state, and static ones get an underlined
 * name label with the STATIC state.
 */
using System;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.UMLDiagrams1x.Common;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes {
	/* This class defines the shape of an operation element. */
	public class OperationShape : ExtendedInnerMemberWithInplaceAsNameShape {

		private OperationShape(Reference reference, IDiagramElement parent, bool showStereotype) : base(reference, parent, showStereotype) {
		}

		/// <summary>
		/// The public constructor always asks the base to show the stereotype and gives the name
		/// label an inplace editor.
		/// </summary>
		public OperationShape(Reference reference, IDiagramElement parent) : this(reference, parent, true) {
			NameInplace = new InnerShapeInplace(this, NameLabelShape);
		}

		protected override void doSpecificUpdate() {
			// An operation whose parent metaclass is "Interface" counts as abstract, whatever its
			// $abstract property says.
			bool inInterface = "Interface".Equals(Parent.getMetaclass());
			bool isAbstract = inInterface ||
				ViewmapUtil.convertFromString(((PropertyMap) ElementEntity).getPropertyValue("$abstract"));
			
			Style.FontStyleItalic = isAbstract;
			if(isAbstract) {
				// The state is fixed or cancelled to match the flag, so an operation that stops
				// being abstract loses the state again.
				Style.fixState(StyleStates.ABSTRACT);
			} else {
				Style.cancelState(StyleStates.ABSTRACT);
			}

			// The static flag styles only the name label, while the abstract flag styles the whole
			// shape.
			bool isStatic = ViewmapUtil.convertFromString(((PropertyMap) ElementEntity).getPropertyValue("@Static"));
			NameLabelShape.Style.FontStyleUnderline = isStatic;
			if(isStatic) {
				NameLabelShape.Style.fixState(StyleStates.STATIC);
			} else {
				NameLabelShape.Style.cancelState(StyleStates.STATIC);
			}
		}
	}
}
