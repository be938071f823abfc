/*
 * Shows an internal transition as an inner member shape. Its label is built from five model
 * properties that are always combined in the same order.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes
{
    using System;
    using System.Text;
    using Elrevia.Together.Diagram.Basics.Diagram;
    using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
    using Elrevia.Together.DrawingSurface;
    using Elrevia.Together.DrawingSurface.Shapes.Node;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

    public class InternalTransitionShape : InnerMemberShape
    {
        public InternalTransitionShape( Reference reference, IDiagramElement parent )
            : base( reference, parent, true )
        {
        }

        /// <summary>
        /// Builds name(arguments)[guard]/action^clause and adds each decorated part only when its
        /// value is non-blank. For name "tick", arguments "n", guard "n&gt;0", action "count++" and
        /// clause "done" the result is "tick(n)[n&gt;0]/count++^done". With only the name and the
        /// clause set, the result is "tick^done".
        /// </summary>
        protected override string getNameLabelText()
        {
            PropertyMap element = ( PropertyMap )this.ElementEntity;
            string name = element.getPropertyValue( "$name" );
            string arguments = element.getPropertyValue( "$event_arguments" );
            string guard = element.getPropertyValue( "$guard_condition" );
            string action = element.getPropertyValue( "$action_expression" );
            string clause = element.getPropertyValue( "$send_clause" );
            StringBuilder builder = new StringBuilder( name );
            if ( !this.isEmpty( arguments ) )
            {
                builder.Append( "(" );
                builder.Append( arguments );
                builder.Append( ")" );
            }
            if ( !this.isEmpty( guard ) )
            {
                builder.Append( "[" );
                builder.Append( guard );
                builder.Append( "]" );
            }
            if ( !this.isEmpty( action ) )
            {
                builder.Append( "/" );
                builder.Append( action );
            }
            if ( !this.isEmpty( clause ) )
            {
                builder.Append( "^" );
                builder.Append( clause );
            }

            return builder.ToString();
        }

        /// <summary>
        /// Null and whitespace-only values both count as empty.
        /// </summary>
        private bool isEmpty( string str )
        {
            return ( str == null ) || str.Trim().Length == 0;
        }
    }
}
