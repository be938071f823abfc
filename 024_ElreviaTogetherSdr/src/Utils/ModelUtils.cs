using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;

using Elrevia.SCI;

namespace Elrevia.Together.Sdr.Utils {
    internal class ModelUtils {

        /// <summary>
        /// Tries a direct lookup first and falls back to the project's root namespace for Project
        /// entities; returns null if neither works.
        /// </summary>
        internal static SciElement convertToSciElement(Entity entity) {
            SciHelper sciHelper = SciHelperAccess.SciHelper;
            if (sciHelper != null) {
                SciElement result = sciHelper.FindSciElement(entity);
                if (result != null)
                    return result;
                else
                if ("Project".Equals(entity.getUniqueName().getMetaclass())) {
                    if (SciModelAccess.Model != null) {
                        foreach (SciProject prj in SciModelAccess.Model.Projects()) {
                            // Projects are matched by display name, so the first project with an
                            // equal name wins.
                            if (entity.getPropertyValue("$name").Equals(prj.Name))
                                return prj.RootNamespace;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Find the parent package for a given element.
        /// </summary>
        /// <param name="el">The element the search should start from.</param>
        /// <returns>If an element of metaclass "Package" is found, it is returned. If the element is no package
        /// neither a child of a package, the project containing the element is returned. If there is no such project, 
        /// null is returned.</returns>
        internal static Entity getContainingPackageForElement(Element el) {
            // Walks up the parent chain, so the nearest Package or Project ancestor, or the
            // element itself, is returned.
            for (;el != null; el = el.getParent()) {
                string metaclass = el.getUniqueName().getMetaclass();
                if ("Package".Equals(metaclass) || "Project".Equals(metaclass))
                    return (Entity)el;
            }
            return null;
        }

        internal static Element convertToElement(SciObject sob) {
            // Template instantiations are resolved to their generic definition before the model
            // node is looked up.
            SciObject sobConverted = sob as SciElement;
            if (sobConverted != null)
                sobConverted = SciUtil.getInstantiated((SciElement)sobConverted);
            else
                sobConverted = sob;

            SciHelper sciHelper = SciHelperAccess.SciHelper;
            if (sciHelper != null) {
                Element modelNode = sciHelper.FindModelNode(sobConverted);
                if (modelNode != null)
                    return modelNode;
            }
            return null;
        }
    }
}
