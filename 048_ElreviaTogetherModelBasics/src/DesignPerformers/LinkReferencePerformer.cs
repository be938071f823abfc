/*
 * Answers reference queries about links by reading and writing the source and destination stored
 * on the link's design diagram element. Perform dispatches each action to GetSource,
 * GetDestination or SetParticipants, unpacking the data array by position, and returns null for
 * any other action.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.DesignModel.DSModel;
using UinHelper = Elrevia.Together.DesignModel.DSModel.DSUtils.UinHelper;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
    public class LinkReferencePerformer : IPerformer
    {
        /// <summary>
        /// Get actions expect the link in data[0]; the replace action expects the link, source and
        /// destination references in data[0] to data[2]. Entries of the wrong type arrive as null.
        /// </summary>
        public virtual Object Perform( PerformerAction nAction, params Object[] data )
        {
            Object result = null;
            switch ( nAction )
            {

                case PerformerAction.REFERENCE_ABLE_GET_SOURCE:
                    result = GetSource( data[ 0 ] as Element );
                    break;
                case PerformerAction.REFERENCE_ABLE_GET_DESTINATION:
                    result = GetDestination( data[ 0 ] as Element );
                    break;
                case PerformerAction.REFERENCEABLE_REPLACE_PARTICIPANTS:
                    result = SetParticipants( data[ 0 ] as Reference, data[ 1 ] as Reference, data[ 2 ] as Reference );
                    break;

            }

            return result;
        }

        protected virtual string GetSource( Element link )
        {
            return getParticipant( link, ParticipantRole.Source );
        }

        protected virtual string GetDestination( Element link )
        {
            return getParticipant( link, ParticipantRole.Destination );
        }

        /// <summary>
        /// Returns the participant's raw uid, not a uin. The result is null when the link has no
        /// design diagram element or the participant is unset.
        /// </summary>
        protected virtual string getParticipant( Element link, ParticipantRole role )
        {
            string result = null;

            IDSDiagramElement dsElem = DMPerformerUtil.FindDSElement( link ) as IDSDiagramElement;
            if ( dsElem != null )
            {
                string participantUid = ( ParticipantRole.Source == role ) ? dsElem.getSource() : dsElem.getDestination();
                if ( participantUid != null )
                {
                    result = participantUid;
                }
            }

            return result;
        }

        /// <summary>
        /// Starts at 1, so Destination is 2.
        /// </summary>
        protected enum ParticipantRole
        {
            Source = 1,
            Destination
        }

        /// <summary>
        /// Finds the link by ID and returns false when nothing is found; the cast throws if the
        /// element found is not a diagram element. A null source or destination reference leaves
        /// that side unchanged, and each given uin is turned back into a uid before it is stored.
        /// </summary>
        protected virtual bool SetParticipants( Reference linkRef, Reference sourceRef, Reference destRef )
        {
            IDSDiagramElement dsElem = ( IDSDiagramElement )DesignModelAccess.Model.FindById( linkRef.getUniqueName().getID() ) ;
            if ( dsElem == null )
                return false;

            if ( sourceRef != null )
            {
                dsElem.setSource( UinHelper.getUid( sourceRef.getUniqueName().getUin() ) );
            }

            if ( destRef != null )
            {
                dsElem.setDestination( UinHelper.getUid( destRef.getUniqueName().getUin() ) );
            }

            return true;
        }
    }
}
