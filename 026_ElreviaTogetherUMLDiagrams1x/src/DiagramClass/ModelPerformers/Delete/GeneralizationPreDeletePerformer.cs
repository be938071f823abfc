using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Delete
{
    using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;

	public class GeneralizationPreDeletePerformer : BasicPreDeletePerformer
	{
        private IGeneralizationLinkHelper myHelper;

        public GeneralizationPreDeletePerformer(IGeneralizationLinkHelper helper)
        {
            myHelper = helper;
        }

        public GeneralizationPreDeletePerformer() : this(new GeneralizationLinkHelper())
        {
        }

        /// <summary>
        /// Clears the diagram-level property that records this link's destination before the link
        /// itself goes away.
        /// </summary>
        protected override void PreDelete(Entity link)
        {
            IDSElement diagram = DMPerformerUtil.FindDSElement(((Element)((Element)link).getParent()));
            IDSElement dsLink = DMPerformerUtil.FindDSElement(link);
            if (diagram == null || ((Link)link).Destination == null && dsLink == null)
            {
                // A link with no design element for its parent leaves nothing to clean up, nor can one whose destination and
                // design element are gone (run after a class delete that a Redo merges: the package file put back is as that delete left it).
                return;
            }
            string linkMetaType = ((Element)link).getUniqueName().getMetaclass();
            // a destination gone with its package, or whose qualified name is not cached, is named by the link's cached base name
            string destinationQName = (((Link)link).Destination == null ? null : ((PropertyMap)((Link)link).Destination).getPropertyValue("$qualified_name"))
                ?? dsLink?.getProperty("@mod__cachedBaseName");
            // The property name depends on the link metaclass, so generalization and
            // implementation links are recorded under different names.
            string propertyName = LinkHelper.GetDSPropertyName(linkMetaType);

            foreach (IDSProperty dsProp in diagram.GetProperties(propertyName))
            {
                // Matches on the destination's qualified name, clearing only the first matching
                // entry.
                if (dsProp.Value == destinationQName)
                {
                    dsProp.Value = null;
                    break;
                }
            }
        }

        protected IGeneralizationLinkHelper LinkHelper
        {
            get { return myHelper; }
        }
    }
}
