/*
 * Reports the dependency links drawn on a package's default diagram as the package's child links,
 * and reports no child nodes. The default diagram is the first child diagram that carries a
 * $defaultDiagram property. Without one, or without a design package for the entity, nothing is
 * added to the set.
 */
namespace Elrevia.Together.ModelBasics.DesignPerformers.Package
{
    using System.Collections;

    using Elrevia.Together.DesignModel.DSModel;
    using Elrevia.Together.InternalAPI.Util;
    using Elrevia.Together.OpenAPI3.Model.Elements;

    /// <summary>
    /// Produces design dependency links.
    /// </summary>
    public class DesignPackageChildLinksPerformer : DMChildEntitiesPerformer
    {
        protected override ICollection GetChildLinks(Entity parent, bool onlyNew)
        {
            Hashset nUndSet = new Hashset();

            DetectDesignDependencies(parent, nUndSet, onlyNew);

            return nUndSet;
        }

        /// <summary>
        /// Returns null, so this performer contributes links only.
        /// </summary>
        protected override ICollection GetChildNodes(Entity parent, bool onlyNew)
        {
            return null;
        }

        protected void DetectDesignDependencies(Entity entity, Hashset undSet, bool onlyNew)
        {
            IDSPackage anEntityDSElement = DMPerformerUtil.FindDSElement(entity) as IDSPackage;
            if(anEntityDSElement == null)
            {
                return;
            }
            
            IDSDiagram nDefDiagram = null;
            foreach (IDSElement it in anEntityDSElement.GetChildElements())
            {
                if (it is IDSDiagram && it.getProperty("$defaultDiagram") != null)
                {
                    nDefDiagram = (IDSDiagram) it;
                    break;
                }
            }
            if (nDefDiagram == null)
            {
                return;
            }

            foreach (IDSDiagramElement it in nDefDiagram.GetChildElements())
            {
                string nMetaClass = it.getProperty("$metaclass");
                // Only the two dependency metaclasses are collected; other diagram elements fall
                // through the switch untouched.
                switch (nMetaClass)
                {
                    case "Dependency Link":
                    case "Dependency20":
                        {
                            //1. SANITY TEST: INVALID DESIGN DEPENDENCY.
                            this.ResolveLinkParticipants(it);

                            string anEchoSrc = it.getSource();
                            string anEchoDest = it.getDestination();

                            //2. AINT CONSISTENT ending at the package scope.
                            if (anEchoSrc != entity.getUniqueName().getUin()
                                && anEchoSrc != nDefDiagram.Uid
                               )
                            {
                                continue;
                            }

                            // aint properly resolved
                            if (anEchoSrc == null || anEchoDest == null)
                            {
                                continue;
                            }

                            UniqueNameDescriptor anUnd = new DesignUniqueNameDescriptorAdapter(it);
                            undSet.Add(anUnd);
                        }
                        break;
                }
            }
        }
    }
}
