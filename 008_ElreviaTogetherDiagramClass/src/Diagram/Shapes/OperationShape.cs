/*
 * Styles an operation row by its flags. The row is italic and in ABSTRACT state when the operation
 * is abstract or its parent is an interface, and underlined and in STATIC state when it is static.
 */
using System;
using System.Windows.Forms;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.DrawingSurface.Shapes;

namespace Elrevia.Together.DiagramClass.Diagram.Shapes
{
	public class OperationShape : InnerMemberWithInplaceAsNameShape
	{
		// =========================
		// initialization
		// =========================
		public OperationShape(Reference reference, IDiagramElement parent)
			: base(reference, parent)
		{
		}

		// =========================
		// abstract methods imp.
		// =========================

		protected override void doSpecificUpdate()
		{
			// An interface parent makes the operation abstract whatever its $abstract property
			// says.
			bool isFromInterface = "Interface".Equals(this.Parent.getMetaclass());
			bool isAbstract = isFromInterface ||
				ViewmapUtil.convertFromString(this.ElementEntity.getPropertyValue("$abstract"));
			// Italic font and the ABSTRACT state are set or cleared together, so a row that stops
			// being abstract loses both.
			Style.FontStyleItalic = isAbstract;
			if (isAbstract)
				this.Style.fixState(StyleStates.ABSTRACT);
			else
				this.Style.cancelState(StyleStates.ABSTRACT);
			// The static flag is read from "@Static", unlike the "$abstract" key above.
			bool isStatic = ViewmapUtil.convertFromString(this.ElementEntity.getPropertyValue("@Static"));
			if (isStatic)
			{
				this.Style.FontStyleUnderline = true;
				this.Style.fixState(StyleStates.STATIC);
			}
			else
			{
				this.Style.FontStyleUnderline = false;
				this.Style.cancelState(StyleStates.STATIC);
			}
		}
	}
}
