using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Paste
{
using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
	/// <summary>
	/// PostMovePerformer that fix links after move.
    /// 
    /// The resulting properties are:
    /// - parent inheritance property (extends, implements, or inherits).
	/// </summary>
	public class GeneralizationLinkPostMovePerformer : BasicPostMovePerformer
	{
        private IGeneralizationLinkHelper myHelper;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="helper">Helper. Cannot be null</param>
        public GeneralizationLinkPostMovePerformer(IGeneralizationLinkHelper helper)
        {
            myHelper = helper;
        }

        /// <summary>
        /// Standard constructor.
        /// </summary>
        public GeneralizationLinkPostMovePerformer()
            : this(new GeneralizationLinkHelper())
        { }

        protected override void PostMove(
            Entity link, 
            string oldUin, 
            Entity oldParent,
            Reference parentReference)
		{
            // The returned meta type is discarded.
            MetaInfoUtils.GetMetaType(((Link)link).Source);
			IDSElement ownerDs = DMPerformerUtil.FindDSElement( link.getParent() );
            if (ownerDs == null)
            {
				// Misuse...
               return;
            }

            // Without the old parent's design element, the stale inheritance entry cannot be
            // removed, so nothing is done.
            IDSElement oldParentDs = DMPerformerUtil.FindDSElement(oldParent);
            if (oldParentDs == null)
            {
                // Misuse...
                return;
            }

            // Checked after both owners; a link without a design element is left untouched.
            IDSElement linkDs = DMPerformerUtil.FindDSElement(link);
            if (linkDs == null)
            {
                return;
            }

            string orgMetaclass = link.getUniqueName().getMetaclass();
            // The link kind can change when its ends change, for example from extends to
            // implements, so the stored metaclass is kept in step.
            string curMetaclass = LinkHelper.AdjustLinkMetaclass(((Link)link).Source as Entity, ((Link)link).Destination as Entity,
                orgMetaclass);
            if (orgMetaclass != curMetaclass)
            {
                linkDs.setProperty("$metaclass", curMetaclass);
            }

            // Inheritance properties hold the destination's qualified name, so that name is what
            // is searched and added.
            string destQname = ((Link)link).Destination.getPropertyValue("$qualified_name");

            // remove it from old parent inheritance props:
            bool isFound = false;
            // All inheritance kinds are searched, because the old entry may be under the metaclass
            // the link had before the adjustment.
            foreach (string linkClass in LinkHelper.InheritanceLinkMetaClasses)
            {
                string propName = LinkHelper.GetDSPropertyName(linkClass);
                System.Collections.IEnumerable pit = oldParentDs.GetProperties(propName);
                foreach (IDSProperty curProp in pit)
                { // remove the previous link from the classifier.			
                    if (curProp.Value == destQname)
                    {
                        curProp.Value = null;
                        isFound = true;
                        break;
                    }
                } // for prop iterator


                // Only one entry is cleared in total, so a second identical entry survives.
                if (isFound)
                    break;
            } // for inheritance link metaclasses array

            // add the new link to the new parent inheritance props:
            {
                // Uses the possibly adjusted metaclass, so the entry goes under the property name
                // of the current link kind.
                string dsPropertyName = LinkHelper.GetDSPropertyName(link.getUniqueName().getMetaclass());
                ownerDs.addProperty(dsPropertyName, destQname);
            }
		}

        /// <summary>
        /// Standard accessor.
        /// </summary>
        protected IGeneralizationLinkHelper LinkHelper
        {
            get
            {
                return myHelper;
            }
        }
    }
}
