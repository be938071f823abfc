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
	/// <summary> CreateImagePointAction</summary>
	internal class CreateImagePointAction : BaseCreateNodeAction {
        /* ==================================== CONSTRUCTORS ==================================== */

        /*
         * CreateImagePointAction Constructor
         *
         * @param initializer the action initializer
         */
        public CreateImagePointAction( ActionInitializer initializer ) :
            base( initializer, "Image Point" ) {

            // Image points are created without in-place editing, so no name editor opens after the
            // node is placed.
            this.InvokeInplace = false;
        }//CreateImagePointAction
        
        /*
         * CreateImagePointAction Constructor
         *
         * @param initializer the action initializer
         * @param linkRegClass end type for link connection
         */
        public CreateImagePointAction( ActionInitializer initializer, string linkRegClass ) :
            base( initializer, "Image Point", null, linkRegClass ) {

            this.InvokeInplace = false;
        }//CreateImagePointAction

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

            // The base resolves the participants first; this override only reorders what it
            // returned.
            base.ResolveSourceAndDest( context, out source, out destination, onlyFromContext );

            //change source/destination order if there is no source or the source is an image point
            if( source == null || source.getMetaInfo().TheRegistrationClass 
                .Equals( "Image Point" ) ) {
                //don't change the order if both are the same type
                if( source != null && destination != null && destination.getMetaInfo()
                    .TheRegistrationClass.Equals( "Image Point" ) ) {
                    // Two image points keep their order, so ResolveLinkParent picks the source as
                    // parent.
                    return;
                }
                // After the swap an image point, or a null, ends up as destination, so an image
                // point is always the link's destination unless both ends are image points.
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
            // When both ends are image points the source owns the link; otherwise the destination,
            // which after ResolveSourceAndDest is the image point if one exists.
            if( source != null && source.getMetaInfo().TheRegistrationClass
                .Equals( "Image Point" ) && destination != null
                && destination.getMetaInfo().TheRegistrationClass.Equals( "Image Point" ) ) {
                return source;
            }
            // May return null when the destination could not be resolved.
            return destination;
        }//ResolveLinkParent
		
	}//CreateImagePointAction
}
