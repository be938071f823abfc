/*
 * Builds the node shape for an enumeration. The constructor adds a centred guillemet-wrapped
 * enumeration mark, the stereotype and name labels, and one literal compartment, in that order.
 * The compartment starts hidden and is left to auto-visibility. Corners may be rounded, and the
 * name label shows the alias or fully qualified name.
 */
using System;
using System.Drawing;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.Shapes
{
	public class EnumerationShape : CompartmentContainerTopShape
	{
		public EnumerationShape(Reference reference, IDiagramElement parent) : base(reference, parent)
		{
			// Unlike the class shapes, this shape is assembled in the constructor, not in a
			// constructShape override.
			TextShape enumMark = new TextShape();
			enumMark.UsePreferredHeightAsMinimum = true;
			enumMark.Alignment = System.Drawing.StringAlignment.Center;
			enumMark.Style = new SpecificMarkStyle();
			enumMark.Text = "<<" + ResourcesAccess.ResManager.CallerResourceProvider().GetString("EnumerationShape.EnumMark") + ">>";
			CompartmentShape compartmentShape = new CompartmentShape(this, "EnumerationLiteral");
			((TextShape)compartmentShape.Header).Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("EnumerationShape.Values");
			compartmentShape.setActionHandle("$create_enumeration_literal_20", CompartmentContainerTopShape.GetAddToCompImage());
			// The compartment is hidden at first. AutoVisible is set so its visibility can change
			// later rather than staying off.
			compartmentShape.Visible = false;
			compartmentShape.AutoVisible = true;

			DefaultContainer.add(enumMark);
			DefaultContainer.add(StereotypeShape);
			DefaultContainer.add(NameLabelShape);
			DefaultContainer.add(compartmentShape);
			registerCompartment(compartmentShape, "EnumerationLiteral");
		}

		protected override bool AllowRoundCorners
		{
			get { return true; }
		}

		/// <summary>
		/// The label comes from InplaceUtils.getAliasOrFQNameText instead of the base name
		/// resolution.
		/// </summary>
		protected override String resolveNameLabelText()
		{
			return Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace.InplaceUtils.getAliasOrFQNameText(this);
		}
	}
}
