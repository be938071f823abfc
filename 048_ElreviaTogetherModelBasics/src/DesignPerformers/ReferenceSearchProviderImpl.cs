using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.DesignModel.DSModel;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{

    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Enums;

    /// <summary>
    /// Helps to find UML diagrams with relations inside.
    /// </summary>
    public class ReferenceSearchProviderImpl : Elrevia.Together.OpenAPI3.Model.Utils.ReferenceSearchProvider
    {
        /// <summary>
        /// Privides search provider for the Default implementation.
        /// </summary>
        internal ReferenceSearchProviderImpl()
        {
            // Creating an instance registers it with ModelSearchHelper, so one instance is enough.
            Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.registerReferenceSearchProvider(this);
        }

        /// <summary>
        /// Determines is the current provider is applicable.
        /// </summary>
        /// <param name="origin">origin to check.</param>
        /// <returns>Is the current provider is applicable.</returns>
        public bool isApplicable(Entity origin)
        {
            // This provider accepts every entity.
            return true;
        }

        /// <summary>
        /// Searches for references to the given entity.
        /// </summary>
        /// <param name="origin">An entity.</param>
        /// <returns>Found references to the given entity.</returns>
        public ReferenceEnumeration findReferences(Entity origin)
        {
            string nodeUin = origin.getUniqueName().getUin();
            ICollection uins;
            List<ReferenceEnumeration> mergeList = new List<ReferenceEnumeration>();
            // Only diagrams whose stored content contains the origin's Uin are examined; the uins
            // out value is not used.
            foreach (string designModelUin in DesignModelAccess.Model.FindDiagramsWithString(nodeUin, out uins))
            {
                Element elem = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(DSUtils.UinHelper.getUin(designModelUin));
                ReferenceCollection diagram = elem as ReferenceCollection;
                if (diagram != null)
                {
                    // The references are loaded first, so that FindReferencesForOrigin sees them.
                    diagram.references(); //tough to make it load diagram references.
                    ReferenceEnumeration refs = diagram.FindReferencesForOrigin(origin, diagram.AcceptEntityReferences);

                    // Empty enumerations are not added to the merge list.
                    if (refs.hasMoreElements())
                    {
                        mergeList.Add(refs);
                    }
                }
            }

            return Elrevia.Together.OpenAPI3.Model.Utils.Enums.ReferenceEnumerationMerger.createMerged(mergeList);
        }
    }
}
