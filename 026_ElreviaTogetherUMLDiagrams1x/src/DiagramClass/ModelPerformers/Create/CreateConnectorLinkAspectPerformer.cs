/*
 * Before a new link is committed, writes its source's UIN into the destination's
 * @associationAsClass property. This is the back-pointer that CollectAssociationClass resolves to
 * find the class from a link aspect. A veto on the write is ignored.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Create
{
using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
	internal class CreateConnectorLinkAspectPerformer
		: DMCreateLinkPerformer
	{
        protected override void BeforeCommit(Entity newEntity, Entity template)
        {
            base.BeforeCommit(newEntity, template);
            if (newEntity != null)
                try
                {
                    (newEntity as Link).Destination.setPropertyValue("@associationAsClass",
                        (newEntity as Link).Source.getUniqueName().getUin());
                }
                catch (VetoException)
                {
                    // ignore 
                }
        }
	}
}
