/*
 * Styles a property row by the same rules as an operation row. An interface parent or $abstract
 * gives italic and ABSTRACT, and "@Static" gives underline and STATIC.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.DrawingSurface.Shapes;

namespace Elrevia.Together.DiagramClass.Diagram.Shapes
{
	public class PropertyShape : InnerMemberWithInplaceAsNameShape
	{

		// =========================
		// initialization
		// =========================
		public PropertyShape(Reference reference, IDiagramElement parent)
			: base(reference, parent)
		{
		}

		// =========================
		// abstract methods imp.
		// =========================

		protected override void doSpecificUpdate()
		{
			// String == compares values here, so any parent whose metaclass is "Interface" forces
			// abstract styling.
			bool isAbstract = "Interface" == this.Parent.getMetaclass() || 
				ViewmapUtil.convertFromString(this.ElementEntity.getPropertyValue("$abstract"));
			Style.FontStyleItalic = isAbstract;
			if (isAbstract)
				this.Style.fixState(StyleStates.ABSTRACT);
			else
				this.Style.cancelState(StyleStates.ABSTRACT);

			bool isStatic = ViewmapUtil.convertFromString(this.ElementEntity.getPropertyValue("@Static"));
			// The underline is assigned straight from the flag, while the STATIC state is fixed or
			// cancelled to match.
			Style.FontStyleUnderline = isStatic;
			if (isStatic)
				this.Style.fixState(StyleStates.STATIC);
			else
				this.Style.cancelState(StyleStates.STATIC);
		}
	}
}
