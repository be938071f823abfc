/*
 * Draws a UML 2.0 connector link using the same styling rules as the association shape. "@link"
 * picks the colour and start rhomb, and "@directed" equal to "True" adds an end arrow. Unlike that
 * shape, it derives from DiagramLinkShape and attaches no qualifiers.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System;
using System.Drawing;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes
{

    public class ConnectorLinkShape20 : DiagramLinkShape
    {
        public ConnectorLinkShape20(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest) : 
                base(reference, parent, source, dest) {}

        protected override void updateStyle()
        {
            // An entity that is not a PropertyMap throws at this cast.
            String link_prop = ((PropertyMap) ElementEntity).getPropertyValue("@link");

            if (link_prop != null)
            {
                switch (link_prop)
                {
                    case "aggregation":
                        Style.ForegroundColor = Color.FromArgb(0, 0, 130);
                        setStartDecoration("pointer_rhomb");
                        break;
                    case "aggregationByValue":
                        Style.ForegroundColor = Color.FromArgb(0, 0, 130);
                        setStartDecoration("pointer_filledrhomb");
                        break;
                    // Unknown values and a missing "@link" both give plain blue with no start
                    // decoration.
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

            // The end decoration is set after the style is fixed. A lowercase "true" does not
            // equal bool.TrueString and gives no arrow.
            setEndDecoration(bool.TrueString.Equals(((PropertyMap) ElementEntity).getPropertyValue("@directed")) ? "pointer_arrow" : "pointer_none");
        }
    }
}
