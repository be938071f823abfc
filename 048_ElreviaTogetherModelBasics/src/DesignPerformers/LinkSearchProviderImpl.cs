/*
 * Link search provider that registers itself with LinkHelper when constructed and claims every
 * link metaclass.
 */
using System;

using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.DesignModel.DSModel;
using UinHelper = Elrevia.Together.DesignModel.DSModel.DSUtils.UinHelper;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
    public class LinkSearchProviderImpl : ILinkSearchProvider
    {
        internal LinkSearchProviderImpl()
        {
            LinkHelper.registerLinkSearchProvider( this );
        }

        public bool isApplicable( string linkMetaclass )
        {
            return true; // it can be applied to branch-not-loaded case as well (override logic not to find TOR project)
        }

        /// <summary>
        /// Each diagram that FindDiagramsWithString returns for the participant uin is first looked
        /// up in the model, with the result discarded, before DSUtils.findLinksWithParticipant runs
        /// the search. The root, direction and traversal arguments are not consulted.
        /// </summary>
        public EntityEnumeration findLinks( Entity root, String participantUin, bool needOutgoing, bool throughChildren, bool throughParticipants )
        {
            foreach ( string diagramUid in DesignModelAccess.Model.FindDiagramsWithString( participantUin, out var _ ) )
            {
                ModelAccess.getInstance().findElement( UinHelper.getUin( diagramUid ) );
            }

            return DSUtils.findLinksWithParticipant( participantUin );
        }
    }
}
