using System.Resources;

using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.DrawingSurface;

using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Util;

namespace Elrevia.Together.UMLDiagrams1x.Common.Actions {
	/// <summary> CreateNoteLinkAction</summary>
	public class CreateNoteLinkAction : BaseCreateLinkAction {
        /* ==================================== CONSTRUCTORS ==================================== */

        /*
         * CreateNoteLinkAction Constructor
         *
         * @param objInitializer the action initializer
         */
        public CreateNoteLinkAction( ActionInitializer objInitializer ) :
            base( objInitializer, "Note Link" ) {
        }//CreateNoteLinkAction

        /* ==================================== PUBLIC METHODS ==================================== */
        
        /*
         * Called to resolve the participants of the new link
         * 
         * @param context the new link's context
         * @param parent the new link's parent
         * @param parentRef the new link's parent reference
         * @param source the new link's source
         * @param destination the new link's destination
         */
        protected override void ResolveLinkParticipants( IActionContext context, out Entity parent,
            out Reference parentRef, out Reference source, out Reference destination ) {

            // Only parent and parentRef are replaced when an end is a Note; otherwise the base
            // values stand, with parentRef null.
            base.ResolveLinkParticipants( context, out parent, out parentRef, out source, out destination );
            parentRef = null;
            if( source != null && "Note"
                .Equals( source.getUniqueName().getMetaclass() ) ) {

                // The Note owns the link; the source is checked first, so with two Notes the
                // source becomes the parent.
                parent = source.getEntity();
                parentRef = source;
                //swap sorce and destination - new link's source allways is Note
                Reference oldDestination = destination;
                // The Note moves to the destination, so a note link always ends at the Note.
                destination = source;
                source = oldDestination;
            } else if( destination != null && "Note"
                .Equals( destination.getUniqueName().getMetaclass() ) ) {

                // The Note is already the destination, so no swap is needed.
                parent = destination.getEntity();
                parentRef = destination;
            }
        }//ResolveLinkParticipants
		
	}//CreateNoteLinkAction
}
