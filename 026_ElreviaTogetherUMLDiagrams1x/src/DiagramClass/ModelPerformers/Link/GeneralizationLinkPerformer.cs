/*
 * Changes a generalization-type link's ends while keeping its design element and its diagram's
 * indexed properties in step. The helper picks the link metaclass for the new ends; the graph
 * element's metaclass is switched before the base call and restored if the base call fails. On
 * success the old destination's qualified name is removed from the diagram's property for the old
 * type and the new one added under the new type.
 */
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Link
{
    using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;

	public class GeneralizationLinkPerformer : DMLinkPerformer
	{
        /// <summary>
        /// Set once in a constructor; supplies the metaclass adjustment and the property name for
        /// each link type.
        /// </summary>
        private IGeneralizationLinkHelper myHelper;

        public GeneralizationLinkPerformer(IGeneralizationLinkHelper helper)
        {
            myHelper = helper;
        }

        /// <summary>
        /// The parameterless form uses the stock GeneralizationLinkHelper.
        /// </summary>
        public GeneralizationLinkPerformer() : this(new GeneralizationLinkHelper())
		{
        }

        protected override bool SetParticipants(Entity link, Entity newSource, Entity newDestination)
        {
            // The current metaclass is kept so a change can be detected and undone.
            string linkMetaType = ((Element)link).getUniqueName().getMetaclass();
            string newLinkMetaType = LinkHelper.AdjustLinkMetaclass(newSource, newDestination, linkMetaType);

            // Without a design element for the link or for its parent diagram, no change is
            // attempted and false is returned.
            IDSElement graphElement = DMPerformerUtil.FindDSElement((Element)link);
            if (graphElement == null)
            {
                return false;
            }

            IDSElement diagram = DMPerformerUtil.FindDSElement((Element)((Element)link).getParent());
            if ( diagram == null)
            {
                return false;
            }

            // keep the older destination to update the link metatype and properties
            Entity oldDestination = ((Link)link).Destination as Entity;

            // Set before the base call so the base sees the type the new ends need.
            if ( linkMetaType != newLinkMetaType)
            {
                graphElement.setProperty( "$metaclass", newLinkMetaType);
            }

            bool isParentChanged = base.SetParticipants(link, newSource, newDestination);

            // If the base call fails the old metaclass is put back, leaving the element as it was.
            if (!isParentChanged && linkMetaType != newLinkMetaType)
            {
                graphElement.setProperty( "$metaclass", linkMetaType);
            }

            // If either the old or new destination is null, the diagram's indexed properties are
            // left untouched even on success.
            if (isParentChanged && oldDestination != null && newDestination != null)
            {
                //update destination properties

                // remove indexed property
                string destinationQName = ((PropertyMap)oldDestination).getPropertyValue("$qualified_name");
                // The name comes from the old metatype, since that is what the old entry was
                // stored under.
                string propertyName = LinkHelper.GetDSPropertyName(linkMetaType);

                // Example: A to B retargeted to A to C; the entry holding B's qualified name is
                // nulled, and only the first match.
                foreach (IDSProperty dsProp in diagram.GetProperties(propertyName))
                {
                    if (dsProp.Value == destinationQName)
                    {
                        dsProp.Value = null;
                        break;
                    }
                }

                // add indexed property
                string newDestinationQName = ((PropertyMap)newDestination).getPropertyValue("$qualified_name");
                // The new entry goes under the name for the adjusted type, which may differ from
                // the one just cleared.
                string newPropertyName = LinkHelper.GetDSPropertyName(newLinkMetaType);
                diagram.addProperty(newPropertyName, newDestinationQName);
            }

            return isParentChanged;
        }

        protected IGeneralizationLinkHelper LinkHelper
        {
            get { return myHelper; }
        }
    }
}
