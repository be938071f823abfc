/*
 * Draws a package nested inside another shape. Its label is the Alias property, and it falls back
 * to the $name property when the alias is null or empty.
 */
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common;

using DrawingSurface = Elrevia.Together.DrawingSurface.Shapes.Node;
using System.Windows.Forms;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes {
	/* This class represents inner package shape */
	public class InnerPackageShape : InnerMemberShape {

		/// <summary>
		/// Passes false to the base constructor as its third argument and attaches a name inplace
		/// editor that gets this shape for both of its arguments.
		/// </summary>
		public InnerPackageShape( Reference reference, IDiagramElement parent ) : base(reference, parent, false) {
			NameInplace = new NameShapeInplace(this, this);
		}

		protected override string getNameLabelText() {
			string alias = ((PropertyMap)ElementEntity).getPropertyValue("Alias"); // NOI18N
			// Example: Alias "" and $name "Util" gives "Util". The fallback value is returned as
			// read, with no further check.
			if(alias == null || alias.Length == 0) {
				// for not yet applied inplace or just created element use $name property
				alias = ((PropertyMap) ElementEntity).getPropertyValue("$name");
			}
			return alias;
		}
	}
}
