/*
 * Shows a deferred event as an inner member shape. Its label is assembled from three model
 * properties (name, event arguments and condition) and always ends in "/defer".
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes
{
    using System;
    using System.Text;
    using Elrevia.Together.Diagram.Basics.Diagram;
    using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

    public class DefferedEventShape : InnerMemberShape
    {
        public DefferedEventShape( Reference reference, IDiagramElement parent )
            : base( reference, parent, true )
        {
        }

        /// <summary>
        /// Builds name(arguments)[condition]/defer and leaves out the parentheses or brackets when
        /// that value is blank. For name "e", arguments "x" and condition "n &gt; 0" the result is
        /// "e(x)[n &gt; 0]/defer". With both optional values blank the result is "e/defer". A null
        /// name starts the builder empty, so only the suffixes remain.
        /// </summary>
        protected override string getNameLabelText()
        {
            PropertyMap element = ( PropertyMap ) this.ElementEntity;
            string name = element.getPropertyValue( "$name" );
            string arguments = element.getPropertyValue( "$event_arguments" );
            string condition = element.getPropertyValue( "$condition" );
            StringBuilder builder = new StringBuilder( name );
            if ( !this.isEmpty( arguments ) )
            {
                builder.Append( "(" );
                builder.Append( arguments );
                builder.Append( ")" );
            }
            if ( !this.isEmpty( condition ) )
            {
                builder.Append( "[" );
                builder.Append( condition );
                builder.Append( "]" );
            }
            builder.Append( "/defer" );

            return builder.ToString();
        }

        /// <summary>
        /// Null and whitespace-only strings both count as empty, so "  " adds no brackets.
        /// </summary>
        private bool isEmpty( string str )
        {
            return ( str == null ) || str.Trim().Length == 0;
        }
    }
}
