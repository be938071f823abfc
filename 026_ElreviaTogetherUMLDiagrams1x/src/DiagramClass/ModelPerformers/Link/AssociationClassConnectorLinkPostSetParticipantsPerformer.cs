/*
 * After a connector link's ends are set, stamps the destination, the link aspect node, with an
 * @associationAsClass property holding the uin of the link's source association class.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Link
{
    using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;

    class AssociationClassConnectorLinkPostSetParticipantsPerformer : BasicPostSetParticipantsPerformer
    {
        protected override void PostSetParticipants(Entity link, Entity source, Entity destination)
        {
            // With no destination nothing is written; the source is read without a null check, so
            // it must be set whenever a destination is.
            if (destination != null)
            {
                // A veto on the write is swallowed, so the participants stay set without the back
                // reference.
                try
                {
                    ((PropertyMap)destination).setPropertyValue("@associationAsClass", ((Link) link).Source.getUniqueName().getUin() );
                }
                catch (VetoException e)
                {
                }
            }
        }
    }
}
