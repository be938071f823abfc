using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelBasics.BasicPerformers;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers.Create
{
    /// <summary>
    /// Invoked after a new Instantiates Link has been 
    /// created through the model.
    /// </summary>
    internal class InstantiatesLinkPostCreatePerformer : BasicPostCreatePerformer
    {
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public InstantiatesLinkPostCreatePerformer ()
        {
        }

        /// <summary>
        /// See BasicPostCreatePerformer.
        /// </summary>
        protected override void PostCreate(Entity parent, Entity child, Entity template)
        {
            // Assumes the link and its parent both have design elements and the link has a
            // destination; any of these missing throws.
            IDSElement dsElem = DMPerformerUtil.FindDSElement(child);
            // Caches the destination's qualified name on the link so the target can be found later
            // by name.
            dsElem.setProperty("@mod__cachedBaseName", child.Destination.getPropertyValue("$qualified_name"));
            IDSElement dsParent = DMPerformerUtil.FindDSElement(parent);
            // Adds a new "@classifier" entry to the parent; the delete and retarget performers
            // later find it by this qualified name.
            dsParent.addProperty("@classifier", child.Destination.getPropertyValue("$qualified_name"));
        }
    }
}
