/*
 * Draws an inner interface member with its own style, whose initial state is italic, with no
 * shadow and no border. The state table is built once, in the static constructor, and shared by
 * every instance.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes {
  public class InnerInterfaceShape:InnerMemberWithInplaceAsNameShape {
	  public InnerInterfaceShape(Reference reference,IDiagramElement parent):base(reference, parent) {
	  }

	protected override ShapeStyle createStyle() {
		return new InnerInterfaceStyle();
	}

	class InnerInterfaceStyle:DynamicShapeStyle {
		/// <summary>
		/// Shared by all InnerInterfaceStyle instances; getInitialState hands out this same table
		/// object each time.
		/// </summary>
		static System.Collections.Hashtable table;

		static InnerInterfaceStyle(){
			// Sized for the three entries set below, with a load factor of 1.0.
			table=new System.Collections.Hashtable(4,1.0f);
			table[Elrevia.Together.DrawingSurface.ShapeStyleProperties.FontStyleItalic]=true;
			table[Elrevia.Together.DrawingSurface.ShapeStyleProperties.DrawShadow]=false;
			table[Elrevia.Together.DrawingSurface.ShapeStyleProperties.DrawBorder]=false;
		}

		protected override System.Collections.Hashtable getInitialState() {
			return table;
		}
	}
  }
}
