using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.DrawingSurface;

using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Util;

using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;

namespace Elrevia.Together.UMLDiagrams1x.Common.Actions {
	/// <summary> CreateImageNodeAction</summary>
	internal class CreateImageNodeAction : BaseCreateNodeAction {
        /* ==================================== CONSTRUCTORS ==================================== */

        /*
         * CreateImageNodeAction Constructor
         *
         * @param initializer the action initializer
         */
        public CreateImageNodeAction( ActionInitializer initializer ) :
            base( initializer, "Image Node" ) {

            // Image nodes are created without in-place editing, so no name editor opens after
            // placement.
            this.InvokeInplace = false;
        }//CreateImageNodeAction
        
        /*
         * CreateImageNodeAction Constructor
         *
         * @param initializer the action initializer
         * @param linkRegClass end type for link connection
         */
        public CreateImageNodeAction( ActionInitializer initializer, string linkRegClass ) :
            base( initializer, "Image Node", null, linkRegClass ) {

            this.InvokeInplace = false;
        }//CreateImageNodeAction

        /* ==================================== PUBLIC METHODS ==================================== */
        
        /*
         * Called to resolve the source and destination of the new link
         * 
         * @param context the current action context
         * @param source the current source of the link to be modified
         * @param destination the current destination of the link to be modified
         * @param onlyFromContext true if the only link's participants may
         * be resolved from the diagram context
         */
        protected override void ResolveSourceAndDest( IActionContext context, out Reference source,
            out Reference destination, bool onlyFromContext ) {

            // The base resolves the participants first; this override only reorders them.
            base.ResolveSourceAndDest( context, out source, out destination, onlyFromContext );

            //change source/destination order if there is no source or the source is an image node
            if( source == null || source.getMetaInfo().TheRegistrationClass
                .Equals( "Image Node" ) ) {
                //don't change the order if both are the same type
                if( source != null && destination != null && destination.getMetaInfo()
                    .TheRegistrationClass.Equals( "Image Node" ) ) {
                    // Two image nodes keep their order, so ResolveLinkParent picks the source.
                    return;
                }
                // The image node, or a null, becomes the destination unless both ends are image
                // nodes.
                Reference oldSource = source;
                source = destination;
                destination = oldSource;
            }
        }//ResolveSourceAndDest

        /*
         * Called to resolve the parent of the new link if the parent isn't specified in the context
         * 
         * @param source the link's source
         * @param destination the link's destination
         * @return the resolved parent
         */
        protected override Reference ResolveLinkParent( Reference source, Reference destination ) {
            // When both ends are image nodes the source owns the link; otherwise the destination
            // does.
            if( source != null && source.getMetaInfo().TheRegistrationClass
                .Equals( "Image Node" ) && destination != null
                && destination.getMetaInfo().TheRegistrationClass.Equals( "Image Node" ) ) {
                return source;
            }
            // May be null when no destination was resolved.
            return destination;
        }//ResolveLinkParent
		
	}//CreateImageNodeAction
}
