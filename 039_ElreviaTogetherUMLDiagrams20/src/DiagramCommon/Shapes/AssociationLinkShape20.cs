/*
 * Draws a UML 2.0 association link whose look follows the model element's properties. The "@link"
 * value picks the colour and start decoration, and "@directed" picks the end arrow. Client and
 * supplier qualifiers are attached, each with an in-place editor, at the source and destination
 * ends.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System;
using System.Drawing;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes
{

    public class AssociationLinkShape20 : ExtendedDiagramLinkShape
    {
        public AssociationLinkShape20(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest) : 
                base(reference, parent, source, dest) {}

        protected override void updateStyle()
        {
            // ElementEntity is cast to PropertyMap, so an entity of any other type throws here.
            String link_prop = ((PropertyMap) ElementEntity).getPropertyValue("@link");

            if (link_prop != null)
            {
                switch (link_prop)
                {
                    // Aggregation uses dark blue, RGB (0, 0, 130), with a hollow rhomb at the
                    // source end. By-value aggregation uses the same colour with a filled rhomb.
                    case "aggregation":
                        Style.ForegroundColor = Color.FromArgb(0, 0, 130);
                        setStartDecoration("pointer_rhomb");
                        break;
                    case "aggregationByValue":
                        Style.ForegroundColor = Color.FromArgb(0, 0, 130);
                        setStartDecoration("pointer_filledrhomb");
                        break;
                    // Any unknown value gets the same blue, undecorated start as a missing
                    // property.
                    default:
                        Style.ForegroundColor = Color.Blue;
                        setStartDecoration("pointer_none");
                        break;
                }
            }
            else
            {
                Style.ForegroundColor = Color.Blue;
                setStartDecoration("pointer_none");
            }
            //apply style at once to get proper link anchors
            Style.fixState("linkStyle");

            // This is an ordinal comparison with "True": only that exact text gives an arrow, so
            // "true" or null gives none.
            setEndDecoration(bool.TrueString.Equals(((PropertyMap) ElementEntity).getPropertyValue("@directed")) ? "pointer_arrow" : "pointer_none");
        }

        protected override void attachQualifiers()
        {
            // The client qualifier goes on the source end and the supplier qualifier on the
            // destination end. Each in-place editor is bound to the same property it displays.
            string clientQualifier = InplaceUtils.getMultiPropertyValue((Element) ElementEntity, "@$clientQualifier", null);
            setSourceQualifier(clientQualifier, new MultiPropertyShapeInplace(this, null, "@$clientQualifier"));
            string supplierQualifier = InplaceUtils.getMultiPropertyValue((Element) ElementEntity, "@$supplierQualifier", null);
            setDestQualifier(supplierQualifier, new MultiPropertyShapeInplace(this, null, "@$supplierQualifier"));
        }
    }
}
