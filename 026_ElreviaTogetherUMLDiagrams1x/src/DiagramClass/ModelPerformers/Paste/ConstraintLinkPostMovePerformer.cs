/*
 * After a link moves, repoints the @mod__constraintReferencedElement values held on the link's
 * destination entity. The first value equal to the old parent's uin is cleared, and the link
 * source's uin is added as a new value. A veto on either write is swallowed, so a refused clear
 * still lets the add run. The destination's property cache is cleared last so later reads see the
 * change. A destination that is not an Entity leaves everything untouched.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Paste
{
using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
    /// <summary>
    /// Performer, that removes the moving constraint link @mod__constraintReferencedElement references from the previous parent
    /// and add them to the new one.
    /// </summary>
    public class ConstraintLinkPostMovePerformer : BasicPostMovePerformer
    {

        protected override void PostMove(
            Entity link,
            string oldUin,
            Entity oldParent,
            Reference parentReference)
        {
            string propertyValue = oldParent.getUniqueName().getUin();
            Entity dest = ((Link)link).Destination as Entity;
            if (dest != null)
            {
                Elrevia.Together.OpenAPI3.Model.Enums.PropertyEnumeration en = dest.properties("@mod__constraintReferencedElement");
                while (en.hasMoreElements())
                {
                    Elrevia.Together.OpenAPI3.Model.Elements.Property p = en.next();
                    if (p.getValue() == propertyValue)
                    {
                        try
                        {
                            p.setValue(null);
                        }
                        catch(VetoException)
                        {}
                        // Only the first matching value is cleared; any later duplicates of the
                        // old uin stay.
                        break;
                    }
                }

                try
                {
                    dest.addProperty("@mod__constraintReferencedElement", ((Link)link).Source.getUniqueName().getUin());
                }
                catch (VetoException)
                { }

                ((PropertyCache)dest).ClearPropertyCache(null, true);
            }

        }
    }
}
