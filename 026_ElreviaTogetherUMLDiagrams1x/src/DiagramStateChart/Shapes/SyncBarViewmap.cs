/*
 * Creates the synchronization-bar node and picks its orientation from the element's "$orientation"
 * property.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes
{
    using System;
    using Elrevia.Together.Diagram.Basics.Diagram;
    using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
    using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.DrawingSurface;
    using Elrevia.Together.Diagram.Basics.Diagram.Tools;

    public class SyncBarViewmap : MutableNodeViewmap
    {
        protected override IDiagramElement createTopShape( Reference reference, IDiagramElement parent )
        {
            // Orientation becomes 1 only for exactly "horizontal", compared case-sensitively. Null
            // or any other value, such as "Horizontal" or "vertical", leaves it at 0.
            int orientation = 0;
            string property = ( ( PropertyMap )( reference.getEntity() ) ).getPropertyValue( "$orientation" );
            if ( property != null && property.Equals( "horizontal" ) )
            {
                orientation = 1;
            }
            return new SyncBarShape( reference, parent, orientation );
        }
    }
}
