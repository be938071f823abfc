/*
 * Keeps the constrained element's back reference in step when a constraint link is retargeted. Old
 * ends are read before the base call changes them; after a successful destination change the old
 * destination loses the entry holding the source's uin and the new destination gains one.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Link
{
    using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;

    class ConstraintLinkPerformer : DMLinkPerformer
    {
        protected override bool setParticipant(Entity link, Entity newParticipant, ParticipantRole role)
        {
            // Read before the base call, since afterwards the link's ends may already be the new
            // ones; the source must not be null here.
            string oldConstrainedElementUin = ((Link)link).Source.getUniqueName().getUin();
            // The as cast yields null when no destination was set, which skips the cleanup below.
            Entity oldReferencedElement = ((Link)link).Destination as Entity;

            // The base result decides both whether the references are moved and what the caller
            // gets back.
            bool isParentChanged = base.setParticipant(link, newParticipant, role);
            // A change of source only does the base work; the back reference lives on the
            // destination.
            if (isParentChanged && (role == ParticipantRole.DESTINATION))
            {
                if (oldReferencedElement != null)
                {
                    // Example: constraint X moved from class A to class B; A's entry holding X's
                    // uin is set to null here.
                    PropertyEnumeration enumer = ((PropertyMap)oldReferencedElement).properties("@mod__constraintReferencedElement");
                    while (enumer.hasMoreElements())
                    {
                        Property prop = enumer.next();
                        if (prop.getValue() == oldConstrainedElementUin)
                        {
                            try
                            {
                                prop.setValue(null);
                            }
                            catch (VetoException e)
                            {
                            }
                            // Only the first matching entry is cleared, whether or not the write
                            // was vetoed.
                            break;
                        }
                    }
                }

                // B then gets a new entry holding X's uin; a veto is swallowed and the base change
                // still stands.
                try
                {
                    ((PropertyMap)newParticipant).addProperty("@mod__constraintReferencedElement", oldConstrainedElementUin);
                }
                catch (VetoException e)
                {
                }
            }
            return isParentChanged;
        }
    }
}
