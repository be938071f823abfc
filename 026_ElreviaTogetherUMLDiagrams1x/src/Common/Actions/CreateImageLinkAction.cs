using System.Collections;
using System.Resources;
using System.Drawing;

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
	/// <summary> CreateImageLinckAction</summary>
	public class CreateImageLinkAction : BaseCreateLinkAction {
        /* ==================================== MEMBER FIELDS ==================================== */

        private bool myLinkDestPointIsImagePoint = true;

        /* ==================================== CONSTRUCTORS ==================================== */

        /*
         * CreateImageLinkAction Constructor
         *
         * @param objInitializer the action initializer
         */
        public CreateImageLinkAction( ActionInitializer objInitializer ) :
            base( objInitializer, "Image Link" ) {
        }//CreateImageLinkAction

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

            // The base result is kept except for parentRef, which is cleared and set again only
            // when one end is an image node.
            base.ResolveLinkParticipants( context, out parent, out parentRef, out source, out destination );
            parentRef = null;
            if( destination != null && "Image Node"
                .Equals( destination.getUniqueName().getMetaclass() ) ) {

                // When the destination is an image node, it becomes the parent and the order is
                // kept, so the flag stays true.
                parent = destination.getEntity();
                parentRef = destination;
            } else if( source != null && "Image Node"
                .Equals( source.getUniqueName().getMetaclass() ) ) {

                parent = source.getEntity();
                parentRef = source;
                //swap sorce and destination - new link's source allways is ImagePoint
                Reference oldDestination = destination;
                // The image node moves to the destination slot, so the link always ends at the
                // image node.
                destination = source;
                source = oldDestination;
                // Tells createLink that the image-node end is now the first point of the drawn
                // path, not the last.
                myLinkDestPointIsImagePoint = false;
            }
        }//ResolveLinkParticipants

		/*
		 * Creates new child entity in parent and references the entity from the parent reference
		 * 
		 * @param parent the entity where the new link created
		 * @param metaclass the new child entity's metaclass
		 * @param template the template for the new child entity, can be null
		 * @param referenceTemplate the reference template for the new child entity's reference
		 * @param refCollection the collection of references to the new child entity
		 * @param parentReference the reference to the new child from the parent entity
		 * @param points points
		 * @return the created reference to the new child from the parent or null, if reference wasn't created
		 */
		protected override Reference createLink( Entity parent, string metaclass, Entity template,
			Reference referenceTemplate, ReferenceCollection refCollection, Reference parentReference,
			IList points ) {

			// Stays null when the entity or either reference creation is vetoed.
			Reference retValue = null;

			try {
				// A veto leaves CreatedEntity null, and the whole reference chain below is
				// skipped.
				base.CreatedEntity = parent.createChildEntity( metaclass, template );
			} catch( VetoException ) {
				// The actual model element creation can be vetoed
			}

			if( CreatedEntity != null ) {
				Entity createdEntityParent = CreatedEntity.getParent();
				// The created entity's parent needs its own reference under parentReference before
				// the link can be referenced; an existing one is reused to avoid duplicates.
				Reference intermediateReference = FindReferenceForEntity( createdEntityParent, parentReference );
				if( intermediateReference == null ) {
					try {
						// If this is vetoed, intermediateReference stays null and the link reference
						// is not created.
						intermediateReference = parentReference.addReference( createdEntityParent, referenceTemplate );
					} catch( VetoException ) {
						// The actual reference creation can be vetoed
					}
				}
				// The link reference hangs under the intermediate reference, not directly under
				// parentReference.
				if( intermediateReference != null ) {
					retValue = FindReferenceForEntity( CreatedEntity, intermediateReference );
					if( retValue == null ) {
						try {
							retValue = intermediateReference.addReference( CreatedEntity, referenceTemplate );
						} catch( VetoException ) {
							// The actual reference creation can be vetoed
						}
					}
				}
				// Without points, no geometry is saved, and the intermediate reference gets no
				// location.
				if( retValue != null && points != null ) {
					DesignPropUtil.SaveReferencePoints( retValue, points );

					//Add location property to intermediateReference
					Point location = Point.Empty;
					if( myLinkDestPointIsImagePoint ) {
						// The point touching the image is used: the last point when the image end
						// is the destination. For example, points (10,10),(40,25) give location
						// (40,25).
						location = (Point)points[points.Count - 1];
					} else {
						// After a swap in ResolveLinkParticipants, the image end is the first
						// point instead.
						location = (Point)points[0];
					}
					// An empty size stores only a location for the intermediate reference.
					DesignPropUtil.SaveReferenceBounds( intermediateReference, 
						new Rectangle( location, Size.Empty ) );
				}
			}

            // The flag is reset on every path so the next link starts from the default order.
            myLinkDestPointIsImagePoint = true;

            return retValue;
		}//createLink
		
	}//CreateImageLinkAction
}
