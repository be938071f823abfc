using System.Collections;
using System.Text.RegularExpressions;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

/// <summary>
/// <code>UniquePostMovePerformer</code> is a simple inherited class of abstract
/// BasicPostMovePerformer.<br/>
/// This model performer refreshes its parent and all depending elements of moved entity.
/// </summary>
internal class UniquePostMovePerformer : BasicPostMovePerformer
{
    /// <summary>
    /// Default constructor.
    /// </summary>
    public UniquePostMovePerformer()
    {
    }

    /// <summary>
    /// Refreshes depending elements.
    /// </summary>
    /// <param name="entity">the entity been moved</param>
    /// <param name="oldUin">the old puin of the entity</param>
    /// <param name="oldParent">the old parent of the entity</param>
    /// <param name="parentReference">a reference for the parent package. If the entity is not contained directly within the model then a
    /// reference to the parent is provided otherwise this is <code>null</code></param>
    protected override void PostMove(Entity entity, string oldUin, Entity oldParent, Reference parentReference)
    {
        // After a move the name may collide with a sibling in the new parent; a numeric suffix is
        // then added or increased.
        var name = ((PropertyMap)entity).getPropertyValue("$name");
        if (!IsNameValid(entity, name))
        {
            {
                var baseName = name;
                var suffix = 0;
                try
                {
                    // Splits off trailing digits, for example "Class12" gives prefix "Class" and
                    // suffix 12. A name with no digits gives an empty suffix, int.Parse throws,
                    // and the suffix stays 0, so "Class" becomes "Class1".
                    var r = new Regex(@"(?<prefix>(.*\D))(?<suffix>(\d*))");
                    var m = r.Match(name);

                    if (m.Success)
                    {
                        suffix = int.Parse(m.Groups["suffix"].Value);
                        baseName = m.Groups["prefix"].Value;
                    }
                }
                catch
                {
                    //noop
                }

                // The first candidate is tried before the loop so the suffix always goes up by at
                // least one.
                name = baseName + (++suffix);
                var i = 0;
                while (!IsNameValid(entity, name))
                {
                    name = baseName + (++suffix);
                    i++;
                }

                // A vetoed rename keeps the colliding name; dependants are still refreshed.
                try
                {
                    ((PropertyMap)entity).setPropertyValue("$name", name);
                }
                catch (VetoException)
                {
                    //noop
                }
            }
        }

        PerformerUtils.RefreshDepedantElements(entity);
    }

    private bool IsNameValid(Entity entity, string name)
    {
        {
            var isValid = true;
            // Null or blank names are always treated as valid.
            if (name != null && name.Trim().Length > 0)
            {
                var child = findChildElements(((Element)entity).getParent(), name);
                foreach (Entity element in child)
                {
                    // Only elements of a unique metaclass conflict, and the entity never conflicts
                    // with itself.
                    if (element != entity && Types.UniqueElements.Contains(MetaInfoUtils.GetMetaInfo(element).TheRegistrationClass))
                    {
                        isValid = false;
                        break;
                    }
                }
            }

            return isValid;
        }
    }

    private Entity[] findChildElements(Entity parent, string name)
    {
        var entities = new ArrayList();
        var childElements = ((Container)parent).children();
        while (childElements.hasMoreElements())
        {
            var entity = childElements.next();
            string entityName;
            // For operations, a name containing "(" is compared with the last segment of the
            // qualified name, which includes the signature.
            if (((Element)entity).getMetaInfo().TheMetaType == "mt:design:Operation" && name.IndexOf("(") > -1)
            {
                var qName = ((PropertyMap)entity).getPropertyValue("$qualified_name");
                var lastIndexOf = qName?.LastIndexOf(".") ?? -1;
                entityName = lastIndexOf > -1 && lastIndexOf < (qName.Length - 1)
                    ? qName.Substring(lastIndexOf + 1, qName.Length - lastIndexOf - 1)
                    : null;
            }
            else
            {
                entityName = ((PropertyMap)entity).getPropertyValue("$name");
            }

            if (name == entityName)
            {
                entities.Add(entity);
            }
        }

        return (Entity[])entities.ToArray(typeof(Entity));
    }
}
