/*
 * Draws a generalization link with a triangle at its destination end. Its dynamic style has an
 * initial state that sets only the foreground colour, RGB (0, 64, 64).
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes
{
    public class GeneralizationLinkShape20 : DiagramLinkShape
    {
        public GeneralizationLinkShape20(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest) : 
                base(reference, parent, source, dest)
        {
            setEndDecoration("pointer_triangle");
        }

        protected override ShapeStyle createStyle()
        {
            return new TheSFLinkStyle();
        }
    }

    class TheSFLinkStyle : DynamicShapeStyle
    {
        /// <summary>
        /// One table serves every TheSFLinkStyle, and getInitialState returns it without making a
        /// copy.
        /// </summary>
        static System.Collections.Hashtable table;
        static TheSFLinkStyle()
        {
            // Uses a capacity of 2 and a load factor of 1.0 for a table that holds one entry.
            table = new System.Collections.Hashtable(2, 1);
            table[ShapeStyleProperties.ForeColor] = System.Drawing.Color.FromArgb(0, 64, 64);
        }
        protected override System.Collections.Hashtable getInitialState()
        {
            return table;
        }
    }
}
